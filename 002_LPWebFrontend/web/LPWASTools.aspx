<%@ Page Language="C#" AutoEventWireup="false" Inherits="LPWebFrontend.LPWASTools" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Tools</title><link rel="stylesheet" href="style.css" />
<script>
// the info box of a tool: the page writes it (XML4Link) and hands back its path, the box shows its content
function ShowInfo(link) {
	LPWASTools.XML4Link(link, function (res) {
		if (!res.value) return;
		var x = new XMLHttpRequest();
		x.open("GET", res.value + "?" + new Date().getTime(), true);
		x.onreadystatechange = function () {
			if (x.readyState != 4) return;
			var t = x.responseText, box = document.getElementById("InfoBox");
			box.innerHTML = t.substring(t.indexOf("<InfoBox>") + 9, t.indexOf("</InfoBox>"));
			box.style.display = "block";
		};
		x.send();
	});
}
// after the log file is handed over (in a new window), the page posts back to remove the copy
function LogfileCleanup() {
	window.setTimeout(function () {
		document.getElementById("TextBoxAction").value = "cleanup";
		document.forms[0].submit();
	}, 5000);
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
<td id="TDManUsrs" runat="server" class="Tool_Item"><asp:HyperLink id="HyperLinkManageUsers" runat="server" NavigateUrl="LPWASManageUsers.aspx" /></td>
<td id="TDManReq" runat="server" class="Tool_Item"><asp:HyperLink id="HyperLinkManuallyRequest" runat="server" NavigateUrl="LPWASManuallyRequests.aspx" /></td>
<td id="TDManAct" runat="server" class="Tool_Item"><asp:HyperLink id="HyperLinkManuallyActivation" runat="server" NavigateUrl="LPWASManuallyActivation.aspx" /></td>
<td><asp:HyperLink id="HyperLinkRestartService" runat="server" /></td>
</tr></table>
<h2><asp:Label id="LabelToolHeader" runat="server" /></h2>
<asp:Label id="LabelError" runat="server" CssClass="Error" />
<table>
<tr><td><asp:HyperLink id="HyperLinkUserSettingsDetail" runat="server" NavigateUrl="LPWASUserSettings.aspx" onmouseover="ShowInfo('UserSettings')" /></td><td><asp:Label id="LabelUserSettingsDetail" runat="server" /></td></tr>
<tr><td><asp:HyperLink id="HyperLinkImportDetail" runat="server" NavigateUrl="LPWASImport.aspx" onmouseover="ShowInfo('Import')" /></td><td><asp:Label id="LabelImportDetail" runat="server" /></td></tr>
<tr><td><asp:HyperLink id="HyperLinkManageUsersDetail" runat="server" NavigateUrl="LPWASManageUsers.aspx" onmouseover="ShowInfo('ManageUsers')" /></td><td><asp:Label id="LabelManageUsersDetail" runat="server" /></td></tr>
<tr><td><asp:HyperLink id="HyperLinkManuallyRequestDetail" runat="server" NavigateUrl="LPWASManuallyRequests.aspx" onmouseover="ShowInfo('ManuallyRequests')" /></td><td><asp:Label id="LabelManuallyRequestDetail" runat="server" /></td></tr>
<tr><td><asp:HyperLink id="HyperLinkManuallyActivationDetail" runat="server" NavigateUrl="LPWASManuallyActivation.aspx" onmouseover="ShowInfo('ManuallyActivation')" /></td><td><asp:Label id="LabelManuallyActivationDetail" runat="server" /></td></tr>
<tr><td><asp:HyperLink id="HyperLinkRestartServiceDetail" runat="server" /></td><td><asp:Label id="LabelRestartService" runat="server" /></td></tr>
<tr><td colspan="2"><asp:HyperLink id="HyperLinkLogfileDetail" runat="server" NavigateUrl="LPWASTools.aspx?action=logfile" Target="_blank" onclick="LogfileCleanup()" /></td></tr>
</table>
<div id="InfoBox" style="display:none; border:1px solid #888; padding:4px" onclick="this.style.display='none'"></div>
<asp:TextBox id="TextBoxAction" runat="server" style="display:none" />
<p><asp:Label id="LabelVersion" runat="server" /></p>
</form>
</body>
</html>
