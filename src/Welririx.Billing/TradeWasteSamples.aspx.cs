using System;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web;

namespace Welririx.Billing
{
    /// <summary>
    /// The TradeWasteSamples page displays the trade waste samples screen.
    /// </summary>
    public class TradeWasteSamples : Welririx.UI.Web.Controls.Page
    {
        #region Event handlers
        /// <summary>
        /// This method is the handler for the Page_Load
        /// event and is execute everytime the page refreshes.
        /// </summary>
        /// <param name="sender">Object triggering the event</param>
        /// <param name="e"> Event arguement.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
        }        
        #endregion
    }

}
