<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="login.aspx.cs" Inherits="LanreVik.login" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Sign in - ElreVan Account Lockout Analyzer</title>
    <style type="text/css">
        body { font-family: Arial, sans-serif; font-size: 13px; margin: 40px; }
        td { padding: 3px; }
        .loginButton { width: 90px; height: 26px; background: #36c; border: 1px solid #124; cursor: pointer; }
        .error { color: #c00; }
    </style>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <telerik:RadFormDecorator ID="RadFormDecorator1" runat="server" />
        <h2>ElreVan Account Lockout Analyzer</h2>
        <table>
            <tr>
                <td>Domain</td>
                <td><telerik:RadComboBox ID="rcbDomainName" runat="server" /></td>
            </tr>
            <tr>
                <td>User name</td>
                <td>
                    <asp:TextBox ID="tbUserName" runat="server" />
                    <asp:RequiredFieldValidator ID="rfvUser" runat="server" ControlToValidate="tbUserName" ErrorMessage="Enter the user name." CssClass="error" Display="Dynamic" />
                </td>
            </tr>
            <tr>
                <td>Password</td>
                <td>
                    <asp:TextBox ID="tbPassword" runat="server" TextMode="Password" />
                    <asp:RequiredFieldValidator ID="rfvPassword" runat="server" ControlToValidate="tbPassword" ErrorMessage="Enter the password." CssClass="error" Display="Dynamic" />
                </td>
            </tr>
            <tr>
                <td></td>
                <td><asp:ImageButton ID="imgbtnLogin" runat="server" ImageUrl="~/Images/login.png" AlternateText="Sign in" ToolTip="Sign in" CssClass="loginButton" OnClick="imgbtnLogin_Click" /></td>
            </tr>
        </table>
        <p><asp:Label ID="lblError" runat="server" CssClass="error" /></p>
        <p><asp:Label ID="lblDefaultAdminInfo" runat="server" /></p>
        <asp:Label ID="lblTrialInfo" runat="server" />
    </form>
</body>
</html>
