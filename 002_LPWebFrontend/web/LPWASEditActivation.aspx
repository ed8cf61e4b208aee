<%@ Page Language="C#" AutoEventWireup="false" Inherits="LPWebFrontend.LPWASEditActivation" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Edit activation</title><link rel="stylesheet" href="style.css" /></head>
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
<asp:Label id="LabelError" runat="server" CssClass="Error" />
<table>
<tr><td><asp:Label id="LabelProjectname" runat="server" /></td><td><asp:TextBox id="TextBoxProjectname" runat="server" ReadOnly="true" /></td></tr>
<tr><td><asp:Label id="LabelModuleID" runat="server" /></td><td><asp:TextBox id="TextBoxModuleID" runat="server" ReadOnly="true" /></td></tr>
<tr><td><asp:Label id="LabelKeytype" runat="server" /></td><td><asp:TextBox id="TextBoxKeytype" runat="server" ReadOnly="true" /></td></tr>
<tr><td><asp:Label id="LabelTheKey" runat="server" /></td><td><asp:TextBox id="TextBoxTheKey" runat="server" ReadOnly="true" Columns="50" /></td></tr>
<tr><td><asp:Label id="LabelTries" runat="server" /></td><td><asp:TextBox id="TextBoxTries" runat="server" ReadOnly="true" /></td></tr>
<tr><td><asp:Label id="LabelMaxTries" runat="server" /></td><td><asp:TextBox id="TextBoxMaxTries" runat="server" /></td></tr>
<tr><td><asp:Label id="LabelIsLocked" runat="server" /></td><td><asp:CheckBox id="CheckBoxIsLocked" runat="server" /></td></tr>
<tr><td><asp:Label id="LabelCheckLicenceDays" runat="server" /></td><td><asp:TextBox id="TextBoxCheckLicenceDays" runat="server" /></td></tr>
<tr><td><asp:Label id="LabelCancelCheck" runat="server" /></td><td><asp:CheckBox id="CheckBoxCancelCheckLic" runat="server" onclick="document.getElementById('TextBoxCheckLicenceDays').value = document.getElementById('CheckBoxCancelCheckLic').checked ? '-1' : '0';" /></td></tr>
<tr><td><asp:Label id="LabelCreated" runat="server" /></td><td><asp:TextBox id="TextBoxCreated" runat="server" ReadOnly="true" /></td></tr>
<tr><td><asp:Label id="LabelModified" runat="server" /></td><td><asp:TextBox id="TextBoxModified" runat="server" ReadOnly="true" /></td></tr>
<tr><td></td><td><asp:Button id="ButtonSave" runat="server" /> <asp:Button id="ButtonCancel" runat="server" /></td></tr>
</table>
<table>
<tr id="TRCheckDeactLabel" runat="server"><td><b><asp:Label id="LabelStatusCD" runat="server" /></b></td></tr>
<tr id="TRCheckDeactLine" runat="server"><td><hr /></td></tr>
<tr id="TRCheckDeactGrid" runat="server"><td><asp:DataGrid id="DataGridCheckDeactivate" runat="server" CssClass="View_Grid" /></td></tr>
<tr id="TRRequestLabel" runat="server"><td><b><asp:Label id="LabelStatusRequests" runat="server" /></b></td></tr>
<tr id="TRRequestLine" runat="server"><td><hr /></td></tr>
<tr id="TRRequestGrid" runat="server"><td><asp:DataGrid id="DataGridRequests" runat="server" CssClass="View_Grid" /></td></tr>
</table>
</td></tr></table>
<p><asp:Label id="LabelVersion" runat="server" /></p>
</form>
</body>
</html>
