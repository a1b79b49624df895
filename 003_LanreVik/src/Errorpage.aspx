<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Errorpage.aspx.cs" Inherits="LanreVik.errorpage" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Error</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <telerik:RadFormDecorator ID="RadFormDecorator1" runat="server" />
        <telerik:RadDockZone ID="RadDockZone1" runat="server">
            <telerik:RadDock ID="RadDock1" runat="server" Title="An error occurred">
                <p>Message: <asp:Label ID="lblError" runat="server" /></p>
                <p>Source: <asp:Label ID="lblSource" runat="server" /></p>
                <pre><asp:Label ID="lblStack" runat="server" /></pre>
            </telerik:RadDock>
        </telerik:RadDockZone>
    </form>
</body>
</html>
