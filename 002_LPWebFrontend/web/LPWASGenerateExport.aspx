<%@ Page Language="C#" AutoEventWireup="false" Inherits="LPWebFrontend.LPWASGenerateExport" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Export</title><link rel="stylesheet" href="style.css" /></head>
<body>
<form id="Form1" method="post" runat="server">
<table class="Menu">
<tr id="TRView" runat="server">
<td><a href="LPWASReports.aspx"><asp:Label id="HyperLinkReportsView" runat="server" /></a></td>
<td><a href="LPWASViewAndModify.aspx"><asp:Label id="HyperLinkViewAndModifyView" runat="server" /></a></td>
<td><a href="LPWASTools.aspx"><asp:Label id="HyperLinkToolsView" runat="server" /></a></td></tr>
<tr id="TRReport" runat="server">
<td><a href="LPWASReports.aspx"><asp:Label id="HyperLinkReportsReport" runat="server" /></a></td>
<td><a href="LPWASViewAndModify.aspx"><asp:Label id="HyperLinkViewAndModifyReport" runat="server" /></a></td>
<td><a href="LPWASTools.aspx"><asp:Label id="HyperLinkToolsReport" runat="server" /></a></td></tr>
<tr><td><asp:HyperLink id="HyperLinkHelp" runat="server" Target="_blank" /></td>
<td><asp:LinkButton id="LinkButtonLogout" runat="server" /></td></tr>
</table>
<p><asp:Image id="ImageProgressbar" runat="server" AlternateText="..." />
<input type="button" id="BtnDownload" runat="server" disabled="disabled" onclick="window.location = document.getElementById('TextBoxPath').value;" /></p>
<asp:Label id="LabelError" runat="server" CssClass="Error" />
<div style="display:none"><asp:TextBox id="TextBoxTmp" runat="server" /><asp:TextBox id="TextBoxStyle" runat="server" /><asp:TextBox id="TextBoxPath" runat="server" /></div>
</form>
<script type="text/javascript">
// the page writes the CSV file in an Ajax call (reply "path#error") and then offers it for download
window.onload = function () {
	if (document.getElementById('TextBoxTmp').value != 'first') return;
	LPWASGenerateExport.DoExport(function (res) {
		var reply = res.value || '', i = reply.indexOf('#'), path = i < 0 ? reply : reply.substring(0, i);
		document.getElementById('ImageProgressbar').style.display = 'none';
		document.getElementById('TextBoxTmp').value = 'done';
		if (path != '') {
			document.getElementById('TextBoxPath').value = path;
			document.getElementById('BtnDownload').disabled = false;
		} else
			document.getElementById('LabelError').innerText = res.error || reply.substring(i + 1);
	});
};
</script>
</body>
</html>
