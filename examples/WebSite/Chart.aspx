<%@ Page Language="C#" AutoEventWireup="false" %>
<%@ Register TagPrefix="chart" Namespace="SELTANIA.RChart" Assembly="SELTANIARChart" %>
<script runat="server">
	// The chart definition and the image folder are given as paths on the server's disk.
	protected override void OnInit(EventArgs e)
	{
		base.OnInit(e);
		string definition = Server.MapPath("charts/sales.rchart");
		ChartImage.paramFile = definition;
		ChartImage.LocalImageDirectory = Server.MapPath("chartimages");
		ChartMap.paramFile = definition;
	}
</script>
<html>
<head><title>Chart web controls</title></head>
<body>
<h2>Sales 2024</h2>
<p>The image is written by ChartWebControl; the areas under the mouse (tips and links) come from ChartMapWebControl.</p>
<chart:ChartWebControl id="ChartImage" runat="server" Width="640" Height="400" ImageHTMLPrefix="chartimages/" ImageRetainTime="10" />
<chart:ChartMapWebControl id="ChartMap" runat="server" Width="640" Height="400" />
</body>
</html>
