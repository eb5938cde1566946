<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Manage Account Trade Waste Information</title></head>
<body>
<form id="form1" runat="server">
  <w:Button ID="btnSave" runat="server" Text="Save" Method="OnClickSave" /><br />
  <w:EditBox ID="ebRegistrationNumber" runat="server" Caption="Registration number" ReadOnly="true" Bind="AccountTradeWaste.TWVehicleReg.RegistrationNumber" LookupMethod="OnClickRegistrationPopup" /><br />
  <w:EditBox ID="ebCarrier" runat="server" Caption="Carrier" ReadOnly="true" Bind="AccountTradeWaste.EmployeeID.Name" /><br />
  <w:EditBox ID="ebInDateTime" runat="server" Caption="In" ReadOnly="true" Bind="AccountTradeWaste.InDateTime" /><br />
  <w:EditBox ID="ebOutDateTime" runat="server" Caption="Out" ReadOnly="true" Bind="AccountTradeWaste.OutDateTime" />
</form>
</body>
</html>
