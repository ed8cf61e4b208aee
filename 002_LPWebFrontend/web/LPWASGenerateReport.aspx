<%@ Page Language="C#" AutoEventWireup="false" Inherits="LPWebFrontend.LPWASGenerateReport" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Report</title><link rel="stylesheet" href="style.css" /></head>
<body>
<form id="Form1" method="post" runat="server">
<table class="Menu">
<tr>
<td><a href="LPWASReports.aspx"><asp:Label id="HyperLinkReports" runat="server" /></a></td>
<td><a href="LPWASViewAndModify.aspx"><asp:Label id="HyperLinkViewAndModify" runat="server" /></a></td>
<td><a href="LPWASTools.aspx"><asp:Label id="HyperLinkTools" runat="server" /></a></td></tr>
<tr><td><asp:HyperLink id="HyperLinkHelp" runat="server" Target="_blank" /></td>
<td><asp:LinkButton id="LinkButtonLogout" runat="server" /></td></tr>
</table>
<p><asp:Image id="ImageProgressbar" runat="server" AlternateText="..." />
<input type="button" id="BtnDownload" runat="server" disabled="disabled" onclick="window.location = document.getElementById('TextBoxPath').value;" /></p>
<asp:Label id="LabelError" runat="server" CssClass="Error" />
<div style="display:none"><asp:TextBox id="TextBoxTmp" runat="server" /><asp:TextBox id="TextBoxError" runat="server" /><asp:TextBox id="TextBoxPath" runat="server" /></div>
</form>
<script type="text/javascript">
// the page writes the PDF file in an Ajax call (reply "path#error") and then offers it for download
window.onload = function () {
	if (document.getElementById('TextBoxTmp').value != 'generate') return;
	LPWASGenerateReport.DoReport(function (res) {
		var reply = res.value || '', i = reply.indexOf('#'), path = i < 0 ? reply : reply.substring(0, i);
		document.getElementById('ImageProgressbar').style.display = 'none';
		document.getElementById('TextBoxTmp').value = 'done';
		if (path != '') {
			document.getElementById('TextBoxPath').value = path;
			document.getElementById('BtnDownload').disabled = false;
		} else
			document.getElementById('LabelError').innerText = document.getElementById('TextBoxError').value = res.error || reply.substring(i + 1);
	});
};
</script>
</body>
</html>
