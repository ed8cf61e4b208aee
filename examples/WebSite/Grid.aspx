<%@ Page Language="C#" AutoEventWireup="false" Inherits="WebSite.Grid" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>WelnoRio grid</title></head>
<body>
<h2>Customers (tblCustomerInfo)</h2>
<p>Edit changes a row's company, names and city in place, Update writes the changed values to the database, Delete
deletes the row. Click a header to sort.</p>
<form id="Form1" method="post" runat="server">
<asp:DataGrid id="DataGridCustomers" runat="server" PageSize="5" />
</form>
<p><a href="Default.aspx">Back</a></p>
</body>
</html>
