<%@ Page Language="C#" AutoEventWireup="false" Inherits="LPWebFrontend.LPWASManuallyActivation" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Manual activation</title><link rel="stylesheet" href="style.css" />
<script>
function ProjectChanged(project) {
	LPWASManuallyActivation.DetermineModules(project, function (res) {
		if (!res.value) return;
		var list = document.getElementById("DropDownListModules"), a = res.value.split("#")[0];
		if (!list) return;
		a = a == "" ? [] : a.split(";");
		list.options.length = 0;
		for (var i = 0; i < a.length; i++) list.options.add(new Option(a[i], a[i]));
	});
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
<p><asp:Label id="LabelInformation" runat="server" /></p>
<table>
<tr><td id="TRActivation" runat="server"><asp:Label id="LabelActivation" runat="server" /></td><td><asp:DropDownList id="DropDownListActivation" runat="server" AutoPostBack="true" /></td></tr>
<tr><td id="TRProjectname" runat="server"><asp:Label id="LabelProjectname" runat="server" /></td><td><asp:DropDownList id="DropDownListProjects" runat="server" onchange="ProjectChanged(this.value)" /></td></tr>
<tr id="TRMod" runat="server"><td id="TRModuleID" runat="server"><asp:Label id="LabelModuleID" runat="server" /></td><td><asp:DropDownList id="DropDownListModules" runat="server" onchange="LPWASManuallyActivation.ModuleChange(this.value, function () {})" /></td></tr>
<tr><td id="TREntryKey" runat="server"><asp:Label id="LabelEntrykey" runat="server" /></td><td><asp:TextBox id="TextBoxEntrykey" runat="server" /></td></tr>
<tr><td id="TRIsLocked" runat="server"><asp:Label id="LabelIsLocked" runat="server" /></td><td><asp:CheckBox id="CheckBoxIsLocked" runat="server" /></td></tr>
<tr><td id="TRMaxTries" runat="server"><asp:Label id="LabelMaxTries" runat="server" /></td><td><asp:TextBox id="TextBoxMaxTries" runat="server" /></td></tr>
<tr><td id="TRCheckLicenceDays" runat="server"><asp:Label id="LabelCheckLicenceDays" runat="server" /></td><td><asp:TextBox id="TextBoxCheckLicenceDays" runat="server" /></td></tr>
<tr><td id="TRExternalGroup" runat="server"><asp:Label id="LabelExternalGroup" runat="server" /></td><td><asp:TextBox id="TextBoxExternalGroup" runat="server" /></td></tr>
<tr><td id="TRExternalID" runat="server"><asp:Label id="LabelExternalID" runat="server" /></td><td><asp:TextBox id="TextBoxExternalID" runat="server" /></td></tr>
<tr><td></td><td><asp:Button id="ButtonSend" runat="server" /> <asp:Button id="ButtonCancel" runat="server" /></td></tr>
</table>
<p>* <asp:Label id="LabelReqInfo" runat="server" /></p>
<asp:Label id="LabelError" runat="server" CssClass="Error" />
<p><asp:Label id="LabelVersion" runat="server" /></p>
</form>
</body>
</html>
