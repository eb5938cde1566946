using System;

namespace Welririx.Billing 
{

	/// <summary>
	///		Summary description for TradeWasteSearch.
	/// </summary>
	public class TradeWasteSearch : System.Web.UI.UserControl
	{

		/// <summary>
		/// The lone semicolon is an empty statement; loading this control runs no code of its own.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{;}

    }//TradeWasteSearch
}//Welririx.Billing
