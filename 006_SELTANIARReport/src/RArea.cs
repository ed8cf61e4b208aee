using System;
using System.Collections;
using System.Drawing;

namespace SELTANIA.RReport
{
    /// <summary>
    /// A band of a report: a report header (once at the start), a page header (at the top of every
    /// page), a detail (printed by the caller with Report.printArea), a page footer (at the bottom of
    /// every page) or a report footer (once at the end). It holds its items by name.
    /// </summary>
    /// <version>6.0</version>
    public class RArea
    {
        public static int DETAIL = 0;
        public static int REPORTHEADER = 1;
        public static int PAGEHEADER = 2;
        public static int PAGEFOOTER = 3;
        public static int REPORTFOOTER = 4;
        static readonly String[] typeNames = { "DETAIL", "REPORTHEADER", "PAGEHEADER", "PAGEFOOTER", "REPORTFOOTER" };

        public String name = "";
        public int type = DETAIL;
        /// <summary>Height in centimetres; fields with Expand may make a printed band taller.</summary>
        public double height = 1;
        public Color background = Color.White;
        /// <summary>Background image: a resource name, a path or a file:// / http:// URL.</summary>
        public RImageFile backgroundImage = null;
        public ArrayList items = new ArrayList();

        /// <summary>Keys: NAME, TYPE (one of the type names), HEIGHT, BACKGROUND, IMAGE.</summary>
        public void importLine(String key, String val)
        {
            if (key.CompareTo("NAME") == 0) name = val;
            if (key.CompareTo("TYPE") == 0) type = Array.IndexOf(typeNames, val.Trim().ToUpper());
            if (key.CompareTo("HEIGHT") == 0) height = RObject.toDouble(val);
            if (key.CompareTo("BACKGROUND") == 0) background = RObject.convertColor(val);
            if (key.CompareTo("IMAGE") == 0) backgroundImage = new RImageFile(val);
        }

        /// <summary>The item with this name, or null.</summary>
        public RObject getItemByName(String n)
        {
            foreach (RObject o in items)
                if (o.name.CompareTo(n) == 0) return o;
            return null;
        }

        public void setBackground(Color c)
        {
            background = c;
        }

        /// <summary>
        /// The height (cm) the band needs with the current values: its own height, or more where an
        /// expanding field needs more lines.
        /// </summary>
        internal double requiredHeight(Graphics g, double res)
        {
            double h = height;
            foreach (RObject o in items)
            {
                RField f = o as RField;
                if (f != null && f.Expand)
                    h = Math.Max(h, f.y + f.calculateRequiredHeight(g, 0, 0, f.getValue()));
            }
            return h;
        }

        /// <summary>
        /// Paints the band at (px,py) pixels, w pixels wide and h cm high, at res pixels per cm.
        /// </summary>
        internal void print(Graphics g, double px, double py, int w, double h, double res)
        {
            Rectangle r = new Rectangle((int)px, (int)py, w, (int)Math.Round(h * res));
            g.FillRectangle(new SolidBrush(background), r);
            Image img = backgroundImage == null ? null : backgroundImage.getImage();
            if (img != null) g.DrawImage(img, r.X, r.Y, img.Width, img.Height);
            foreach (RObject o in items)
            {
                o.convertToPixels(res);
                o.print(g, px + o.x * res, py + o.y * res, o.getValue());
            }
        }
    }
}
