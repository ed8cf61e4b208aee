using System;
using System.Drawing;

namespace SELTANIA.RChart
{
	/// <summary>
	/// Draws line series (line, area, points, value labels) and max-min series: a bar from the low
	/// to the high of each point, an open-close box when close values are given, or a bubble.
	/// </summary>
	public class LinePlotter : Plotter
	{
		/// <summary>
		/// When true the Y scales keep their limits instead of growing to the data.
		/// </summary>
		public bool fixedLimits = false;

		/// <summary>
		/// Max-min series also widen the Y scale to their highs and lows (not bubbles, whose
		/// highs are sizes).
		/// </summary>
		public override void addSerie(DataSerie s)
		{
			base.addSerie(s);
			MaxMinDataSerie m = s as MaxMinDataSerie;
			if (m == null || m.bubbleChart || fixedLimits || !Series.Contains(s)) return;
			Scale ys = (s.secondYAxis && Y2Scale != null) ? Y2Scale : YScale;
			foreach (Vector v in new Vector[] { m.zData, m.minZData })
				foreach (RValue r in v)
					if (r != null)
					{
						if (r.getDouble() > ys.max) ys.max = r.getDouble();
						if (r.getDouble() < ys.min) ys.min = r.getDouble();
					}
		}

		protected override void plotSerie(Graphics g, DataSerie s, int serieSec)
		{
			s.hotAreas.removeAllElements();
			LineDataSerie l = s as LineDataSerie;
			if (l == null) return;
			Scale ys = (s.secondYAxis && Y2Scale != null) ? Y2Scale : YScale;
			int n = l.getSize();
			int[] px = new int[n + 2];
			int[] py = new int[n + 2];
			int bottom = ys.getScreenCoord(ys.min);
			// A null Y ends a run of points: lines and areas are drawn per run, leaving a gap.
			int start = 0;
			for (int i = 0; i <= n; i++)
			{
				if (i < n && l.getElementY(i) != null)
				{
					px[i - start] = XScale.getScreenCoord(l.getElementX(i).getDouble());
					py[i - start] = ys.getScreenCoord(l.getElementY(i).getDouble());
					continue;
				}
				int c = i - start;
				if (c > 1 && l.fillStyle != null)
				{
					px[c] = px[c - 1]; py[c] = bottom;
					px[c + 1] = px[0]; py[c + 1] = bottom;
					l.fillStyle.drawPolygon(g, px, py, c + 2);
				}
				if (c > 1 && l.style != null) l.style.drawPolyline(g, px, py, c);
				start = i + 1;
			}
			MaxMinDataSerie m = s as MaxMinDataSerie;
			for (int i = 0; i < n; i++)
			{
				Polygon hot = new Polygon();
				s.hotAreas.addElement(hot);
				if (l.getElementY(i) == null) continue;
				double v = l.getElementY(i).getDouble();
				int x = XScale.getScreenCoord(l.getElementX(i).getDouble());
				int y = ys.getScreenCoord(v);
				if (m != null && m.zData.size() > i && m.zData.elementAt(i) != null)
					plotMaxMin(g, m, i, x, y, v, ys);
				hot.addPoint(x - 3, y - 3);
				hot.addPoint(x + 3, y - 3);
				hot.addPoint(x + 3, y + 3);
				hot.addPoint(x - 3, y + 3);
				if (l.drawPoint)
				{
					if (l.icon == null) g.FillRectangle(new SolidBrush(l.pointColor), x - 3, y - 3, 6, 6);
					else g.DrawImage(l.icon, x - 4, y - 4);
				}
				if (l.valueFont != null)
				{
					string lab = l.doubleToString(v);
					if (l.dataLabels != null && l.dataLabels.GetLength(0) > i) lab = l.dataLabels[i];
					g.DrawString(lab, l.valueFont, new SolidBrush(l.valueColor), x + 4, y - 4 - g.MeasureString(lab, l.valueFont).Height);
				}
			}
		}

		/// <summary>
		/// Point i of a max-min serie at screen (x, y): a bubble as tall as the high value in
		/// scale units, or the low-high bar with end marks, plus the open-close box when close
		/// values exist (positiveValueColor when it closes at or above the open).
		/// </summary>
		private void plotMaxMin(Graphics g, MaxMinDataSerie m, int i, int x, int y, double v, Scale ys)
		{
			double hi = ((RValue)m.zData.elementAt(i)).getDouble();
			Color c = m.style != null ? m.style.color : m.maxminStyle.color;
			if (m.bubbleChart)
			{
				int d = Math.Abs(ys.getScreenCoord(v + hi) - y);
				if (m.fillBubble) g.FillEllipse(new SolidBrush(c), x - d / 2, y - d / 2, d, d);
				g.DrawEllipse(new Pen(m.maxminStyle.color), x - d / 2, y - d / 2, d, d);
				return;
			}
			int yh = ys.getScreenCoord(hi);
			int yl = y;
			if (m.minZData.size() > i && m.minZData.elementAt(i) != null)
				yl = ys.getScreenCoord(((RValue)m.minZData.elementAt(i)).getDouble());
			int w = m.openCloseWidth / 2;
			m.maxminStyle.draw(g, x, yl, x, yh);
			if (m.closedData.size() > i && m.closedData.elementAt(i) != null)
			{
				double close = ((RValue)m.closedData.elementAt(i)).getDouble();
				int yc = ys.getScreenCoord(close);
				FillStyle box = new FillStyle(close >= v ? m.positiveValueColor : m.negativeValueColor);
				box.draw(g, x - w, Math.Min(y, yc), x + w, Math.Max(y, yc));
				m.maxminStyle.drawRectangle(g, x - w, Math.Min(y, yc), x + w, Math.Max(y, yc));
			}
			else if (m.drawLineEnd)
			{
				m.maxminStyle.draw(g, x - w, yh, x + w, yh);
				m.maxminStyle.draw(g, x - w, yl, x + w, yl);
			}
		}
	}
}
