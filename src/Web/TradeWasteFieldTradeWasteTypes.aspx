<%@ Page Language="C#" Inherits="Welririx.Billing.TradeWasteFieldTradeWasteTypes" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>Trade Waste Types</title></head>
<body>
<form id="form1" runat="server">
  <w:NavigationBar ID="navBarAccountTradeWaste" runat="server">
    <w:Button ID="btnSelect" runat="server" Text="Select" Method="OnClickSelect" />
    <w:Button ID="Button1" runat="server" Visible="false" />
    <w:Button ID="Button2" runat="server" Visible="false" />
  </w:NavigationBar>
  <w:Grid ID="gdTradeWasteType" runat="server" Bind="AccountTWFieldCollection" SelectMethod="OnClickSelect">
    <w:GridColumn ID="gcTradeWasteType" runat="server" Text="Type" Bind="TradeWasteType.Code" />
    <w:GridColumn ID="gcTradeWasteDescription" runat="server" Text="Description" Bind="TradeWasteType.Description" />
  </w:Grid>
</form>
</body>
</html>
