<%@ Page Language="C#" Inherits="Welririx.Billing.TWRegistrationSearch" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Trade Waste Vehicle Registrations</title></head>
<body>
<form id="form1" runat="server">
  <w:EditBox ID="ebRegistrationNumber" runat="server" Caption="Registration number" />
  <w:EditBox ID="ebLastName" runat="server" Caption="Carrier last name" />
  <w:EditBox ID="ebFirstName" runat="server" Caption="Carrier first name" />
  <w:Button ID="btnSearch" runat="server" Text="Search" Method="OnSearchRegistration" />
  <w:Button ID="btnClear" runat="server" Text="Clear" Method="OnClearForm" />
  <w:Grid ID="dgTWVRegistration" runat="server" EditMethod="onClickEdit" DeleteMethod="onClickDelete">
    <w:GridColumn ID="gcTWRegistrationKey" runat="server" Visible="false" />
    <w:GridColumn ID="gcRegistrationNumber" runat="server" Text="Registration number" />
    <w:GridColumn ID="gcCarrier" runat="server" Text="Carrier" />
    <w:GridColumn ID="gcTare" runat="server" Text="Tare" />
    <w:GridColumn ID="gcAddress" runat="server" Text="Address" />
    <w:GridColumn ID="gcGrossMax" runat="server" Text="Gross vehicle mass" />
  </w:Grid>
  <w:Button ID="btnSelect" runat="server" Text="Select" Method="OnClickSelect" />
  <w:Button ID="btnAddNew" runat="server" Text="Add new" Method="OnClickAddnewItem" />
</form>
</body>
</html>
