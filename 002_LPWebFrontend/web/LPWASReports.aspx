<%@ Page Language="C#" AutoEventWireup="false" Inherits="LPWebFrontend.LPWASReport" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Reports</title><link rel="stylesheet" href="style.css" /></head>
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
<asp:Image id="ImageReport" runat="server" Visible="false" />
<b><asp:Label id="LabelReports" runat="server" /></b><br />
<asp:HyperLink id="HyperLinkActivations" runat="server" NavigateUrl="LPWASReports.aspx?openreport=activation" /><br />
<asp:HyperLink id="HyperLinkRequests" runat="server" NavigateUrl="LPWASReports.aspx?openreport=requests" /><br />
<asp:HyperLink id="HyperLinkAddressList" runat="server" NavigateUrl="LPWASReports.aspx?openreport=addresslist" /><br />
<asp:HyperLink id="HyperLinkErroneousActivations" runat="server" NavigateUrl="LPWASReports.aspx?openreport=erractivations" /><br />
<asp:HyperLink id="HyperLinkErroneousRequests" runat="server" NavigateUrl="LPWASReports.aspx?openreport=errrequests" /><br />
<asp:HyperLink id="HyperLinkLockedLicences" runat="server" NavigateUrl="LPWASReports.aspx?openreport=lockedlicences" /><br />
<asp:HyperLink id="HyperLinkLicenceVerificationChecks" runat="server" NavigateUrl="LPWASReports.aspx?openreport=licverchecks" /><br />
<asp:HyperLink id="HyperLinkMovedLicences" runat="server" NavigateUrl="LPWASReports.aspx?openreport=movedlics" /><br />
<asp:HyperLink id="HyperLinkSuccessfulActivations" runat="server" NavigateUrl="LPWASReports.aspx?openreport=succactivations" /><br />
<asp:HyperLink id="HyperLinkSuccessfulRequests" runat="server" NavigateUrl="LPWASReports.aspx?openreport=succrequests" /><br />
<asp:HyperLink id="HyperLinkReactivations" runat="server" NavigateUrl="LPWASReports.aspx?openreport=reactivations" /><br />
<asp:HyperLink id="HyperLinkReusedActivations" runat="server" NavigateUrl="LPWASReports.aspx?openreport=reusedactivations" />
</td><td valign="top">
<h2><asp:Label id="LabelReportHeader" runat="server" /></h2>
<b><asp:Label id="LabelSearchCreteriaHead" runat="server" /></b>
<table>
<tr><td><asp:Label id="LabelProjectname" runat="server" /></td><td><asp:DropDownList id="DropDownListProjects" runat="server" /><asp:TextBox id="TextBoxProjectname" runat="server" Visible="false" /></td>
    <td><asp:Label id="LabelStartDate" runat="server" /></td><td><asp:TextBox id="TextBoxStartDate" runat="server" /><img id="IMGStart" runat="server" src="calendar.gif" alt="..." onclick="openCalendar('TextBoxStartDate')" /><asp:ImageButton id="ImageButtonStartDate" runat="server" Visible="false" /></td></tr>
<tr><td><asp:Label id="LabelCustomername" runat="server" /></td><td><asp:TextBox id="TextBoxCustomername" runat="server" /></td>
    <td><asp:Label id="LabelEndDate" runat="server" /></td><td><asp:TextBox id="TextBoxEndDate" runat="server" /><img id="IMGEnde" runat="server" src="calendar.gif" alt="..." onclick="openCalendar('TextBoxEndDate')" /><asp:ImageButton id="ImageButtonEndDate" runat="server" Visible="false" /></td></tr>
<tr><td><asp:Label id="LabelEntrykey" runat="server" /></td><td><asp:TextBox id="TextBoxEntryKey" runat="server" /></td></tr>
<tr><td><asp:Label id="LabelSearchField" runat="server" /></td><td><asp:DropDownList id="DropDownListSearchField" runat="server" /></td>
    <td><asp:Label id="LabelSearchCreteria" runat="server" /></td><td><asp:DropDownList id="DropDownListSearchCondition" runat="server" /></td></tr>
<tr><td><asp:Label id="LabelSearchValue" runat="server" /></td><td><asp:TextBox id="TextBoxSearchValue" runat="server" /></td>
    <td></td><td><asp:Button id="ButtonSearch" runat="server" /></td></tr>
</table>
<asp:Label id="LabelError" runat="server" CssClass="Error" />
<h3><asp:Label id="LabelGridHeader" runat="server" />
<asp:HyperLink id="HyperLinkGenExport" runat="server" NavigateUrl="LPWASGenerateExport.aspx?type=report" />
<asp:HyperLink id="HyperLinkGenPrint" runat="server" NavigateUrl="LPWASGenerateReport.aspx" /></h3>
<asp:DataGrid id="DataGridReport" runat="server" CssClass="Report_Grid" />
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
  LPWASReport.GetCalendarDate(function (res) { if (res.value) document.getElementById(window.calendarTarget).value = res.value; });
}
</script>
</body>
</html>
