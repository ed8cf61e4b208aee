/*
 * Checks what the chart painters put on screen. Each test builds a chart from KEY=value pairs,
 * paints it into a bitmap, and reads back the polygons each series keeps as hot areas or the
 * colour of single pixels. Pixel positions come from polygon vertices and centres or from the
 * plotter's scales through getScreenCoord, with only small fixed offsets added.
 * LoaderAndControlTests reuses the static helpers. The last tests check linear and log scales, how
 * many series and points a chart accepts, and RMatrix arithmetic.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using SELTANIA.RChart;
using Xunit;

// libgdiplus draws text through pango, which must not run on two threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Chart.Tests
{
	public class PlotTests
	{
		internal static ChartLoader Loader(params string[] pairs)
		{
			ChartLoader l = new ChartLoader();
			// Each pair is split at its first '=' only, so values may hold '='. A pair with no '='
			// makes IndexOf give -1, and Substring then throws.
			foreach (string s in pairs) l.setParameter(s.Substring(0, s.IndexOf('=')), s.Substring(s.IndexOf('=') + 1));
			return l;
		}

		internal static Bitmap Paint(SELTANIA.RChart.Chart c, int w = 400, int h = 300)
		{
			// setSize is given the bitmap's size, so the chart's layout and the image agree. The
			// default is 400 by 300.
			c.setSize(w, h);
			Bitmap b = new Bitmap(w, h);
			using (Graphics g = Graphics.FromImage(b)) c.paint(g);
			return b;
		}

		internal static DataSerie Serie(SELTANIA.RChart.Chart c, int i, int plotter = 0)
		{
			// Series are found by index within one plotter, the first plotter unless another is
			// named.
			return ((Plotter)c.Plotters.elementAt(plotter)).getSerie(i);
		}

		internal static Point Centre(DataSerie s, int i)
		{
			// The centre is the integer mean of the polygon's vertices, truncated by division; for
			// a bar rectangle it is the bar's middle. An empty polygon would divide by zero.
			Polygon p = (Polygon)s.hotAreas.elementAt(i);
			int x = 0, y = 0;
			for (int j = 0; j < p.size(); j++) { x += p.getX(j); y += p.getY(j); }
			return new Point(x / p.size(), y / p.size());
		}

		static void AssertColour(Color expected, Bitmap b, Point p)
		{
			Assert.Equal(expected.ToArgb(), b.GetPixel(p.X, p.Y).ToArgb());
		}

		[Fact]
		public void BarsHaveTheirColoursNegativeStyleAndOneHotAreaPerPoint()
		{
			ChartLoader l = new ChartLoader();
			// defaultParameters fills the loader with the web control's sample chart. The five
			// points and the lime, red and blue expected below come from those defaults.
			ChartWebControl.defaultParameters(l);
			SELTANIA.RChart.Chart c = l.buildChart();
			Bitmap b = Paint(c);
			Assert.Equal(5, Serie(c, 0).hotAreas.size());
			AssertColour(Color.Lime, b, Centre(Serie(c, 0), 1));
			AssertColour(Color.Red, b, Centre(Serie(c, 1), 0));
			AssertColour(Color.Blue, b, Centre(Serie(c, 1), 1));
		}

		[Fact]
		public void StackedBarsSumTheSeriesAndTakeAShorterSerie()
		{
			// The one-value second serie stacks with the first. Serie 1's bar (5) starts at the
			// same left edge and reaches 5, and serie 0's bar (10) sits on it and reaches 15.
			SELTANIA.RChart.Chart c = Loader("BARCHART_CUMULATIVE=TRUE", "XSCALE_MAX=2.5", "SERIE_TYPE_1=BAR", "SERIE_DATA_1=10|20",
				"SERIE_BAR_STYLE_1=BLUE", "SERIE_TYPE_2=BAR", "SERIE_DATA_2=5", "SERIE_BAR_STYLE_2=RED").buildChart();
			Bitmap b = Paint(c);
			Polygon a = (Polygon)Serie(c, 0).hotAreas.elementAt(0), r = (Polygon)Serie(c, 1).hotAreas.elementAt(0);
			Assert.Equal(a.getX(0), r.getX(0));
			YScaleIs(c, 15, a.getY(2));
			YScaleIs(c, 5, r.getY(2));
			AssertColour(Color.Red, b, Centre(Serie(c, 1), 0));
			// Two pixels inside serie 0's top corner is blue, so the upper bar is serie 0's.
			AssertColour(Color.Blue, b, new Point(a.getX(0) + 2, a.getY(2) + 2));
		}

		static void YScaleIs(SELTANIA.RChart.Chart c, double v, int screenY)
		{
			Assert.Equal(((Plotter)c.Plotters.elementAt(0)).YScale.getScreenCoord(v), screenY);
		}

		[Fact]
		public void HorizontalBarsGrowAlongX()
		{
			// With BARCHART_VERTICAL=FALSE the bars grow along X and YSCALE_MAX limits the
			// category axis. A value three times bigger gives a bar three times as long, within 2
			// pixels of rounding, and the second bar lies higher on screen.
			SELTANIA.RChart.Chart c = Loader("BARCHART_VERTICAL=FALSE", "YSCALE_MAX=2.5", "SERIE_TYPE_1=BAR", "SERIE_DATA_1=10|30").buildChart();
			Paint(c);
			Polygon p0 = (Polygon)Serie(c, 0).hotAreas.elementAt(0), p1 = (Polygon)Serie(c, 0).hotAreas.elementAt(1);
			int w0 = Math.Abs(p0.getX(1) - p0.getX(0)), w1 = Math.Abs(p1.getX(1) - p1.getX(0));
			Assert.InRange(w1, 3 * w0 - 2, 3 * w0 + 2);
			Assert.True(p1.getY(0) < p0.getY(0));
		}

		[Fact]
		public void Bars3DDrawFacesAndTakeAShorterSecondSerie()
		{
			SELTANIA.RChart.Chart c = Loader("SERIE_TYPE_1=BAR3D", "SERIE_DATA_1=10|20|30", "SERIE_BAR_STYLE_1=BLUE",
				"SERIE_TYPE_2=BAR3D", "SERIE_DATA_2=15|25").buildChart();
			// Each point keeps one hot area, so the shorter second serie has 2 against 3.
			Bitmap b = Paint(c);
			Assert.Equal(3, Serie(c, 0).hotAreas.size());
			Assert.Equal(2, Serie(c, 1).hotAreas.size());
			AssertColour(Color.Blue, b, Centre(Serie(c, 0), 2));
			Polygon p = (Polygon)Serie(c, 0).hotAreas.elementAt(2);
			// This pixel, 3 right of and 10 above vertex 1 of the third bar, is expected in a
			// shade of blue, neither pure blue nor reddish, so a face other than the flat blue one
			// is drawn there.
			Color side = b.GetPixel(p.getX(1) + 3, p.getY(1) - 10);
			Assert.True(side.B > 150 && side.B < 255 && side.R < 50);
		}

		[Fact]
		public void LinesLeaveGapsAndMaxMinBarsSpanHighToLow()
		{
			// Serie 1 has a blank third value. Serie 2 draws no line, only red max-min bars from 2
			// to 30, which also raise the Y maximum to 30.
			SELTANIA.RChart.Chart c = Loader("XSCALE_MAX=5", "SERIE_DATA_1=10|20||20", "SERIE_STYLE_1=3|BLUE|NORMAL",
				"SERIE_TYPE_2=MAXMIN", "SERIE_DATA_2=5|5|5|5", "SERIE_MAX_2=30|30|30|30", "SERIE_MIN_2=2|2|2|2",
				"SERIE_STYLE_2=NONE", "SERIE_MAXMIN_STYLE_2=1|RED|NORMAL").buildChart();
			Bitmap b = Paint(c);
			Plotter pl = (Plotter)c.Plotters.elementAt(0);
			Assert.Equal(30, pl.YScale.max);
			Assert.Equal(4, Serie(c, 0).hotAreas.size());
			// The gap keeps its slot as an empty polygon, so hot-area indices still match point
			// numbers. Centre is never called on it.
			Assert.Equal(0, ((Polygon)Serie(c, 0).hotAreas.elementAt(2)).size());
			Point p0 = Centre(Serie(c, 0), 0), p1 = Centre(Serie(c, 0), 1), p3 = Centre(Serie(c, 0), 3);
			// Halfway between points 0 and 1 lies on the blue line. Between points 1 and 3, across
			// the gap, nothing blue is drawn.
			AssertColour(Color.Blue, b, new Point((p0.X + p1.X) / 2, (p0.Y + p1.Y) / 2));
			Assert.NotEqual(Color.Blue.ToArgb(), b.GetPixel((p1.X + p3.X) / 2, p1.Y).ToArgb());
			// At point 0's X the max-min bar spans 2 to 30, so the screen height of 20 is red.
			AssertColour(Color.Red, b, new Point(p0.X, pl.YScale.getScreenCoord(20)));
		}

		[Fact]
		public void Lines3DDrawRibbonsInTheSerieColour()
		{
			SELTANIA.RChart.Chart c = Loader("SERIE_TYPE_1=LINE3D", "SERIE_DATA_1=20|5", "SERIE_STYLE_1=1|BLUE|NORMAL", "CHART_3D_DEPTH=20").buildChart();
			Bitmap b = Paint(c);
			Plotter pl = (Plotter)c.Plotters.elementAt(0);
			// The depth of 20 puts the ribbon behind the line, so a point 10 right of and 10 above
			// the middle of the segment lies on it in the serie's blue.
			int x = (pl.XScale.getScreenCoord(1) + pl.XScale.getScreenCoord(2)) / 2 + 10;
			int y = (pl.YScale.getScreenCoord(20) + pl.YScale.getScreenCoord(5)) / 2 - 10;
			Color r = b.GetPixel(x, y);
			Assert.True(r.B > 200 && r.R < 50 && r.G < 50);

			// LINECHART_FIXED_LIMITS keeps YSCALE_MAX at 10 though the data reach 20.
			c = Loader("SERIE_TYPE_1=LINE3D", "SERIE_DATA_1=20|5", "YSCALE_MAX=10", "LINECHART_FIXED_LIMITS=TRUE").buildChart();
			Paint(c);
			Assert.Equal(10, ((Plotter)c.Plotters.elementAt(0)).YScale.max);

			// the line clipped in the first pass is no shorter array for the second; only the point inside the scale is marked
			c = Loader("SERIE_TYPE_1=LINE3D", "SERIE_DATA_1=20|20|5", "SERIE_POINT_1=TRUE", "YSCALE_MAX=10", "LINECHART_FIXED_LIMITS=TRUE").buildChart();
			Paint(c);
			// With 20|20|5 and a maximum of 10, only the third point is inside the scale, and only
			// it gets a hot area.
			Assert.Equal(1, Serie(c, 0).hotAreas.size());
		}

		[Fact]
		public void Lines3DPointsOfAFrontSerieSitOnItsRibbon()
		{
			SELTANIA.RChart.Chart c = Loader("SERIE_TYPE_1=LINE3D", "SERIE_DATA_1=20|5", "SERIE_POINT_1=TRUE",
				"SERIE_TYPE_2=LINE3D", "SERIE_DATA_2=10|15", "CHART_3D_DEPTH=20").buildChart();
			Paint(c);
			Plotter pl = (Plotter)c.Plotters.elementAt(0);
			// the first of two series is moved back by half the depth, its ribbon another half deep
			Point p = Centre(Serie(c, 0), 0);
			// Point 0's marker sits 10 to 20 pixels right of and above its flat position, between
			// half and all of the depth.
			Assert.InRange(p.X - pl.XScale.getScreenCoord(1), 10, 20);
			Assert.InRange(pl.YScale.getScreenCoord(20) - p.Y, 10, 20);
		}

		[Fact]
		public void PieSlicesHaveTheirStylesAndLabelsNeedNoLabelList()
		{
			// SERIE_EXPLODE_1 has fewer flags than there are slices, and each slice still keeps
			// its own colour at its centre.
			SELTANIA.RChart.Chart c = Loader("SERIE_TYPE_1=PIE", "SERIE_DATA_1=50|25|25", "SERIE_STYLES_1=RED|LIME|BLUE",
				"SERIE_EXPLODE_1=FALSE|TRUE", "PIECHART_3D=TRUE").buildChart();
			Bitmap b = Paint(c);
			Assert.Equal(3, Serie(c, 0).hotAreas.size());
			AssertColour(Color.Red, b, Centre(Serie(c, 0), 0));
			AssertColour(Color.Lime, b, Centre(Serie(c, 0), 1));
			AssertColour(Color.Blue, b, Centre(Serie(c, 0), 2));

			// The pie plotter is built by hand with a label format naming #LABEL#, and its serie
			// has no labels. plot must still finish.
			PiePlotter pp = new PiePlotter();
			pp.labelFormat = "#LABEL# #VALUE#";
			pp.x = pp.y = 0; pp.width = pp.height = 200;
			pp.addSerie(new PieDataSerie(new RValue[] { new RValue(1), new RValue(3) }, new FillStyle[] { new FillStyle(Color.Red), new FillStyle(Color.Blue) }));
			using (Graphics g = Graphics.FromImage(new Bitmap(200, 200))) pp.plot(g);
		}

		[Fact]
		public void RadarPointsSitOnTheirSpokesByValue()
		{
			// Four spokes, each from 0 to 100, with 50 and 100 taking turns. The up point at 50
			// lies at half radius and the left point at 100 at full radius, so the left point's X
			// distance is twice the up point's Y distance from the centre, within 3 pixels.
			SELTANIA.RChart.Chart c = Loader("SERIE_TYPE_1=RADAR", "SERIE_DATA_1=50|100|50|100", "RADARCHART_FACTORS=a|b|c|d",
				"RADARCHART_MINS=0|0|0|0", "RADARCHART_MAXS=100|100|100|100", "RADARCHART_GRID=1|GRAY|DOTS").buildChart();
			Paint(c, 400, 400);
			Point up = Centre(Serie(c, 0), 0), left = Centre(Serie(c, 0), 1), down = Centre(Serie(c, 0), 2);
			Assert.InRange(up.X - down.X, -1, 1);
			// The up and down points both hold 50 on opposite spokes, so their middle is the
			// radar's centre.
			int cy = (up.Y + down.Y) / 2;
			Assert.InRange(up.X - left.X, 2 * (cy - up.Y) - 3, 2 * (cy - up.Y) + 3);

			// a blank value is no gap on a radar: it is 0
			c = Loader("SERIE_TYPE_1=RADAR", "SERIE_DATA_1=50||50").buildChart();
			Paint(c, 400, 400);
			Assert.Equal(0, Serie(c, 0).getElementY(1).getDouble());

			// fewer factor names than points, with an unnamed factor on the left
			c = Loader("SERIE_TYPE_1=RADAR", "SERIE_DATA_1=50|100|50|100", "RADARCHART_FACTORS=a").buildChart();
			Paint(c, 400, 400);
			Assert.Equal(4, Serie(c, 0).hotAreas.size());
		}

		[Fact]
		public void LinearAndLogScalesMapBothWays()
		{
			// A scale from 0 to 10 on screen 0 to 100 maps 5 to 50. After new Axis(Axis.VERTICAL,
			// s) the same scale runs the other way: 2 maps to 100 - 20 = 80, and getValue(80)
			// gives 2 back.
			Scale s = new Scale(10, 0);
			s.screenMin = 0; s.screenMax = s.Dif = 100;
			Assert.Equal(50, s.getScreenCoord(5));
			new Axis(Axis.VERTICAL, s);
			Assert.Equal(80, s.getScreenCoord(2));
			Assert.Equal(2, s.getValue(80), 6);

			// Base 10 from 1 to 1000 on 90 pixels gives 30 pixels a decade, so 10 maps to 30 and
			// 100 to 60. 0.5, below the minimum, is held at 0.
			LogScale l = new LogScale(1000, 1);
			l.scaleBase = 10;
			l.screenMin = 0; l.screenMax = l.Dif = 90;
			Assert.Equal(30, l.getScreenCoord(10));
			Assert.Equal(60, l.getScreenCoord(100));
			Assert.Equal(0, l.getScreenCoord(0.5));
			Assert.Equal(100, l.getValue(60), 6);
		}

		[Fact]
		public void LicenceGateKeepsFourSeriesAndBarSeriesOfTenPoints()
		{
			ChartLoader l = Loader();
			for (int i = 1; i <= 5; i++) l.setParameter("SERIE_DATA_" + i, "1|2");
			// Five series are given and four are kept. For bar types, a serie of ten points is
			// kept and one of eleven is dropped.
			Assert.Equal(4, ((Plotter)l.buildChart().Plotters.elementAt(0)).getSeriesCount());
			foreach (string type in new string[] { "BAR", "BAR3D" })
			{
				Assert.Equal(1, ((Plotter)Loader("SERIE_TYPE_1=" + type, "SERIE_DATA_1=1|2|3|4|5|6|7|8|9|10").buildChart().Plotters.elementAt(0)).getSeriesCount());
				Assert.Equal(0, ((Plotter)Loader("SERIE_TYPE_1=" + type, "SERIE_DATA_1=1|2|3|4|5|6|7|8|9|10|11").buildChart().Plotters.elementAt(0)).getSeriesCount());
			}
		}

		[Fact]
		public void ZeroHeightBarWithDashedBorderIsDrawn()
		{
			SELTANIA.RChart.Chart c = Loader("SERIE_TYPE_1=BAR", "SERIE_DATA_1=0|5", "SERIE_BORDER_1=1|BLACK|DASHED").buildChart();
			// Painting runs on a task with a 20-second wait, so a hang while drawing fails the
			// test instead of blocking the run.
			Assert.True(Task.Run(() => Paint(c)).Wait(20000));
		}

		[Fact]
		public void MatrixInvertsTransposesAddsAndScales()
		{
			// The determinant is 24 - 14 = 10, so the inverse is [[6, -7], [-2, 4]] / 10.
			RMatrix m = new RMatrix(new double[,] { { 4, 7 }, { 2, 6 } }, 2, 2);
			RMatrix i = m.invert();
			Assert.Equal(0.6, i.getValue(0, 0), 9);
			Assert.Equal(-0.7, i.getValue(0, 1), 9);
			Assert.Equal(-0.2, i.getValue(1, 0), 9);
			Assert.Equal(0.4, i.getValue(1, 1), 9);
			// a zero on the diagonal takes a row swap
			i = new RMatrix(new double[,] { { 0, 2, 0 }, { 1, 0, 0 }, { 0, 0, 4 } }, 3, 3).invert();
			Assert.Equal(new double[,] { { 0, 1, 0 }, { 0.5, 0, 0 }, { 0, 0, 0.25 } }, new double[,] {
				{ i.getValue(0, 0), i.getValue(0, 1), i.getValue(0, 2) }, { i.getValue(1, 0), i.getValue(1, 1), i.getValue(1, 2) },
				{ i.getValue(2, 0), i.getValue(2, 1), i.getValue(2, 2) } });
			Assert.Equal(7, m.transpose().getValue(1, 0));
			// m + m holds 12 at (1,1), and 12 × 1.5 = 18. Added to a matrix of another size, the
			// result holds 0 at (0,0).
			Assert.Equal(18, m.add(m).mult(1.5).getValue(1, 1));
			Assert.Equal(0, m.add(new RMatrix(3, 3)).getValue(0, 0));
		}
	}
}
