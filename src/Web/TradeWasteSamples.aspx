<%@ Page Language="C#" Inherits="Welririx.Billing.TradeWasteSamples" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Trade Waste Samples</title></head>
<body>
<form id="form1" runat="server">
  <w:EditBox ID="ebEntryDateFrom" runat="server" Caption="Entry date from" IsDate="true" placeholder="yyyy-mm-dd" />
  <w:EditBox ID="ebEntryDateTo" runat="server" Caption="to" IsDate="true" placeholder="yyyy-mm-dd" />
  <w:Button ID="btnRefresh" runat="server" Text="Refresh" Method="OnClickRefereshGrid" />
  <w:Grid ID="gdSamples" runat="server" Bind="TradeWasteSampleCollection" Editable="true"
      AddMethod="OnAddTradeWasteSample" UpdateMethod="OnUpdateTradeWasteSample" DeleteMethod="OnDeleteTradeWasteSample">
    <w:GridColumn ID="gcPrimaryKey" runat="server" Text="Key" Bind="TradeWasteSampleKey" ReadOnly="true" />
    <w:GridColumn ID="gcSampletype" runat="server" Text="Sample type" Bind="TradeWasteField.TradeWasteType.Code" LookupMethod="OnClickSampleType" />
    <w:GridColumn ID="gcResult" runat="server" Text="Result" Bind="ResultValue" />
    <w:GridColumn ID="gcSampleDate" runat="server" Text="Sample date" Bind="SampleDate" />
    <w:GridColumn ID="gcEntryDate" runat="server" Text="Entry date" Bind="EntryDate" />
    <w:GridColumn ID="gcExclude" runat="server" Text="Exclude" Bind="IsExcluded" IsCheck="true" />
    <w:GridColumn ID="gcLineItem" runat="server" Text="Line item" Bind="LineItem.LineItemKey" />
  </w:Grid>
</form>
</body>
</html>
