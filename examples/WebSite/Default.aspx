<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Examples</title></head>
<body>
<h2>Examples of the libraries</h2>
<ul>
<li><a href="Menu.aspx">Menu: the WebCustomControl1 control</a></li>
<li><a href="Grid.aspx">WelnoRio: a grid with edit, update and delete</a></li>
<li><a href="Chart.aspx">SELTANIA RChart: the chart web controls</a></li>
</ul>
</body>
</html>
