using System;

namespace Welririx.Billing
{
	/// <summary>
	/// Summary description for TWRegistrationSearch.
	/// </summary>
	public class TWRegistrationSearch : Welririx.UI.Web.Controls.Page
	{
		/// <summary>
		/// Empty handler, so on load this page runs nothing beyond what its base Page class does.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
		}
	}//TWRegistrationSearch
}//Welririx.Billing
