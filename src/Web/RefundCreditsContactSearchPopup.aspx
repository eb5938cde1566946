<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Contact Search</title></head>
<body>
<form id="form1" runat="server">
  <w:Grid ID="gdContacts" runat="server" SelectMethod="OnClickSelect">
    <w:GridColumn ID="gcContactKey" runat="server" Bind="ContactKey" Visible="false" />
    <w:GridColumn ID="gcLastName" runat="server" Text="Last name" Bind="LastName" />
    <w:GridColumn ID="gcFirstName" runat="server" Text="First name" Bind="FirstName" />
    <w:GridColumn ID="gcCity" runat="server" Text="City" Bind="City" />
    <w:GridColumn ID="gcState" runat="server" Text="State" Bind="State" />
    <w:GridColumn ID="gcPostalCode" runat="server" Text="Postal code" Bind="PostalCode" />
    <w:GridColumn ID="gcCountry" runat="server" Text="Country" Bind="Country" />
  </w:Grid>
</form>
</body>
</html>
