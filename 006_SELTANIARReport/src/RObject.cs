using System;
using System.Drawing;

namespace SELTANIA.RReport
{
    /// <summary>
    /// Base of every item of a report area (fields, lines, charts). Position and size are kept in
    /// centimetres and converted to pixels with the resolution of the device that prints them.
    /// </summary>
    /// <version>6.0</version>
    public class RObject
    {
        public static int ALIGN_LEFT = 0;
        public static int ALIGN_CENTER = 1;
        public static int ALIGN_RIGHT = 2;

        public String name = "";
        public double x = 0;
        public double y = 0;
        public double width = 1;
        public double height = 0.5;
        public int widthpixel = 0;
        public int heightpixel = 0;
        /// <summary>Pixels per centimetre used by the last conversion.</summary>
        public double resolution = Report.RES;
        public bool constant = false;
        public Object defaultValue = null;
        public Object runtimeValue = null;

        public virtual void print(Graphics g, double px, double py, Object Value) { }

        internal virtual Image getImage() { return null; }

        /// <summary>
        /// Keys common to every item: NAME, X, Y, WIDTH, HEIGHT (centimetres) and CONSTANT.
        /// </summary>
        public virtual void importLine(String key, String val)
        {
            if (key.CompareTo("NAME") == 0) name = val;
            if (key.CompareTo("X") == 0) x = toDouble(val);
            if (key.CompareTo("Y") == 0) y = toDouble(val);
            if (key.CompareTo("WIDTH") == 0) width = toDouble(val);
            if (key.CompareTo("HEIGHT") == 0) height = toDouble(val);
            if (key.CompareTo("CONSTANT") == 0) constant = (val.CompareTo("1") == 0);
        }

        public void convertToPixels(double res)
        {
            resolution = res;
            widthpixel = (int)Math.Round(width * res);
            heightpixel = (int)Math.Round(height * res);
        }

        public void convertToCM(double res)
        {
            width = widthpixel / res;
            height = heightpixel / res;
        }

        public void setdefaultValue(String v) { defaultValue = v; }

        public void setruntimeValue(Object v) { runtimeValue = v; }

        /// <summary>The value printed: the runtime value, or the default one while none is set.</summary>
        public Object getValue() { return runtimeValue != null ? runtimeValue : defaultValue; }

        internal static double toDouble(String s)
        {
            return Double.Parse(s.Trim(), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// "#RRGGBB", "RRGGBB", "R,G,B" or a colour name such as "Red".
        /// </summary>
        public static Color convertColor(String s)
        {
            s = s.Trim();
            String[] p = s.Split(',');
            if (p.Length == 3) return Color.FromArgb(Convert.ToInt32(p[0]), Convert.ToInt32(p[1]), Convert.ToInt32(p[2]));
            String hex = s.TrimStart('#');
            if (hex.Length == 6 && Int32.TryParse(hex, System.Globalization.NumberStyles.HexNumber, null, out int rgb))
                return Color.FromArgb(rgb >> 16, (rgb >> 8) & 255, rgb & 255);
            return Color.FromName(s);
        }

        /// <summary>
        /// "Family|STYLE|size": STYLE is PLAIN, BOLD, ITALIC or BOLDITALIC, size in points.
        /// </summary>
        public static Font convertFont(String s)
        {
            String[] p = s.Split('|');
            FontStyle st = FontStyle.Regular;
            String style = p.Length > 1 ? p[1].Trim().ToUpper() : "";
            if (style.IndexOf("BOLD") >= 0) st |= FontStyle.Bold;
            if (style.IndexOf("ITALIC") >= 0) st |= FontStyle.Italic;
            float size = p.Length > 2 ? (float)toDouble(p[2]) : 10;
            return new Font(p[0].Trim(), size, st);
        }
    }
}
