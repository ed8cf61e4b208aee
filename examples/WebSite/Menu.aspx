<%@ Page Language="C#" %>
<%@ Register TagPrefix="menu" Namespace="Menu" Assembly="Menu" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Menu control</title></head>
<body>
<h2>WebCustomControl1</h2>
<p>The control renders its fixed markup (a link and a button); its items, text and type are not drawn.</p>
<form id="Form1" runat="server">
<menu:WebCustomControl1 id="Menu1" runat="server" Text="Reports" Type="1" />
</form>
<p><a href="Default.aspx">Back</a></p>
</body>
</html>
