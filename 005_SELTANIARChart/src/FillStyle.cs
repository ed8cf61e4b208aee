/*
 * Fills areas of a Graphics surface with one of three kinds of brush: a texture pattern if one is
 * set, otherwise a horizontal or vertical linear gradient from colorFrom to colorUntil, otherwise
 * a solid brush of color. Each drawing method gets its brush from getBrush using the bounds of the
 * shape it fills. It then switches the surface to SourceOver compositing for the fill, disposes
 * the brush unless it is the shared pattern, and restores the previous compositing mode.
 */
namespace SELTANIA.RChart {
    using Color = System.Drawing.Color;
    using System.Drawing.Text;
    using System.Drawing.Design;
    using System.Drawing;
    using System.Windows.Forms;

	public class FillStyle {
		public Color color;
		public TextureBrush fillPatern = null;

		public Color colorFrom = Color.Red;
		public Color colorUntil = Color.White;
        /// <summary>
        /// Holds one of the three static constants below; any other value falls through to the
        /// solid brush.
        /// </summary>
        public int gradientType = NO_GRADIENT;

		public FillStyle(Color c) {
			color = c;
		}

		public Color getColor() {
			return color;
		}

        public static int NO_GRADIENT = 0;
        public static int GRADIENT_HORIZONTAL = 1;
        public static int GRADIENT_VERTICAL = 2;


	    /// <summary>
	    /// The pattern takes precedence over a gradient, and a gradient over the solid color. A
	    /// horizontal gradient runs from colorFrom at x to colorUntil at x + w, and a vertical one
	    /// from y to y + h, so the gradient stretches over the area being filled.
	    /// </summary>
	    private Brush getBrush(int x, int y, int w, int h) {
	        if (fillPatern != null)
	            return fillPatern;
            else if (this.gradientType == GRADIENT_HORIZONTAL)
                return new System.Drawing.Drawing2D.LinearGradientBrush(new Point(x, y), new Point(x + w, y), this.colorFrom, this.colorUntil);
            else if (this.gradientType == GRADIENT_VERTICAL)
                return new System.Drawing.Drawing2D.LinearGradientBrush(new Point(x, y), new Point(x, y + h), this.colorFrom, this.colorUntil);
	        else
	            return new SolidBrush(color);
	    }

		public void drawArc(Graphics g, int x, int y , int w, int h, int a1, int a2) {
		    System.Drawing.Drawing2D.CompositingMode oldMode = g.CompositingMode;
		    g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;            
			Brush b = getBrush(x, y, w, h);
			g.FillPie(b, x, y, w, h, a1, a2);
			// The texture brush belongs to this style and is reused across calls, so only brushes
			// created for this call are disposed.
			if (b != fillPatern) b.Dispose();
		    g.CompositingMode = oldMode;
		}

		public void draw(Graphics g, int x1, int y1, int x2, int y2) {
            // SourceOver compositing, this way patterns and gradient colors work fine.
            System.Drawing.Drawing2D.CompositingMode oldMode = g.CompositingMode;
            g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
			// The gradient box comes from the two corners; for example, corners (10,20) and
			// (60,80) give a 50 by 60 box.
			Brush b = getBrush(x1, y1, x2-x1, y2-y1);
			g.FillRectangle(b, new RectangleF(x1, y1, x2 - x1, y2 - y1));
			if (b != fillPatern) b.Dispose();
            g.CompositingMode = oldMode;
        }

		/// <summary>
		/// Fills the first c points as a polygon; a gradient runs across the polygon's bounds.
		/// </summary>
		public void drawPolygon(Graphics g, int[] x, int[] y, int c) {
			Point[] p = new Point[c];
			// The bounding box starts at the first point, so c must be at least 1 and no larger
			// than either array.
			int x0 = x[0], y0 = y[0], x1 = x[0], y1 = y[0];
			for (int i = 0; i < c; i++) {
				p[i] = new Point(x[i], y[i]);
				x0 = System.Math.Min(x0, x[i]); x1 = System.Math.Max(x1, x[i]);
				y0 = System.Math.Min(y0, y[i]); y1 = System.Math.Max(y1, y[i]);
			}
			System.Drawing.Drawing2D.CompositingMode oldMode = g.CompositingMode;
			g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
			Brush b = getBrush(x0, y0, x1 - x0, y1 - y0);
			g.FillPolygon(b, p);
			if (b != fillPatern) b.Dispose();
			g.CompositingMode = oldMode;
		}

		/// <summary>
		/// Same, for points held as row 0 = x and row 1 = y.
		/// </summary>
		public void drawPolygon(Graphics g, int[,] pts) {
			// The column count is the number of points; each column is split into the x and y
			// arrays that the other overload expects.
			int c = pts.GetLength(1);
			int[] x = new int[c];
			int[] y = new int[c];
			for (int i = 0; i < c; i++) { x[i] = pts[0, i]; y[i] = pts[1, i]; }
			drawPolygon(g, x, y, c);
		}
	}	// end of class FillStyle
} // end of namespace
