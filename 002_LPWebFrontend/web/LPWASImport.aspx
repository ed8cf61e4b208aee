<%@ Page Language="C#" AutoEventWireup="false" Inherits="LPWebFrontend.LPWASImport" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Import</title><link rel="stylesheet" href="style.css" /></head>
<body>
<form id="Form1" method="post" enctype="multipart/form-data" runat="server">
<table class="Menu"><tr>
<td><asp:HyperLink id="HyperLinkReports" runat="server" NavigateUrl="LPWASReports.aspx" /></td>
<td><asp:HyperLink id="HyperLinkViewAndModify" runat="server" NavigateUrl="LPWASViewAndModify.aspx" /></td>
<td><asp:HyperLink id="HyperLinkTools" runat="server" NavigateUrl="LPWASTools.aspx" /></td>
<td><asp:HyperLink id="HyperLinkHelp" runat="server" Target="_blank" /></td>
<td><asp:Label id="LabelUsernameMenu" runat="server" /> <asp:LinkButton id="LinkButtonLogout" runat="server" CausesValidation="false" /></td>
</tr></table>
<table class="SubMenu"><tr>
<td><asp:Label id="LabelTools" runat="server" /></td>
<td><asp:HyperLink id="HyperLinkUserSettings" runat="server" NavigateUrl="LPWASUserSettings.aspx" /></td>
<td id="TDImport" runat="server" class="Tool_Item"><asp:HyperLink id="HyperLinkImport" runat="server" NavigateUrl="LPWASImport.aspx" /></td>
<td id="TDManUsrs" runat="server" class="Tool_Item"><asp:HyperLink id="HyperLinkManageUsers" runat="server" NavigateUrl="LPWASManageUsers.aspx" /></td>
<td id="TDManReq" runat="server" class="Tool_Item"><asp:HyperLink id="HyperLinkManuallyRequest" runat="server" NavigateUrl="LPWASManuallyRequests.aspx" /></td>
<td id="TDManAct" runat="server" class="Tool_Item"><asp:HyperLink id="HyperLinkManuallyActivation" runat="server" NavigateUrl="LPWASManuallyActivation.aspx" /></td>
<td><asp:HyperLink id="HyperLinkRestartService" runat="server" /></td>
</tr></table>
<h2><asp:Label id="LabelToolHeader" runat="server" /> - <asp:Label id="LabelHeader" runat="server" /></h2>
<p><asp:Label id="LabelInformation" runat="server" /></p>
<table>
<tr><td><asp:Label id="LabelProject" runat="server" /> *</td><td><asp:DropDownList id="DropDownListProjects" runat="server" />
  <asp:RequiredFieldValidator id="RequiredFieldValidatorProject" runat="server" ControlToValidate="DropDownListProjects" Display="Dynamic" /></td></tr>
<tr><td><asp:Label id="LabelImporttype" runat="server" /> *</td><td><asp:DropDownList id="DropDownListImporttype" runat="server" AutoPostBack="true" />
  <asp:RequiredFieldValidator id="RequiredFieldValidatorImportType" runat="server" ControlToValidate="DropDownListImporttype" Display="Dynamic" /></td></tr>
<tr><td></td><td><input type="file" id="uploadCSV" runat="server" accept=".csv,text/csv" /> <asp:Label id="LabelSelect" runat="server" CssClass="Error" /></td></tr>
<tr><td></td><td><asp:Button id="ButtonStartImport" runat="server" /> <asp:Button id="ButtonCancel" runat="server" CausesValidation="false" /></td></tr>
</table>
<asp:Label id="LabelError" runat="server" CssClass="Error" />
<table>
<tr id="TRSumHead" runat="server"><td><b><asp:Label id="LabelSummaryHead" runat="server" /></b></td></tr>
<tr id="TRSumLine" runat="server"><td><hr /></td></tr>
<tr id="TRSumDetail" runat="server"><td><asp:Label id="LabelSummary" runat="server" /></td></tr>
<tr id="TRSumErrors" runat="server"><td><asp:HyperLink id="HyperLinkErrors" runat="server" Visible="false" Target="_blank" /></td></tr>
</table>
<p><asp:Label id="LabelVersion" runat="server" /></p>
</form>
</body>
</html>
