<%@ Page Language="C#" AutoEventWireup="false" Inherits="LPWebFrontend.LPWASManageUser" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>User</title><link rel="stylesheet" href="style.css" />
<script>
// delete or reset only when the page's own question is answered with OK; the page acts on the flag it posts
function Confirmed(question, flag) {
	if (!confirm(document.getElementById(question).value)) return;
	document.getElementById(flag).value = "true";
	document.forms[0].submit();
}
</script>
</head>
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
<h2><asp:Label id="LabelToolHeader" runat="server" /> - <asp:Label id="LabelHeader" runat="server" /></h2>
<table id="TableLinks" runat="server"><tr>
<td><asp:HyperLink id="HyperLinkChangePassword" runat="server" NavigateUrl="LPWASChangePassword.aspx?action=manage" /></td>
<td><asp:HyperLink id="HyperLinkUserSettings2" runat="server" NavigateUrl="LPWASUserSettings.aspx?action=manage" /></td>
<td><asp:HyperLink id="HyperLinkCustomizeViewAndModifyScreen" runat="server" NavigateUrl="LPWASDisplayFields.aspx?action=manage" /></td>
</tr></table>
<p><asp:Label id="LabelInformation" runat="server" /></p>
<table>
<tr><td><asp:Label id="LabelUsername" runat="server" /> *</td><td><asp:TextBox id="TextBoxUsername" runat="server" /></td>
    <td><asp:Label id="LabelActive" runat="server" /></td><td><asp:CheckBox id="CheckBoxActive" runat="server" /></td></tr>
<tr><td><asp:Label id="LabelAlias" runat="server" /> *</td><td><asp:TextBox id="TextBoxAlias" runat="server" /></td>
    <td><asp:Label id="LabelAdminUser" runat="server" /></td><td><asp:CheckBox id="CheckBoxAdminUser" runat="server" /></td></tr>
<tr><td><asp:Label id="LabelFirstName" runat="server" /></td><td><asp:TextBox id="TextBoxFirstName" runat="server" /></td>
    <td><asp:Label id="LabelViewAndModify" runat="server" /></td><td><asp:CheckBox id="CheckBoxViewAndModify" runat="server" /></td></tr>
<tr><td><asp:Label id="LabelLastName" runat="server" /> *</td><td><asp:TextBox id="TextBoxLastName" runat="server" /></td>
    <td><asp:Label id="LabelCanTools" runat="server" /></td><td><asp:CheckBox id="CheckBoxCanTools" runat="server" /></td></tr>
<tr><td><asp:Label id="LabelEmail" runat="server" /></td><td><asp:TextBox id="TextBoxEmail" runat="server" /></td>
    <td><asp:Label id="LabelLanguage" runat="server" /></td><td><asp:DropDownList id="DropDownListLanguages" runat="server" /></td></tr>
<tr><td><asp:Label id="LabelLastLogin" runat="server" /></td><td><asp:TextBox id="TextBoxLastLogin" runat="server" ReadOnly="true" /></td></tr>
</table>
<p><asp:Button id="ButtonSave" runat="server" /> <asp:Button id="ButtonCancel" runat="server" />
<input type="button" id="ButtonDelete" runat="server" onclick="Confirmed('DeleteQuestion', 'DoDelete')" />
<input type="button" id="ButtonResetPassword" runat="server" onclick="Confirmed('ResetQuestion', 'DoReset')" /></p>
<div style="display:none"><asp:TextBox id="DeleteQuestion" runat="server" /><asp:TextBox id="DoDelete" runat="server" />
<asp:TextBox id="ResetQuestion" runat="server" /><asp:TextBox id="DoReset" runat="server" /></div>
<asp:Label id="LabelError" runat="server" CssClass="Error" />
<asp:Label id="LabelInfo" runat="server" CssClass="Info" />
<p><asp:Label id="LabelVersion" runat="server" /></p>
</form>
</body>
</html>
