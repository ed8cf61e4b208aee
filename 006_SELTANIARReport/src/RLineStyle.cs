using System;
using System.Drawing;

namespace SELTANIA.RReport
{
    /// <summary>
    /// Represents a line style.  This object is used when drawing on a Graphics
    /// object and also for an HTML String
    /// </summary>
    /// <version>6.0</version>

    public class RLineStyle
    {
        public static int LINE_NORMAL = 1;
        public static int LINE_DASHED = 2;
        public static int LINE_DOTS = 3;
        internal int lineType;
        internal int Width;
        internal Color Color;

        /// <summary>
        /// Constructs LineStyle object that represents a line.
        /// </summary>
        /// <param name="width"> Line width</param>
        /// <param name="c"> Line color</param>
        /// <param name="t"> Line type</param>
        public RLineStyle(int width, Color c, int t)
        {
            // The constructor does not check values; the type is meant to be LINE_NORMAL,
            // LINE_DASHED or LINE_DOTS.
            lineType = t;
            Width = width;
            Color = c;
        }

        /// <summary>
        /// @serial Return the line type.
        /// <br> Must be RLineStyle.LINE_NORMAL, RLineStyle.LINE_DASHED or RLineStyle.LINE_DOTS
        /// </summary>
        /// <returns> Type of line</returns>
        public int getType()
        {
            return lineType;
        }

        /// <summary>
        /// @serial Sets the line type.
        /// <br> Must be RLineStyle.LINE_NORMAL, RLineStyle.LINE_DASHED or RLineStyle.LINE_DOTS
        /// </summary>
        public void setType(int t)
        {
            lineType = t;
        }

        /// <summary>
        /// @serial Get the line color
        /// </summary>
        /// <returns> Line color value.</returns> 
        public Color getColor()
        {
            return Color;
        }

        /// <summary>
        /// Sets the line color. Must be a System.Drawing.Color object.
        /// </summary>
        /// <seealso cref="System.Drawing.Color"/>
        public void setColor(Color c)
        {
            Color = c;
        }

        /// <summary>
        /// @serial Get the line width
        /// </summary>
        /// <returns> Line width</returns> 
        public int getWidth()
        {
            return Width;
        }

        /// <summary>
        /// @serial Sets the line width.
        /// </summary>
        public void setWidth(int f)
        {
            // Any value is stored; the drawing code treats widths below 1 as a single stroke.
            Width = f;
        }
    }
}
