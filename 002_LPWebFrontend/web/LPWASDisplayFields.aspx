<%@ Page Language="C#" AutoEventWireup="false" Inherits="LPWebFrontend.LPWASDisplayFields" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>View and Modify columns</title><link rel="stylesheet" href="style.css" /></head>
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
<h2><asp:Label id="LabelToolHeader" runat="server" /><asp:Label id="LabelUser" runat="server" /></h2>
<p><asp:HyperLink id="HyperLinkChangePassword" runat="server" NavigateUrl="LPWASChangePassword.aspx" /> |
<asp:HyperLink id="HyperLinkUserSettings2" runat="server" NavigateUrl="LPWASUserSettings.aspx" />
<asp:DropDownList id="DropDownListUsers" runat="server" AutoPostBack="true" /></p>
<p><asp:Label id="LabelInformation" runat="server" /></p>
<table><tr><td valign="top">
<b><asp:Label id="LabelHeaderAct" runat="server" /></b>
<table>
<tr><td><asp:CheckBox id="CheckBoxCheckLicenceDays" runat="server" /></td><td><asp:Label id="LabelCheckLicenceDays" runat="server" /></td></tr>
<tr><td><asp:CheckBox id="CheckBoxEntrykey" runat="server" /></td><td><asp:Label id="LabelEntrykey" runat="server" /></td></tr>
<tr><td><asp:CheckBox id="CheckBoxExternalGroup" runat="server" /></td><td><asp:Label id="LabelExternalGroup" runat="server" /></td></tr>
<tr><td><asp:CheckBox id="CheckBoxExternalID" runat="server" /></td><td><asp:Label id="LabelExternalID" runat="server" /></td></tr>
<tr><td><asp:CheckBox id="CheckBoxIsLocked" runat="server" /></td><td><asp:Label id="LabelIsLocked" runat="server" /></td></tr>
<tr><td><asp:CheckBox id="CheckBoxKeytype" runat="server" /></td><td><asp:Label id="LabelKeytype" runat="server" /></td></tr>
<tr><td><asp:CheckBox id="CheckBoxMaxTries" runat="server" /></td><td><asp:Label id="LabelMaxTries" runat="server" /></td></tr>
<tr><td><asp:CheckBox id="CheckBoxModuleIDAct" runat="server" /></td><td><asp:Label id="LabelModuleIDAct" runat="server" /></td></tr>
<tr><td><asp:CheckBox id="CheckBoxProjectnameAct" runat="server" /></td><td><asp:Label id="LabelProjectnameAct" runat="server" /></td></tr>
<tr><td><asp:CheckBox id="CheckBoxTries" runat="server" /></td><td><asp:Label id="LabelTries" runat="server" /></td></tr>
</table>
</td><td valign="top">
<b><asp:Label id="LabelHeader" runat="server" /></b>
<table>
<tr><td><asp:CheckBox id="CheckBoxRequestTime" runat="server" /></td><td><asp:Label id="LabelRequestTime" runat="server" /></td></tr>
<tr><td><asp:CheckBox id="CheckBoxCustomername" runat="server" /></td><td><asp:Label id="LabelCustomername" runat="server" /></td></tr>
<tr><td><asp:CheckBox id="CheckBoxeMail" runat="server" /></td><td><asp:Label id="LabeleMail" runat="server" /></td></tr>
<tr><td><asp:CheckBox id="CheckBoxFileDate" runat="server" /></td><td><asp:Label id="LabelFileDate" runat="server" /></td></tr>
<tr><td><asp:CheckBox id="CheckBoxFileVersion" runat="server" /></td><td><asp:Label id="LabelFileVersion" runat="server" /></td></tr>
<tr><td><asp:CheckBox id="CheckBoxIPAddress" runat="server" /></td><td><asp:Label id="LabelIPAddress" runat="server" /></td></tr>
<tr><td><asp:CheckBox id="CheckBoxLicenceID" runat="server" /></td><td><asp:Label id="LabelLicenceID" runat="server" /></td></tr>
<tr><td><asp:CheckBox id="CheckBoxLPVersion" runat="server" /></td><td><asp:Label id="LabelLPVersion" runat="server" /></td></tr>
<tr><td><asp:CheckBox id="CheckBoxModuleID" runat="server" /></td><td><asp:Label id="LabelModuleID" runat="server" /></td></tr>
<tr><td><asp:CheckBox id="CheckBoxOEMname" runat="server" /></td><td><asp:Label id="LabelOEMname" runat="server" /></td></tr>
<tr><td><asp:CheckBox id="CheckBoxProjectname" runat="server" /></td><td><asp:Label id="LabelProjectname" runat="server" /></td></tr>
<tr><td><asp:CheckBox id="CheckBoxRequesttype" runat="server" /></td><td><asp:Label id="LabelRequesttype" runat="server" /></td></tr>
<tr><td><asp:CheckBox id="CheckBoxrResult" runat="server" /></td><td><asp:Label id="LabelResult" runat="server" /></td></tr>
<tr><td><asp:CheckBox id="CheckBoxRunNo" runat="server" /></td><td><asp:Label id="LabelRunNo" runat="server" /></td></tr>
<tr><td><asp:CheckBox id="CheckBoxTheKey" runat="server" /></td><td><asp:Label id="LabelTheKey" runat="server" /></td></tr>
</table>
</td></tr></table>
<p><asp:Button id="ButtonSave" runat="server" /> <asp:Button id="ButtonCancel" runat="server" /></p>
<asp:Label id="LabelError" runat="server" CssClass="Error" />
<asp:Label id="LabelInfo" runat="server" CssClass="Info" />
<p><asp:Label id="LabelVersion" runat="server" /></p>
</form>
</body>
</html>
