/*
 * Drives the chart library the way its hosts do and checks what comes out. A ChartLoader is filled
 * with KEY=value parameters, from a definition file, from PlotTests' Loader helper or one by one,
 * and buildChart turns them into a Chart whose series, axes and scales are read back. The static
 * using brings in PlotTests' Paint, Serie and Centre helpers, and the tests paint before reading
 * hot areas or sending mouse positions taken from polygon centres. The WinForms control, the ODBC
 * source and the two web controls are each checked through their output: selection fields, pixels,
 * image files and HTML.
 */
using System;
using System.Data.Odbc;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using HtmlTextWriter = System.Web.UI.HtmlTextWriter;
using System.Windows.Forms;
using SELTANIA.RChart;
using Xunit;
using static Chart.Tests.PlotTests;

namespace Chart.Tests
{
	public class LoaderAndControlTests
	{
		static string Temp(string name)
		{
			// Each call makes a fresh directory named by a new GUID, so fixed names such as
			// seltania1.gif never meet files from another test.
			string d = Path.Combine(Path.GetTempPath(), "charttests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(d);
			return Path.Combine(d, name);
		}

		[Fact]
		public void DefinitionFileLinesParametersAndValueForms()
		{
			string f = Temp("a.rchart");
			// The lines are a comment, a value that itself holds '=', padding around key and
			// value, an empty key and a line with no '=': the value is cut at the first '=' only
			// and both sides are trimmed.
			File.WriteAllLines(f, new string[] { "# a comment", "TITLECHART=a=b", " YLABEL = Units ", "=orphan", "no pair", "SERIE_DATA_1=1|2" });
			ChartLoader l = new ChartLoader();
			l.setParameter("OLD", "x");
			l.loadFromFile(f, false);
			Assert.Equal("x", l.getParameter("OLD", ""));
			l.loadFromFile("file://" + f, true);
			Assert.Equal("", l.getParameter("OLD", ""));
			Assert.Equal("a=b", l.getParameter("TITLECHART", ""));
			Assert.Equal("Units", l.getParameter("YLABEL", ""));
			// A line without '=' adds no key, so the default comes back.
			Assert.Equal("d", l.getParameter("no pair", "d"));
			bool found = true;
			// The ref flag tells whether the key was present: absent gives the default 7 and
			// false, and after setting "300" it gives 300 and true.
			Assert.Equal(7, l.getIntParam("CHART_MAX_ZOOM", 7, ref found));
			Assert.False(found);
			l.setParameter("CHART_MAX_ZOOM", "300");
			Assert.Equal(300, l.getIntParam("CHART_MAX_ZOOM", 7, ref found));
			Assert.True(found);
			// The separator is the two characters backslash and n, not a newline, and the empty
			// item between two separators is kept, so three items come back.
			Assert.Equal(new string[] { "a", "", "b" }, ChartLoader.convertList("a\\n\\nb", "\\n"));
			// Colours are hex RGB padded on the left, so "ff00" is green 255 and "ff" is blue 255,
			// and a name such as RED maps to the named colour.
			Assert.Equal(Color.FromArgb(0, 255, 0).ToArgb(), ChartLoader.convertColor("ff00").ToArgb());
			Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), ChartLoader.convertColor("ff").ToArgb());
			Assert.Equal(Color.Red.ToArgb(), ChartLoader.convertColor("RED").ToArgb());
			Font font = ChartLoader.convertFont("Arial|BOLD|8");
			Assert.True(font.Bold);
			Assert.Equal(8, font.Size);
		}

		[Fact]
		public void KeysReachTheirPartsAndBuildForPrintSkipsTheVirtualSize()
		{
			// One key for each part of the chart: series data and type, bar border and negative
			// style, the X axis zero line, Y tick labels where "||" leaves an empty label, a
			// base-10 log Y scale, a margin as a fraction, the virtual width and the tip settings,
			// which stay on the loader.
			ChartLoader l = Loader("SERIE_DATA_1=1|2.5", "SERIE_TYPE_1=BAR", "SERIE_BORDER_TYPE_1=RAISED", "SERIE_NEGATIVE_STYLE_1=RED",
				"CERO_XAXIS=SCALE", "YAXIS_LABELS=a||c", "YSCALE_TYPE=LOG", "YSCALE_BASE=10", "LEFT_MARGIN=0.3", "CHART_VIRTUAL_WIDTH=900",
				"CHART_SHOW_TIPS=true", "CHART_TIP_COLOR=ffffcc");
			SELTANIA.RChart.Chart c = l.buildChart();
			BarDataSerie s = (BarDataSerie)Serie(c, 0);
			Assert.Equal(2.5, s.getElementY(1).getDouble());
			Assert.Equal(BarDataSerie.BORDER_RAISED, s.borderType);
			Assert.Equal(Color.Red.ToArgb(), s.negativeStyle.color.ToArgb());
			Assert.Equal(Axis.CEROAXIS_SCALE, c.XAxis.ceroAxis);
			Assert.Equal(new string[] { "a", "", "c" }, c.YAxis.tickLabels);
			Assert.Equal(10, ((LogScale)c.YAxis.scale).scaleBase);
			Assert.Equal(0.3, c.leftMargin);
			Assert.Equal(900, c.virtualWidth);
			Assert.True(l.showTips);
			Assert.Equal(Color.FromArgb(255, 255, 204).ToArgb(), l.tipColor.ToArgb());
			// build(false, false) gives a chart whose virtualWidth stays 0 even though
			// CHART_VIRTUAL_WIDTH is 900.
			Assert.Equal(0, l.build(false, false).virtualWidth);
		}

		[Fact]
		public void SerieFromOdbcTakesTheSqlParameters()
		{
			string db = Temp("sales.db");
			// A SQLite file reached through ODBC. This connection is closed before the loader
			// opens its own from ODBC_CONNECTION.
			using (OdbcConnection con = new OdbcConnection("Driver=SQLite3;Database=" + db))
			{
				con.Open();
				new OdbcCommand("CREATE TABLE sales(year INTEGER, month INTEGER, amount REAL)", con).ExecuteNonQuery();
				// Rows from two years, out of month order, so the result proves both the @year
				// filter and the ORDER BY: for 2024 it gives 10, then 20.5.
				new OdbcCommand("INSERT INTO sales VALUES (2024,2,20.5), (2023,1,99), (2024,1,10)", con).ExecuteNonQuery();
			}
			ChartLoader l = Loader("ODBC_CONNECTION=Driver=SQLite3;Database=" + db, "SERIE_TYPE_1=BAR",
				"SERIE_SQL_1=SELECT amount FROM sales WHERE year = @year ORDER BY month");
			// @year takes its value from setSQLParameter, and building again after changing it
			// runs the query again.
			l.setSQLParameter("year", "2024");
			DataSerie s = Serie(l.buildChart(), 0);
			Assert.Equal(2, s.getSize());
			Assert.Equal(10, s.getElementY(0).getDouble());
			Assert.Equal(20.5, s.getElementY(1).getDouble());

			// a query without rows gives an empty serie
			l.setSQLParameter("year", "2025");
			SELTANIA.RChart.Chart c = l.buildChart();
			Paint(c);
			Assert.Equal(0, Serie(c, 0).getSize());
			Assert.Equal(0, Serie(c, 0).hotAreas.size());
		}

		[Fact]
		public void SavesGifAndPng()
		{
			SELTANIA.RChart.Chart c = Loader("SERIE_DATA_1=1|2").buildChart();
			c.setSize(200, 150);
			foreach (ImageFormat f in new ImageFormat[] { ImageFormat.Gif, ImageFormat.Png })
			{
				string file = Temp("c." + f);
				// f.ToString() gives "Gif" or "Png", lowered to name the format. The RawFormat
				// GUID checks the file's bytes, not its extension.
				c.saveToFile(file, f.ToString().ToLower());
				using (Image i = Image.FromFile(file))
				{
					Assert.Equal(f.Guid, i.RawFormat.Guid);
					Assert.Equal(200, i.Width);
				}
			}
		}

		[Fact]
		public void MouseFindsTheSerieAndPointAlsoWhenScrolled()
		{
			// XSCALE_MAX=2.5 leaves room after the second bar, and a virtual width of 800 is wider
			// than the 400 pixels Paint uses, so the chart can scroll.
			SELTANIA.RChart.Chart c = Loader("SERIE_1=Sales", "SERIE_TYPE_1=BAR", "SERIE_DATA_1=10|20", "XSCALE_MAX=2.5", "CHART_VIRTUAL_WIDTH=800").buildChart();
			c.offsetX = 100;
			Paint(c);
			Point p = Centre(Serie(c, 0), 1);
			// mouseMoved takes window coordinates, so the centre taken from the hot area is moved
			// left by the 100 pixels of scroll to hit the same bar.
			c.mouseMoved(p.X - 100, p.Y);
			Assert.Equal("Sales", c.selectedSerie);
			Assert.Equal(1, c.selectedSeriePoint);
			Assert.InRange(c.currentValueY, 9, 11);
			// Y=5 lies near the top edge, outside both bars, so the selection goes back to "" and
			// -1.
			c.mouseMoved(p.X - 100, 5);
			Assert.Equal("", c.selectedSerie);
			Assert.Equal(-1, c.selectedSeriePoint);
		}

		/// <summary>
		/// Move and Click reach the control's protected mouse handlers. The control is its own
		/// listener, so a click can be read from clicked.
		/// </summary>
		class TestControl : ChartControl, EventListener
		{
			public string clicked = "";
			public void Move(Point p) { OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0)); }
			public void Click(Point p) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0)); }
			void EventListener.userClick(string serie, int point) { clicked = serie + " " + point; }
		}

		/// <summary>
		/// The tests draw before they read hot areas, and again after each change whose effect must
		/// show.
		/// </summary>
		static Bitmap Draw(ChartControl c)
		{
			Bitmap b = new Bitmap(c.Width, c.Height);
			c.DrawToBitmap(b, new Rectangle(0, 0, c.Width, c.Height));
			return b;
		}

		[Fact]
		public void ControlShowsTipsZoomsAndReportsClicks()
		{
			TestControl c = new TestControl();
			c.eventListener = c;
			c.Size = new Size(400, 300);
			ChartLoader l = c.getChartLoader();
			// Each pair is split at its first '=', as PlotTests.Loader does, but into the
			// control's own loader.
			foreach (string s in new string[] { "SERIE_1=Sales", "SERIE_TYPE_1=BAR", "SERIE_DATA_1=10|20", "SERIE_TIPS_1=ten|twenty",
				"XSCALE_MAX=2.5", "CHART_INTERACTIVE=TRUE", "CHART_SHOW_TIPS=TRUE", "CHART_TRIGGER_EVENTS=TRUE", "CHART_VIRTUAL_WIDTH=600" })
				l.setParameter(s.Substring(0, s.IndexOf('=')), s.Substring(s.IndexOf('=') + 1));
			SELTANIA.RChart.Chart chart = c.buildChart();
			Draw(c);
			Point p = Centre(Serie(chart, 0), 0);
			c.Move(new Point(p.X - chart.offsetX, p.Y));
			Assert.Equal(0, chart.selectedSeriePoint);
			Bitmap b = Draw(c);
			// The pixel one right of and one above currentX/currentY is expected in tipColor, the
			// sign that the tip was painted.
			Assert.Equal(l.tipColor.ToArgb(), b.GetPixel(chart.currentX + 1, chart.currentY - 1).ToArgb());
			c.Click(p);
			Assert.Equal("Sales 0", c.clicked);

			Control panel = null;
			// The zoom buttons sit on a Panel among the control's children. Its first button zooms
			// in: 125 percent of the 600 virtual width gives 750.
			foreach (Control k in c.Controls) if (k is Panel) panel = k;
			((Button)panel.Controls[0]).PerformClick();
			Draw(c);
			Assert.Equal(125, c.currentZoom);
			Assert.Equal(750, chart.virtualWidth);
		}

		[Fact]
		public void ControlWithoutAChartPaintsAndTakesTheMouse()
		{
			// With no parameters and no buildChart, painting and a mouse move must pass without a
			// chart, and getChart stays null.
			TestControl c = new TestControl();
			c.Size = new Size(200, 150);
			Draw(c);
			c.Move(new Point(10, 10));
			Assert.Null(c.getChart());
		}

		[Fact]
		public void WebControlsWriteTheGifTagAndTheImageMap()
		{
			string def = Temp("web.rchart");
			File.WriteAllLines(def, new string[] { "SERIE_TYPE_1=BAR", "SERIE_DATA_1=10|20", "SERIE_TIPS_1=ten|twenty", "SERIE_LINKS_1=a.aspx|" });
			string dir = Path.GetDirectoryName(def);
			// The files stay empty because only their names and times count. seltania1.gif must be
			// deleted by the render, and the new seltania2.gif must stay.
			File.WriteAllText(Path.Combine(dir, "seltania1.gif"), "");
			// an hour and half a minute past the retain time of 30 minutes
			File.SetLastWriteTime(Path.Combine(dir, "seltania1.gif"), DateTime.Now.AddMinutes(-90.5));
			File.WriteAllText(Path.Combine(dir, "seltania2.gif"), "");

			// The render writes a GIF into LocalImageDirectory under the name given in ImageFile,
			// and the tag's src joins ImageHTMLPrefix to that name.
			ChartWebControl w = new ChartWebControl();
			w.paramFile = def;
			w.LocalImageDirectory = dir;
			w.ImageHTMLPrefix = "img/";
			StringWriter html = new StringWriter();
			w.RenderControl(new HtmlTextWriter(html));
			Assert.Equal("<img src=\"img/" + w.ImageFile + "\"  USEMAP=\"#CHARTMAP\" border=0 />", html.ToString());
			using (Image i = Image.FromFile(Path.Combine(dir, w.ImageFile))) Assert.Equal(ImageFormat.Gif.Guid, i.RawFormat.Guid);
			Assert.False(File.Exists(Path.Combine(dir, "seltania1.gif")));
			Assert.True(File.Exists(Path.Combine(dir, "seltania2.gif")));

			// The map control reads the same file on its own. Each bar becomes an area titled by
			// its tip, with href from SERIE_LINKS_1, and the empty second link becomes nohref.
			ChartMapWebControl m = new ChartMapWebControl();
			m.paramFile = def;
			html = new StringWriter();
			m.RenderControl(new HtmlTextWriter(html));
			string map = html.ToString();
			Assert.StartsWith("<map name=\"CHARTMAP\">", map);
			Assert.Contains(" href=\"a.aspx\" title=\"ten\" />", map);
			Assert.Contains(" nohref title=\"twenty\" />", map);
		}
	}
}
