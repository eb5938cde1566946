namespace Welririx.Billing
{
    public partial class TradeWasteFieldTradeWasteTypes
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::Welririx.UI.Web.Controls.NavigationBar navBarAccountTradeWaste;

        protected global::Welririx.UI.Web.Controls.Button btnSelect;

        protected global::Welririx.UI.Web.Controls.Button Button1;

        protected global::Welririx.UI.Web.Controls.Button Button2;

        protected global::Welririx.UI.Web.Controls.Grid gdTradeWasteType;

        protected global::Welririx.UI.Web.Controls.GridColumn gcTradeWasteType;

        protected global::Welririx.UI.Web.Controls.GridColumn gcTradeWasteDescription;
    }
}
