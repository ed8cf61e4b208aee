<%@ Page Language="C#" AutoEventWireup="false" Inherits="LPWebFrontend.LPWASViewAndModify" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>View and modify</title><link rel="stylesheet" href="style.css" /></head>
<body>
<form id="Form1" method="post" runat="server">
<table class="Menu"><tr>
<td><asp:HyperLink id="HyperLinkReports" runat="server" NavigateUrl="LPWASReports.aspx" /></td>
<td><asp:HyperLink id="HyperLinkViewAndModify" runat="server" NavigateUrl="LPWASViewAndModify.aspx" /></td>
<td><asp:HyperLink id="HyperLinkTools" runat="server" NavigateUrl="LPWASTools.aspx" /></td>
<td><asp:HyperLink id="HyperLinkHelp" runat="server" Target="_blank" /></td>
<td><asp:Label id="LabelUsername" runat="server" /> <asp:LinkButton id="LinkButtonLogout" runat="server" /></td>
</tr></table>
<table><tr><td class="Report_Menu" valign="top">
<asp:Image id="ImageView" runat="server" Visible="false" />
<b><asp:Label id="LabelViews" runat="server" /></b><br />
<asp:HyperLink id="HyperLinkActivations" runat="server" NavigateUrl="LPWASViewAndModify.aspx?showgrid=activations" /><br />
<asp:HyperLink id="HyperLinkRequests" runat="server" NavigateUrl="LPWASViewAndModify.aspx?showgrid=requests" />
</td><td valign="top">
<h2><asp:Label id="LabelViewHeader" runat="server" /></h2>
<b><asp:Label id="LabelSearchCreteriaHead" runat="server" /></b>
<table>
<tr><td><asp:Label id="LabelProjectname" runat="server" /></td><td><asp:DropDownList id="DropDownListProjects" runat="server" /></td>
    <td><asp:Label id="LabelStartDate" runat="server" /></td><td><asp:TextBox id="TextBoxStartDate" runat="server" /><img id="IMGStart" runat="server" src="calendar.gif" alt="..." onclick="openCalendar('TextBoxStartDate')" /></td></tr>
<tr><td><asp:Label id="LabelCustomername" runat="server" /></td><td><asp:TextBox id="TextBoxCustomername" runat="server" /></td>
    <td><asp:Label id="LabelEndDate" runat="server" /></td><td><asp:TextBox id="TextBoxEndDate" runat="server" /><img id="IMGEnde" runat="server" src="calendar.gif" alt="..." onclick="openCalendar('TextBoxEndDate')" /></td></tr>
<tr><td><asp:Label id="LabelEntrykey" runat="server" /></td><td><asp:TextBox id="TextBoxEntryKey" runat="server" /></td></tr>
<tr><td><asp:Label id="LabelSearchField" runat="server" /></td><td><asp:DropDownList id="DropDownListSearchField" runat="server" /></td>
    <td><asp:Label id="LabelSearchCreteria" runat="server" /></td><td><asp:DropDownList id="DropDownListSearchCondition" runat="server" /></td></tr>
<tr><td><asp:Label id="LabelSearchValue" runat="server" /></td><td><asp:TextBox id="TextBoxSearchValue" runat="server" /></td>
    <td></td><td><asp:Button id="ButtonSearch" runat="server" /></td></tr>
</table>
<asp:Label id="LabelError" runat="server" CssClass="Error" />
<h3><asp:Label id="LabelGridHeader" runat="server" />
<asp:HyperLink id="HyperLinkGenExport" runat="server" NavigateUrl="LPWASGenerateExport.aspx?type=view" /></h3>
<table>
<tr id="TRActivations" runat="server"><td><asp:DataGrid id="DataGridViewAndModifyActivations" runat="server" CssClass="View_Grid" /></td></tr>
<tr id="TRRequests" runat="server"><td><asp:DataGrid id="DataGridViewAndModifyRequests" runat="server" CssClass="View_Grid" /></td></tr>
</table>
</td></tr></table>
<p><asp:Label id="LabelVersion" runat="server" /></p>
</form>
<script type="text/javascript">
function openCalendar(box) {
  window.open('Calendar.aspx?startdate=' + encodeURIComponent(document.getElementById(box).value), 'calendar', 'width=260,height=260');
  window.calendarTarget = box;
}
// called by Calendar.aspx when a date is chosen: the date comes from the session through the Ajax method
function calendarClosed() {
  LPWASViewAndModify.GetCalendarDate(function (res) { if (res.value) document.getElementById(window.calendarTarget).value = res.value; });
}
</script>
</body>
</html>
