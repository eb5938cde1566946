namespace Welririx.Billing
{
    public partial class CarrierRegistration
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::Welririx.UI.Web.Controls.NavigationBar navBarOperationHours;

        protected global::Welririx.UI.Web.Controls.Button btnSave;

        protected global::Welririx.UI.Web.Controls.Button btnSpace;

        protected global::Welririx.UI.Web.Controls.Button Button3;

        protected global::Welririx.UI.Web.Controls.GroupArea GroupArea1;

        protected global::Welririx.UI.Web.Controls.EditBox ebRegistrationNumber;

        protected global::Welririx.UI.Web.Controls.EditBox ebCarrier;

        protected global::Welririx.UI.Web.Controls.EditBox ebTare;

        protected global::Welririx.UI.Web.Controls.EditBox ebAddress;

        protected global::Welririx.UI.Web.Controls.EditBox ebGrossVehicleMass;
    }
}
