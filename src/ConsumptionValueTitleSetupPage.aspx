<%@ Page Language="C#" AutoEventWireup="false" Inherits="Welririx.Billing.ConsumptionValueTitleSetupPage" %>
<%@ Register TagPrefix="w" Namespace="Welririx.UI.Web.Controls" Assembly="Welririx.Billing" %>
<!DOCTYPE html>
<html>
<head><title>Account Value Titles</title></head>
<body>
<form runat="server">
    <w:NavigationBar ID="NavBar" runat="server" />
    <w:GroupArea ID="gaAgingBlocks" GroupingText="Aging Blocks" runat="server">
        <w:EditBox ID="ebAgingBlock1" CompID="ConsumptionValueTitleSetup" Property="AgingBlock1" ChangeMethod="EnableSaveButton" AutoPostBack="true" runat="server" />
        <w:EditBox ID="ebAgingBlock2" CompID="ConsumptionValueTitleSetup" Property="AgingBlock2" ChangeMethod="EnableSaveButton" AutoPostBack="true" runat="server" />
        <w:EditBox ID="ebAgingBlock3" CompID="ConsumptionValueTitleSetup" Property="AgingBlock3" ChangeMethod="EnableSaveButton" AutoPostBack="true" runat="server" />
        <w:EditBox ID="ebAgingBlock4" CompID="ConsumptionValueTitleSetup" Property="AgingBlock4" ChangeMethod="EnableSaveButton" AutoPostBack="true" runat="server" />
    </w:GroupArea>
    <w:Button ID="btnSave" Text="Save" runat="server" />
    <w:Button ID="btnSpacer" Text=" " Enabled="false" runat="server" />
    <w:Button ID="btnCancel" Text="Cancel" runat="server" />
</form>
</body>
</html>
