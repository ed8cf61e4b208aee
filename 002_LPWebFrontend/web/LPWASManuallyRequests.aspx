<%@ Page Language="C#" AutoEventWireup="false" Inherits="LPWebFrontend.LPWASManuallyRequests" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Manual request</title><link rel="stylesheet" href="style.css" />
<script>
function FillList(id, items) {
	var list = document.getElementById(id), a = items == "" ? [] : items.split(";");
	if (!list) return;
	list.options.length = 0;
	for (var i = 0; i < a.length; i++) list.options.add(new Option(a[i], a[i]));
}
function ProjectChanged(project) {
	LPWASManuallyRequests.DetermineModules(project, function (res) {
		if (!res.value) return;
		var parts = res.value.split("#");
		FillList("DropDownListModules", parts[0]);
		FillList("DropDownListInstCodeType", parts[1]);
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
<tr id="TRModuleID" runat="server"><td id="TDModuleID" runat="server"><asp:Label id="LabelModuleID" runat="server" /></td><td><asp:DropDownList id="DropDownListModules" runat="server" onchange="LPWASManuallyRequests.ModuleChange(this.value, function () {})" /></td></tr>
<tr><td id="TREntryKey" runat="server"><asp:Label id="LabelEntrykey" runat="server" /></td><td><asp:TextBox id="TextBoxEntrykey" runat="server" /></td></tr>
<tr><td id="TRInstCode" runat="server"><asp:Label id="LabelInstCode" runat="server" /></td><td><asp:DropDownList id="DropDownListInstCodeType" runat="server" onchange="LPWASManuallyRequests.InstCodeChange(this.value, function () {})" /> <asp:TextBox id="TextBoxInstCode" runat="server" MaxLength="8" /></td></tr>
<tr><td id="TRCustomername" runat="server"><asp:Label id="LabelCustomername" runat="server" /></td><td><asp:TextBox id="TextBoxCustomername" runat="server" /></td></tr>
<tr><td id="TREmail" runat="server"><asp:Label id="LabeleMail" runat="server" /></td><td><asp:TextBox id="TextBoxeMail" runat="server" /></td></tr>
<tr><td id="TROEMName" runat="server"><asp:Label id="LabelOEMname" runat="server" /></td><td><asp:TextBox id="TextBoxOEMname" runat="server" /></td></tr>
<tr><td></td><td><asp:Button id="ButtonSend" runat="server" /> <asp:Button id="ButtonCancel" runat="server" /></td></tr>
</table>
<p>* <asp:Label id="LabelReqInfo" runat="server" /></p>
<asp:Label id="LabelError" runat="server" CssClass="Error" />
<asp:Label id="LabelInfo" runat="server" CssClass="Info" />
<p><asp:TextBox id="TextBoxKeys" runat="server" TextMode="MultiLine" Rows="6" Columns="60" ReadOnly="true" Visible="false" /></p>
<p><asp:Label id="LabelVersion" runat="server" /></p>
</form>
</body>
</html>
