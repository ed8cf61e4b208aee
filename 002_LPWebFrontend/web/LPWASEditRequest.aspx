<%@ Page Language="C#" AutoEventWireup="false" Inherits="LPWebFrontend.LPWASEditRequest" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Edit request</title><link rel="stylesheet" href="style.css" /></head>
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
<tr><td><asp:Label id="LabelCustomername" runat="server" /></td><td><asp:TextBox id="TextBoxCustomername" runat="server" ReadOnly="true" /></td></tr>
<tr><td><asp:Label id="LabeleMail" runat="server" /></td><td><asp:TextBox id="TextBoxEMail" runat="server" ReadOnly="true" /></td></tr>
<tr><td><asp:Label id="LabelLicenceID" runat="server" /></td><td><asp:TextBox id="TextBoxLicenceID" runat="server" ReadOnly="true" /></td></tr>
<tr><td><asp:Label id="LabelTheKey" runat="server" /></td><td><asp:TextBox id="TextBoxTheKey" runat="server" ReadOnly="true" Columns="50" /></td></tr>
<tr><td><asp:Label id="LabelModuleID" runat="server" /></td><td><asp:TextBox id="TextBoxModuleID" runat="server" ReadOnly="true" /></td></tr>
<tr><td><asp:Label id="LabelIPAddresse" runat="server" /></td><td><asp:TextBox id="TextBoxIPAddress" runat="server" ReadOnly="true" /></td></tr>
<tr><td><asp:Label id="LabelRequesttype" runat="server" /></td><td><asp:TextBox id="TextBoxRequesttype" runat="server" ReadOnly="true" /></td></tr>
<tr><td><asp:Label id="RequestTime" runat="server" /></td><td><asp:TextBox id="TextBoxRequestTime" runat="server" ReadOnly="true" /></td></tr>
<tr><td><asp:Label id="LabelResult" runat="server" /></td><td><asp:TextBox id="TextBoxResult" runat="server" ReadOnly="true" /></td></tr>
</table>
<table>
<tr id="TRAnswersLabel" runat="server"><td><b><asp:Label id="LabelStatusAnswers" runat="server" /></b></td></tr>
<tr id="TRAnswersLine" runat="server"><td><hr /></td></tr>
<tr id="TRAnswersGrid" runat="server"><td><asp:DataGrid id="DataGridAnswers" runat="server" CssClass="View_Grid" /></td></tr>
<tr id="TRInstCodesLabel" runat="server"><td><b><asp:Label id="LabelStatusInstCodes" runat="server" /></b></td></tr>
<tr id="TRInstCodesLine" runat="server"><td><hr /></td></tr>
<tr id="TRInstCodesGrid" runat="server"><td><asp:DataGrid id="DataGridInstCodes" runat="server" CssClass="View_Grid" /></td></tr>
</table>
<h3><asp:Label id="LabelActivationHeader" runat="server" /> <asp:ImageButton id="ImageButtonActivation" runat="server" AlternateText="&gt;&gt;" /></h3>
<table>
<tr id="TRActivation1" runat="server"><td><asp:Label id="LabelActProjectname" runat="server" /></td><td><asp:TextBox id="TextBoxActProjectname" runat="server" ReadOnly="true" /><asp:TextBox id="TextBoxIDWASActivation" runat="server" style="display:none" /></td></tr>
<tr id="TRActivation2" runat="server"><td><asp:Label id="LabelActModuleID" runat="server" /></td><td><asp:TextBox id="TextBoxActModuleID" runat="server" ReadOnly="true" /></td></tr>
<tr id="TRActivation3" runat="server"><td><asp:Label id="LabelKeytype" runat="server" /></td><td><asp:TextBox id="TextBoxKeytype" runat="server" ReadOnly="true" /></td></tr>
<tr id="TRActivation4" runat="server"><td><asp:Label id="LabelEntrykey" runat="server" /></td><td><asp:TextBox id="TextBoxEntrykey" runat="server" ReadOnly="true" Columns="50" /></td></tr>
<tr id="TRActivation5" runat="server"><td><asp:Label id="LabelTries" runat="server" /></td><td><asp:TextBox id="TextBoxTries" runat="server" ReadOnly="true" /></td></tr>
<tr id="TRActivation6" runat="server"><td><asp:Label id="LabelMaxTries" runat="server" /></td><td><asp:TextBox id="TextBoxMaxTries" runat="server" /></td></tr>
<tr id="TRActivation7" runat="server"><td><asp:Label id="LabelIsLocked" runat="server" /></td><td><asp:CheckBox id="CheckBoxIsLocked" runat="server" /></td></tr>
<tr id="TRActivation8" runat="server"><td><asp:Label id="LabelCheckLicenceDays" runat="server" /></td><td><asp:TextBox id="TextBoxCheckLicenceDays" runat="server" />
  <asp:Label id="LabelCancelCheck" runat="server" /><asp:CheckBox id="CheckBoxCancelCheckLic" runat="server" onclick="document.getElementById('TextBoxCheckLicenceDays').value = document.getElementById('CheckBoxCancelCheckLic').checked ? '-1' : '0';" /></td></tr>
<tr id="TRActivation9" runat="server"><td><asp:Label id="LabelCreated" runat="server" /> / <asp:Label id="LabelModified" runat="server" /></td><td><asp:TextBox id="TextBoxCreated" runat="server" ReadOnly="true" /> <asp:TextBox id="TextBoxModified" runat="server" ReadOnly="true" /></td></tr>
<tr><td></td><td><asp:Button id="ButtonSave" runat="server" /> <asp:Button id="ButtonCancel" runat="server" /></td></tr>
</table>
</td></tr></table>
<p><asp:Label id="LabelVersion" runat="server" /></p>
</form>
</body>
</html>
