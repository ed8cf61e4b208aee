<%@ Page Language="C#" AutoEventWireup="false" Inherits="LPWebFrontend.WebFormLogin" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Login</title><link rel="stylesheet" href="style.css" /></head>
<body>
<form id="Form1" method="post" runat="server">
<input type="hidden" id="TextBoxScreenWidth" runat="server" />
<table class="Login">
<tr><td><asp:Label id="LabelUsername" runat="server" /></td>
    <td><asp:TextBox id="TextBoxUsername" runat="server" />
        <asp:RequiredFieldValidator id="RequiredFieldValidatorUsername" runat="server" ControlToValidate="TextBoxUsername" Display="Dynamic" /></td></tr>
<tr><td><asp:Label id="LabelPassword" runat="server" /></td>
    <td><asp:TextBox id="TextBoxPassword" runat="server" TextMode="Password" /></td></tr>
<tr><td></td><td><asp:Button id="Login" runat="server" /></td></tr>
</table>
<asp:Label id="LabelError" runat="server" CssClass="Error" />
<asp:TextBox id="TextBoxErrors" runat="server" Visible="false" />
<p><asp:Label id="LabelVersion" runat="server" /></p>
</form>
</body>
</html>
