<%@ Page Language="C#" AutoEventWireup="false" Inherits="LPWebFrontend.LPWASUserSettings" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>User settings</title><link rel="stylesheet" href="style.css" /></head>
<body>
<form id="Form1" method="post" runat="server">
<table class="Menu"><tr>
<td><asp:HyperLink id="HyperLinkReports" runat="server" NavigateUrl="LPWASReports.aspx" /></td>
<td><asp:HyperLink id="HyperLinkViewAndModify" runat="server" NavigateUrl="LPWASViewAndModify.aspx" /></td>
<td><asp:HyperLink id="HyperLinkTools" runat="server" NavigateUrl="LPWASTools.aspx" /></td>
<td><asp:HyperLink id="HyperLinkHelp" runat="server" Target="_blank" /></td>
<td><asp:Label id="LabelUsernameMenu" runat="server" /> <asp:LinkButton id="LinkButtonLogout" runat="server" CausesValidation="false" /></td>
</tr></table>
<table class="SubMenu"><tr>
<td><asp:Image id="ImageTool" runat="server" Visible="false" /><asp:Label id="LabelTools" runat="server" /></td>
<td><asp:HyperLink id="HyperLinkUserSettings" runat="server" NavigateUrl="LPWASUserSettings.aspx" /></td>
<td id="TDImport" runat="server" class="Tool_Item"><asp:HyperLink id="HyperLinkImport" runat="server" NavigateUrl="LPWASImport.aspx" /></td>
<td id="TDGImport" runat="server"></td>
<td id="TDManUsrs" runat="server" class="Tool_Item"><asp:HyperLink id="HyperLinkManageUsers" runat="server" NavigateUrl="LPWASManageUsers.aspx" /></td>
<td id="TDManReq" runat="server" class="Tool_Item"><asp:HyperLink id="HyperLinkManuallyRequest" runat="server" NavigateUrl="LPWASManuallyRequests.aspx" /></td>
<td id="TDManAct" runat="server" class="Tool_Item"><asp:HyperLink id="HyperLinkManuallyActivation" runat="server" NavigateUrl="LPWASManuallyActivation.aspx" /></td>
<td><asp:HyperLink id="HyperLinkRestartService" runat="server" /></td>
</tr></table>
<h2><asp:Label id="LabelToolHeader" runat="server" /> - <asp:Label id="LabelHeader" runat="server" /><asp:Label id="LabelUser" runat="server" /></h2>
<p><asp:HyperLink id="HyperLinkChangePassword" runat="server" NavigateUrl="LPWASChangePassword.aspx" /> |
<asp:HyperLink id="HyperLinkCustomizeViewAndModifyScreen" runat="server" NavigateUrl="LPWASDisplayFields.aspx" />
<asp:DropDownList id="DropDownListUsers" runat="server" AutoPostBack="true" /></p>
<p><asp:Label id="LabelInformation" runat="server" /></p>
<table>
<tr><td><asp:Label id="LabelGridItemsCount" runat="server" /> *</td><td><asp:TextBox id="TextBoxGridItemsCount" runat="server" /></td></tr>
<tr><td><asp:Label id="LabelGridFontSize" runat="server" /></td><td><asp:DropDownList id="DropDownListGridFontSize" runat="server" /></td></tr>
<tr><td><asp:Label id="LabelDateFormat" runat="server" /></td><td><asp:DropDownList id="DropDownListDateFormat" runat="server" /></td></tr>
<tr><td></td><td><asp:Button id="ButtonSave" runat="server" /> <asp:Button id="ButtonCancel" runat="server" /></td></tr>
</table>
<p>* <asp:Label id="LabelReqInfo" runat="server" /></p>
<asp:Label id="LabelError" runat="server" CssClass="Error" />
<asp:Label id="LabelInfo" runat="server" CssClass="Info" />
<p><asp:Label id="LabelVersion" runat="server" /></p>
</form>
</body>
</html>
