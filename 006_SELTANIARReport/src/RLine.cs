/*
 * Draws a straight report line inside the object's box, either from corner to corner or along one
 * edge, as chosen by lineDirection. print picks the end points. drawLineWithStyle cuts dashed and
 * dotted lines into short pieces, and drawSimpleLine strokes each piece with a pen built from
 * Style and color, adding offset copies for widths above 1. importLine fills Style, color and
 * lineDirection from the report definition.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SELTANIA.RReport
{
    /// <summary>
    /// Represents a straight line over the report. The allowed types are:
    /// NORMAL, DASHED and DOTS
    /// </summary>
    /// <version>6.0</version>
    public class RLine : RObject
    {
        /// <summary>
        /// USERDEFINED runs from the top-left to the bottom-right corner, USERDEFINED2 from the
        /// bottom-left to the top-right, HORIZONTAL along the top edge and VERTICAL along the left
        /// edge.
        /// </summary>
        public static int USERDEFINED = 0;
        public static int USERDEFINED2 = 3;
        public static int HORIZONTAL = 1;
        public static int VERTICAL = 2;
        public RLineStyle Style = new RLineStyle(1, Color.Black, RLineStyle.LINE_NORMAL);
        public Color color = Color.Black;
        public int lineDirection = USERDEFINED;

        public RLine() { constant = true; }

        /// <summary>
        /// Strokes one piece and restores the Graphics compositing mode in both branches. Widths
        /// above 1 add strokes offset one pixel at a time on alternating sides: width 4 gives
        /// offsets 0, +1, -1 and +2.
        /// </summary>
        internal void drawSimpleLine(System.Drawing.Graphics g, int x1, int y1, int x2, int y2)
        {
            CompositingMode oldMode = g.CompositingMode;
            g.CompositingMode = CompositingMode.SourceOver;
            int lineWidth = 1;
            Pen pen = new Pen(color, Style.Width);

            if (Style.getType() == RLineStyle.LINE_DASHED)
                pen.DashStyle = DashStyle.Dash;
            if (Style.getType() == RLineStyle.LINE_DOTS)
                pen.DashStyle = DashStyle.Dot;
            lineWidth = Style.getWidth();
            if (lineWidth < 1) lineWidth = 1;
            g.DrawLine(pen, x1, y1, x2, y2);
            if (lineWidth == 1)
                g.CompositingMode = oldMode;
            else
            {
                if (lineWidth > 1)
                {
                    int xadd = 0;
                    int yadd = 0;
                    int di = Math.Abs(y2 - y1);
                    int dj = Math.Abs(x2 - x1);
                    double hypo = Math.Sqrt(di * di + dj * dj);
                    double j = dj / hypo;

                    xadd = 1;
                    yadd = 0;
                    // Lines within 60 degrees of horizontal (dx over length above 0.5) are
                    // thickened vertically, and steeper ones horizontally. For a zero-length line
                    // the ratio is NaN, both tests fail and the horizontal shift is kept.
                    if (j > Math.Cos(60d * Math.PI / 180d))
                    {
                        xadd = 0;
                        yadd = 1;
                    }
                    if (j > Math.Cos(30d * Math.PI / 180d))
                    {
                        xadd = 0;
                        yadd = 1;
                    }
                    int xy = 1;
                    int lineNumber = 0;
                    for (int k = 2; k <= lineWidth; k++)
                    {
                        if (xy == 1) lineNumber++;

                        g.DrawLine(pen, x1 + xy * xadd * lineNumber,
                                    y1 + xy * yadd * lineNumber,
                                    x2 + xy * xadd * lineNumber,
                                    y2 + xy * yadd * lineNumber);
                        xy = xy * -1;
                    }
                }
                g.CompositingMode = oldMode;
            }
        }

        /// <summary>
        /// Normal lines take one stroke. Dashed lines use 10-pixel dashes with 10-pixel gaps, and
        /// dotted lines use 1-pixel dots with 5-pixel gaps. Both step along the unit direction from
        /// the start point.
        /// </summary>
        internal void drawLineWithStyle(System.Drawing.Graphics g, int x1, int y1, int x2, int y2)
        {
            if (Style.getType() == RLineStyle.LINE_NORMAL)
                drawSimpleLine(g, x1, y1, x2, y2);
            else
            {
                int dashWidth = 10, emptyWidth = 10;
                if (Style.getType() == RLineStyle.LINE_DOTS)
                {
                    dashWidth = 1;
                    emptyWidth = 5;
                }

                int di = Math.Abs(y2 - y1);
                int dj = Math.Abs(x2 - x1);
                double hypo = Math.Sqrt(di * di + dj * dj);
                // With both ends equal there is nothing to draw (the direction values would be NaN).
                if (hypo == 0) return;
                double j = dj / hypo;
                double i = di / hypo;
                int signj = 1;
                int signi = 1;
                if (x2 < x1) signj = -1;
                if (y2 < y1) signi = -1;
                int px1 = 0;
                int py1 = 0;
                int px2 = 0;
                int py2 = 0;
                int step = 0;
                while (true)
                {
                    py2 = (int)(i * (step + dashWidth)) * signi;
                    px2 = (int)(j * (step + dashWidth)) * signj;
                    py1 = (int)(i * (step)) * signi;
                    px1 = (int)(j * (step)) * signj;
                    // A piece that starts past the end stops the loop, and one that overruns is
                    // clipped to the end. Example: a 25-pixel horizontal dashed line gives pieces
                    // 0-10 and 20-25, then stops at step 40.
                    if (dj < Math.Abs(px1) || di < Math.Abs(py1)) return;
                    if (dj < Math.Abs(px2)) px2 = dj * signj;
                    if (di < Math.Abs(py2)) py2 = di * signi;
                    drawSimpleLine(g, x1 + px1, y1 + py1, x1 + px2, y1 + py2);
                    step = step + dashWidth + emptyWidth;

                }
            }
        }


        public override void print(System.Drawing.Graphics g, double px, double py, Object Value)
        {
            int dy;
            int dx;
            dy = heightpixel;
            dx = widthpixel;
            if (lineDirection == HORIZONTAL) dy = 0;
            if (lineDirection == VERTICAL) dx = 0;
            if (lineDirection == USERDEFINED2)
                drawLineWithStyle(g, (int)px, (int)py + dy, (int)px + dx, (int)py);
            else
                drawLineWithStyle(g, (int)px, (int)py, (int)px + dx, (int)py + dy);
        }

        /// <summary>
        /// COLOR sets both the style's color and color, but only color feeds the pen.
        /// </summary>
        public override void importLine(String key, String val)
        {
            base.importLine(key, val);
            if (key.CompareTo("COLOR") == 0)
            {
                Style.setColor(RObject.convertColor(val));
                color = RObject.convertColor(val);
            }
            if (key.CompareTo("STYLE") == 0) Style.setType(Convert.ToInt32(val));
            if (key.CompareTo("SWIDTH") == 0) Style.setWidth(Convert.ToInt32(val));
            if (key.CompareTo("DIR") == 0) lineDirection = Convert.ToInt32(val);
        }
    }
}
