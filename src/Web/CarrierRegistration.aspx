<%@ Page Language="C#" Inherits="Welririx.Billing.CarrierRegistration" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Carrier Registration</title></head>
<body>
<form id="form1" runat="server">
  <w:NavigationBar ID="navBarOperationHours" runat="server">
    <w:Button ID="btnSave" runat="server" Text="Save" Method="OnClickSave" />
    <w:Button ID="btnSpace" runat="server" Visible="false" />
    <w:Button ID="Button3" runat="server" Text="Add new item" Method="OnClickAddnewItem" />
  </w:NavigationBar>
  <w:GroupArea ID="GroupArea1" runat="server" GroupingText="Registration">
    <w:EditBox ID="ebRegistrationNumber" runat="server" Caption="Registration number" Required="true" Bind="TWVehicleReg.RegistrationNumber" LookupMethod="OnClickRegistrationPopup" /><br />
    <w:EditBox ID="ebCarrier" runat="server" Caption="Carrier" ReadOnly="true" Bind="TWVehicleReg.Contact.Identity.FullName" LookupMethod="OnClickCarrierPopup" /><br />
    <w:EditBox ID="ebTare" runat="server" Caption="Tare" Bind="TWVehicleReg.Tare" /><br />
    <w:EditBox ID="ebAddress" runat="server" Caption="Address" ReadOnly="true" Bind="TWVehicleReg.Contact.AddressLine1" /><br />
    <w:EditBox ID="ebGrossVehicleMass" runat="server" Caption="Gross vehicle mass" Bind="TWVehicleReg.GrossMax" />
  </w:GroupArea>
</form>
</body>
</html>
