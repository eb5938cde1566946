<%@ Control Language="C#" Inherits="Welririx.Billing.TradeWasteSearch" %>
<w:EditBox ID="edbCarrier" runat="server" Caption="Carrier ID" Bind="AccountTradeWaste.EmployeeID.EmployeeID" ChangeMethod="OnChangeCarrierFullName" />
<w:EditBox ID="edbCarrierName" runat="server" ReadOnly="true" />
<asp:DropDownList ID="SearchCombo_ddSearchResult" runat="server">
  <asp:ListItem Value="0" Text="All records" />
  <asp:ListItem Value="1" Text="Still on site" />
</asp:DropDownList>
<w:Grid ID="gdAccountTradeWaste" runat="server" Bind="AccountTradeWasteCollection" SelectMethod="OnSelectAccountTradeWaste">
  <w:GridColumn ID="gcAccountTradeWasteKey" runat="server" Bind="AccountTradeWasteKey" Visible="false" />
  <w:GridColumn ID="gcRegistrationNumber" runat="server" Text="Registration number" Bind="TWVehicleReg.RegistrationNumber" />
  <w:GridColumn ID="gcCarrier" runat="server" Text="Carrier" Bind="EmployeeID.Name" />
  <w:GridColumn ID="gcInDateTime" runat="server" Text="In" Bind="InDateTime" />
  <w:GridColumn ID="gcOutDateTime" runat="server" Text="Out" Bind="OutDateTime" />
</w:Grid>
