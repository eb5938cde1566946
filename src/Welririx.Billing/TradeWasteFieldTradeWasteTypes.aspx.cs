/*
 * Code-behind for the trade waste type picker page; its load handler is empty, and selection is
 * handled by TradeWasteFieldTradeWasteTypeApplet.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Welririx.UI.Web.Controls;

namespace Welririx.Billing
{
    public partial class TradeWasteFieldTradeWasteTypes : Welririx.UI.Web.Controls.Page
    {
        #region Event Handlers

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        #endregion
    }
}
