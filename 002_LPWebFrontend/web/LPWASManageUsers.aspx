<%@ Page Language="C#" AutoEventWireup="false" Inherits="LPWebFrontend.LPWASManageUsers" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Manage users</title><link rel="stylesheet" href="style.css" /></head>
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
<p><asp:HyperLink id="HyperLinkNewUser" runat="server" NavigateUrl="LPWASManageUser.aspx?option=new" /> |
<asp:HyperLink id="HyperLinkBack" runat="server" NavigateUrl="LPWASTools.aspx" /></p>
<asp:DataGrid id="DataGridUsers" runat="server" />
<p><asp:HyperLink id="HyperLinkNewUser2" runat="server" NavigateUrl="LPWASManageUser.aspx?option=new" /> |
<asp:HyperLink id="HyperLinkBack2" runat="server" NavigateUrl="LPWASTools.aspx" /></p>
<asp:Label id="LabelError" runat="server" CssClass="Error" />
<p><asp:Label id="LabelVersion" runat="server" /></p>
</form>
</body>
</html>
