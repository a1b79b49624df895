<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="addmailaddresses.aspx.cs" Inherits="LanreVik.addmailaddresses" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Mail address</title>
    <script type="text/javascript">
        function GetRadWindow() { return window.frameElement ? window.frameElement.radWindow : null; }
        function CloseWithMail() {
            var mail = document.getElementById("<%= tbMail.ClientID %>").value;
            if (!/^[^@\s]+@[^@\s]+\.[^@\s]+$/.test(mail)) {
                document.getElementById("<%= lblError.ClientID %>").innerHTML = "Enter a valid mail address.";
                return false;
            }
            var w = GetRadWindow();
            if (w) w.close({ mail: mail, mode: document.getElementById("<%= hidMode.ClientID %>").value });
            return false;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <telerik:RadFormDecorator ID="RadFormDecorator1" runat="server" />
        Mail address: <asp:TextBox ID="tbMail" runat="server" />
        <asp:Label ID="lblError" runat="server" ForeColor="Red" />
        <asp:HiddenField ID="hidMode" runat="server" />
        <asp:Button ID="btnOK" runat="server" Text="OK" UseSubmitBehavior="false" OnClientClick="return CloseWithMail();" />
        <asp:Button ID="btnCancel" runat="server" Text="Cancel" UseSubmitBehavior="false" OnClientClick="var w = GetRadWindow(); if (w) w.close(); return false;" />
    </form>
</body>
</html>
