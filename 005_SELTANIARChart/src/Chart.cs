using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;

namespace SELTANIA.RChart
{
	/// <summary>
	/// A chart: the plotters with their series, the axes, the title and the axis labels. It lays
	/// them out in its size, paints them, saves the picture and finds the point under the mouse.
	/// </summary>
	public class Chart
	{
		/// <summary>
		/// Bar series longer than this are left out without a licence.
		/// </summary>
		public static readonly int dnum = 10;

		/// <summary>
		/// Licence of the series count: 1 when licensed. No licence is installed.
		/// </summary>
		public static int d() { return 0; }

		/// <summary>
		/// Licence of the number of points: 1 when licensed. No licence is installed.
		/// </summary>
		public static int getpointstype() { return 0; }

		/// <summary>
		/// The plotters of the chart; the first decides whether axes are drawn and the 3D depth.
		/// </summary>
		public Vector Plotters = new Vector();
		public Title title = null;
		public HAxisLabel XLabel = null;
		public VAxisLabel YLabel = null;
		public Axis XAxis = null;
		public Axis YAxis = null;
		/// <summary>
		/// Axis of the second Y scale, on the right; null for none.
		/// </summary>
		public Axis Y2Axis = null;
		/// <summary>
		/// Background of the whole chart.
		/// </summary>
		public FillStyle back = new FillStyle(Color.White);
		/// <summary>
		/// Margins around the plot area, as fractions of the width and height.
		/// </summary>
		public double leftMargin = 0.125, rightMargin = 0.1, topMargin = 0.125, bottomMargin = 0.2;

		public bool repaintAll = true;
		public bool withScroll = false;
		/// <summary>
		/// Size of the whole chart when it is larger than the view (0 = the view's size); the view
		/// shows it from offsetX, offsetY. Axes, titles and labels stay in place.
		/// </summary>
		public int virtualWidth = 0, virtualHeight = 0, offsetX = 0, offsetY = 0;

		/// <summary>
		/// Set by mouseMoved: position, Y value there, and the serie and point under it ("" and -1
		/// for none).
		/// </summary>
		public int currentX = 0, currentY = 0;
		public double currentValueY = 0;
		public string selectedSerie = "";
		public int selectedSeriePoint = -1;

		ChartListener listener = null;
		int width = 400, height = 400;

		public void setChartListener(ChartListener l) { listener = l; }

		public void setSize(int w, int h) { width = w; height = h; }

		public Size getSize() { return new Size(width, height); }

		/// <summary>
		/// A virtual size that has become smaller than the current size grows to it, so the chart
		/// always fills the view.
		/// </summary>
		public void fillVirtual()
		{
			if (virtualWidth > 0 && virtualWidth < width) virtualWidth = width;
			if (virtualHeight > 0 && virtualHeight < height) virtualHeight = height;
		}

		Plotter first() { return (Plotter)Plotters.elementAt(0); }

		/// <summary>
		/// Places the plotters, scales and axes. The plot area is the size less the margins, plus
		/// what the virtual size adds; the first plotter's depth goes to the back and top.
		/// </summary>
		void layout(out Rectangle view)
		{
			int left = (int)(width * leftMargin), top = (int)(height * topMargin);
			int pw = width - left - (int)(width * rightMargin), ph = height - top - (int)(height * bottomMargin);
			int ew = Math.Max(0, virtualWidth - width), eh = Math.Max(0, virtualHeight - height);
			int depth = first().depth;
			view = new Rectangle(left, top - 1, pw + 1, ph + 2);
			foreach (Plotter p in Plotters)
			{
				p.x = left; p.y = top + depth; p.width = pw + ew - depth; p.height = ph + eh - depth;
				p.backWidth = pw + ew; p.backHeight = ph + eh;
				foreach (Scale s in new Scale[] { p.XScale, p.YScale, p.Y2Scale })
					if (s != null)
					{
						s.screenMin = s == p.XScale ? p.x : p.y;
						s.screenMax = s.Dif = s == p.XScale ? p.x + p.width : p.y + p.height;
					}
			}
			if (title != null) { title.x = 0; title.y = 0; title.width = width; title.height = top; }
			if (XLabel != null) { XLabel.x = left; XLabel.width = pw; XLabel.height = (height - top - ph) / 2; XLabel.y = height - XLabel.height; }
			if (YLabel != null) { YLabel.x = 0; YLabel.y = top; YLabel.width = left * 2 / 5; YLabel.height = ph; }
			if (XAxis != null)
			{
				XAxis.x = left; XAxis.width = pw + ew - depth; XAxis.visibleLength = pw - depth;
				XAxis.y = XAxis.axisPosition = top + ph; XAxis.scrollOffset = offsetX; XAxis.plot = first();
			}
			foreach (Axis a in new Axis[] { YAxis, Y2Axis })
				if (a != null)
				{
					a.x = left * 2 / 5; a.width = left - a.x; a.axisPosition = left + pw - depth;
					a.y = top + depth; a.height = ph + eh - depth; a.visibleLength = ph - depth;
					a.scrollOffset = offsetY; a.plot = first();
				}
		}

		/// <summary>
		/// Paints the chart: background, the axes' back layer (frame, grid, zero lines), the series,
		/// the axes with their labels, the titles, and last the listener's own drawing.
		/// </summary>
		public void paint(Graphics g)
		{
			Rectangle view;
			layout(out view);
			back.draw(g, 0, 0, width, height);
			bool axes = first().getNeedsAxis() == 2 && XAxis != null && YAxis != null;
			System.Drawing.Drawing2D.GraphicsState st = g.Save();
			if (virtualWidth > width || virtualHeight > height) g.SetClip(view);
			g.TranslateTransform(-offsetX, -offsetY);
			first().plotBackground(g, first().backWidth, first().backHeight, offsetX, offsetY);
			if (axes)
			{
				XAxis.drawBackLayer(g, YAxis);
				YAxis.drawBackLayer(g, XAxis);
			}
			foreach (Plotter p in Plotters) p.plot(g);
			g.Restore(st);
			if (axes)
			{
				XAxis.drawAxis(g, YAxis);
				YAxis.drawAxis(g, XAxis);
				if (Y2Axis != null) Y2Axis.drawAxis(g, XAxis);
			}
			if (title != null) title.draw(g);
			if (XLabel != null && axes) XLabel.draw(g);
			if (YLabel != null && axes) YLabel.draw(g);
			repaintAll = false;
			if (listener != null) listener.paintUserExit(this, g);
		}

		/// <summary>
		/// Paints the chart at its size into an image file; format is the name of an ImageFormat
		/// (GIF, PNG, JPEG, BMP, TIFF), in any case.
		/// </summary>
		public void saveToFile(string fileName, string format)
		{
			ImageFormat f = (ImageFormat)typeof(ImageFormat).GetProperty(format,
				BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase).GetValue(null, null);
			using (Bitmap b = new Bitmap(width, height))
			{
				using (Graphics g = Graphics.FromImage(b)) paint(g);
				b.Save(fileName, f);
			}
		}

		/// <summary>
		/// Records the mouse position and finds the serie and point whose hot area holds it; where
		/// areas overlap, the serie painted last wins.
		/// </summary>
		public void mouseMoved(int x, int y)
		{
			currentX = x;
			currentY = y;
			selectedSerie = "";
			selectedSeriePoint = -1;
			if (first().YScale != null) currentValueY = first().YScale.getValue(y + offsetY);
			foreach (Plotter p in Plotters)
				foreach (DataSerie s in p.Series)
					for (int i = 0; i < s.hotAreas.size(); i++)
						if (((Polygon)s.hotAreas.elementAt(i)).contains(x + offsetX, y + offsetY))
						{
							selectedSerie = s.name;
							selectedSeriePoint = i;
						}
		}
	}
}
