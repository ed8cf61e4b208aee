/*
 * Holds a report field's display settings, filled in key by key by importLine, and lays a value
 * out as lines of text inside the field's box. tostring turns the value into a string using format
 * or dateFormat. printInternal then measures the string, splits it at newlines and at word
 * boundaries that fit widthpixel, places each line by Align, and may grow or shrink heightpixel.
 * print runs that layout and paints it, while calculateRequiredHeight runs it without painting to
 * learn the height the text needs. Each layout leaves its lines in lines and the line advance in
 * lineFeedSize.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using SELTANIA.RChart;

namespace SELTANIA.RReport
{
    /// <summary>
    /// Defines a field in our report. Fields are boxes where the data results
    /// from expressions are written. They can show strings, numbers and dates.
    /// </summary>
    /// <version>6.0</version>
    public class RField : RObject
    {
        //Constants for total functions scope
        public static int TOTAL_DEFAULT = 0;
        public static int TOTAL_REPORT = 1;
        public static int TOTAL_PAGE = 2;
        public static int TOTAL_GROUP = 3;

        public System.Drawing.Font FontType = new System.Drawing.Font(new System.Drawing.FontFamily("Arial"), 10);
        public System.Drawing.Color FontColor = System.Drawing.Color.Black;
        public bool Expand = false;
        public int totalFunctionsScope = TOTAL_DEFAULT;
        public int rotation = 0;
        public bool evaluateExpression = true;
        public bool Compress = false;
        public int Align = RObject.ALIGN_LEFT;
        public String format = "";
        public String dateFormat = "";
        public bool multiLine = true;
        public int maxChars = 0;
        internal int lineFeedSize = 0;
        internal string[] lines = null;
        // The report's Graphics at 96 dpi, where set: the text is wrapped as there, whatever the scale it is drawn at.
        internal System.Drawing.Graphics measure = null;

        /// <summary>
        /// Applies one key/value pair after the base class has seen it; keys it does not know are
        /// ignored. Numeric keys go through Convert.ToInt32, so a non-numeric value throws
        /// FormatException, and flags are true only for exactly "1".
        /// </summary>
        public override void importLine(string key, String val)
        {
            base.importLine(key, val);
            if (key.CompareTo("FCOLOR") == 0) FontColor = RObject.convertColor(val);
            if (key.CompareTo("FONT") == 0) FontType = RObject.convertFont(val); 
            if (key.CompareTo("VALUE") == 0) setdefaultValue(val);
            if (key.CompareTo("FORMAT") == 0) format = val;
            if (key.CompareTo("EVAL") == 0) evaluateExpression = (val.CompareTo("1") == 0);
            // Codes 1 to 3 become 90, 180 and 270 degrees; any other number, a literal 90
            // included, is kept as given.
            if (key.CompareTo("ROTATE") == 0)
            {
                rotation = Convert.ToInt32(val);
                if (rotation == 1) rotation = 90;
                if (rotation == 2) rotation = 180;
                if (rotation == 3) rotation = 270;
            }
            if (key.CompareTo("ALIGN") == 0) Align = Convert.ToInt32(val);
            if (key.CompareTo("MULTILIN") == 0) multiLine = (val.CompareTo("1") == 0);
            if (key.CompareTo("EXPAND") == 0) Expand = (val.CompareTo("1") == 0);
            if (key.CompareTo("COMPRESS") == 0) Compress = (val.CompareTo("1") == 0);
            if (key.CompareTo("MAXCHAR") == 0) maxChars = Convert.ToInt32(val);
            if (key.CompareTo("TOTALFUN") == 0) totalFunctionsScope = Convert.ToInt32(val);
        }

        /// <summary>
        /// Turns a value into the text to print, using defaultValue when it is null and an empty
        /// string when both are null. Integers and doubles treat format as a composite string, so
        /// "{0:N2}" turns 1234.5 into "1,234.50" under en-US; an empty format uses plain ToString.
        /// Each branch replaces Value with a string, so the later type checks no longer match.
        /// </summary>
        protected Object tostring(Object Value)
        {
            if (Value == null) Value = defaultValue;
            if (Value == null)
                return "";
            else
            {
                if (Value is Int32)
                {
                    if (format.CompareTo("") == 0)
                        Value = ((Int32)Value).ToString();
                    else
                        Value = string.Format(format, (int)Value);
                }
                if (Value is Int64)
                {
                    if (format.CompareTo("") == 0)
                        Value = ((Int64)Value).ToString();
                    else
                        Value = string.Format(format, (long)Value);
                }
                if (Value is DateTime)
                {
                    // The first DateTime copies format into dateFormat, or "dd-MMM-yyyy" when both
                    // are empty, and that pattern then stays for later calls even if format
                    // changes.
                    if (dateFormat.Length == 0) dateFormat = format;
                    if (dateFormat.CompareTo("") == 0) dateFormat = "dd-MMM-yyyy";
                    Value = ((DateTime)Value).ToString(dateFormat);
                }
                if (Value is Double)
                {
                    if (format.CompareTo("") == 0)
                        Value = ((Double)Value).ToString();
                    else
                        Value = string.Format(format, (double)Value);
                }
                if (Value is Boolean) Value = ((Boolean)Value).ToString();
                if (!(Value is String)) Value = (Value.ToString());
                return Value;
            }
        }

        /// <summary>
        /// Renders the field on the printer device Graphics
        /// </summary>
        public override void print(System.Drawing.Graphics g, double px, double py, Object Value)
        {
            printInternal(g, px, py, Value, true);
        }

        /// <summary>
        /// This method calculates the height that we need to print a field (which may
        /// be multiline).
        /// </summary>
        /// <param name="g">Renderer component</param>
        /// <param name="px">Left most coordinate of the field</param>
        /// <param name="py">Upper most coordinate of the field</param>
        /// <param name="Value">Value that will be shown as the content of the field</param>
        /// <returns>The height required for the field to be rendered</returns>
        internal double calculateRequiredHeight(System.Drawing.Graphics g, double px, double py, Object Value)
        {
            // Keeps height, converts to pixels, lays the field out without painting, and converts
            // back so height holds the needed size. That size is returned and height is put back.
            // With Expand the size can grow to fit every line, and with Compress it can shrink.
            double oldHeigth = height;
            double newHeigth = 0;
            convertToPixels(resolution);
            printInternal(g, px, py, Value, false);
            convertToCM(resolution);
            newHeigth = height;
            height = oldHeigth;
            return newHeigth;
        }

        /// <summary>
        /// Returns how many leading characters of s fit in widthpixel. All of s returns s.Length.
        /// Otherwise the count is estimated from the width of "X" (at least 2) and scanned upward,
        /// returning one less than the first prefix that is too wide. Example: widthpixel 100 and
        /// "X" 10 wide start at 10; if the 11-character prefix measures 104, the result is 10.
        /// </summary>
        private int calculateCharsPerLine(System.Drawing.Graphics g, String s)
        {
            int i;
            int charsPerLine;
            if (g.MeasureString(s, FontType).Width <= widthpixel) return s.Length;
            charsPerLine = (int)((double)(widthpixel) / g.MeasureString("X", FontType).Width);
            if (charsPerLine < 2) charsPerLine = 2;
            for (i = charsPerLine; i < s.Length; i++)
                if (g.MeasureString(s.Substring(0, i), FontType).Width > widthpixel) return i - 1;
            return s.Length;
        }

        /// <summary>
        /// Uses measure for all measuring when it is set, else g, and draws only when paint is
        /// true. A line is cut at a newline within the width, else at the last space inside the
        /// width, else hard at the width.
        /// </summary>
        protected void printInternal(System.Drawing.Graphics g, double px, double py, Object Value, bool paint)
        {
            int fontHeight;
            int textWidth;
            int hMargin = 0;
            String s;
            String linHelp;
            int lineNum = 0;
            int charsPerLine;
            Vector lineList = new Vector();
            System.Drawing.Graphics m = measure != null ? measure : g;

            lines = null;
            Value = tostring(Value);
            if (Value is String)
            {
                s = "";
                linHelp = (String)Value;
                fontHeight = (int)m.MeasureString(linHelp, FontType).Height;
                lineFeedSize = fontHeight;
                charsPerLine = calculateCharsPerLine(m, linHelp);
                textWidth = (int)m.MeasureString(linHelp, FontType).Width;
                // Text that already fits needs no wrapping; charsPerLine 0 means "no width limit".
                if (widthpixel >= textWidth) charsPerLine = 0;
                bool linefeed = false;
                int maxlen = charsPerLine;
                // A newline inside the first line's width, or anywhere when there is no limit,
                // ends that line and stays on it. Example: "ab\ncd" with no limit gives maxlen 3,
                // so the lines are "ab\n" and "cd".
                if (linHelp.IndexOf("\n") >= 0)
                {
                    if (linHelp.IndexOf("\n") <= charsPerLine || charsPerLine==0)
                    {
                        linefeed = true;
                        maxlen = linHelp.IndexOf("\n") + 1;
                    }
                }
                // With multiLine off the length test can never split, so only a newline found
                // above still breaks the text.
                if (!multiLine) charsPerLine = linHelp.Length + 1;
                while (true)
                {
                    if ((linHelp.Length > charsPerLine && charsPerLine > 0) || linefeed)
                    {
                        s = linHelp.Substring(0, maxlen);
                        if (linefeed)
                        {
                            linHelp = linHelp.Substring(s.Length);
                            if (s.Length > 0) s = s.Substring(0);
                        }
                        else
                        {
                            // The cut moves back to just after the last space beyond index 0,
                            // keeping the space at the line end. Example: "hello world" at 8
                            // characters per line gives "hello " and leaves "world". With no
                            // usable space the hard cut stays.
                            if (s.LastIndexOf(" ") > 0) s = s.Substring(0, s.LastIndexOf(" ") + 1);
                            linHelp = linHelp.Substring(s.Length);
                        }
                        charsPerLine = calculateCharsPerLine(m, linHelp);
                        linefeed = false;
                        maxlen = charsPerLine;
                        if (linHelp.IndexOf("\n") >= 0)
                        {
                            if (linHelp.IndexOf("\n") <= charsPerLine || charsPerLine == 0)
                            {
                                maxlen = linHelp.IndexOf("\n") + 1;
                                linefeed = true;
                            }
                        }
                        if (!multiLine) charsPerLine = linHelp.Length + 1;
                    }
                    else
                    {
                        s = linHelp;
                        linHelp = "";
                    }
                    textWidth = (int)m.MeasureString(s, FontType).Width;
                    // Any Align other than left or right centers the line. Example: widthpixel 200
                    // and a 120-pixel line give 40 centered, 76 right-aligned and 4 left-aligned.
                    // A line wider than the box starts 4 pixels in.
                    if (widthpixel >= textWidth)
                    {
                        hMargin = (widthpixel - textWidth) / 2;

                        if (Align == RObject.ALIGN_RIGHT) hMargin = widthpixel - textWidth - 4;
                        if (Align == RObject.ALIGN_LEFT) hMargin = 4;
                    }
                    else
                    {
                        hMargin = 4;
                    }
                    lineNum++;
                    lineList.addElement(s);
                    if (paint)
                    {
                        if (rotation == 0)
                            g.DrawString(s, FontType, new SolidBrush(FontColor), (int)px + hMargin, (int)(py + fontHeight * (lineNum - 1)));
                        else
                            rotateText(g, s, (int)px + hMargin, (int)(py + fontHeight * lineNum), 0);
                    }
                    if (linHelp.CompareTo("") == 0)
                    {
                        break;
                    }
                    // The first line is always laid out; each further line needs room for lineNum
                    // + 1 lines. Example: fontHeight 15 and heightpixel 30 stop after two lines,
                    // while Expand raises heightpixel to 45 and goes on.
                    if ((!Expand) && heightpixel < (fontHeight * (lineNum + 1)))
                    {
                        break;
                    }
                    else
                        if (heightpixel < (fontHeight * (lineNum + 1)))
                            heightpixel = fontHeight* (lineNum+1);
                }
                // Compress shrinks an oversized box to fontHeight times one more than the lines
                // laid out, e.g. 45 for two 15-pixel lines.
                if (Compress && heightpixel > (fontHeight * (lineNum + 1)))
                    heightpixel = fontHeight * (lineNum + 1);
                lines = new string[lineList.size()];
                int i;
                for (i = 0; i < lineList.size(); i++) lines[i] = (String)lineList.elementAt(i);
            }
        }

        private void rotateText(System.Drawing.Graphics g, String lin, int x, int y, int fontHeight)
        {
        }
    }
}
