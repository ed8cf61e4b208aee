using System;
using System.Drawing;


namespace SELTANIA.RChart
{
    /// <summary>
    /// This class represents a string object in the RChart class.
    /// </summary>
    public class Title : ChartComponent
    {
        public string text;
        public Font font = new Font(new FontFamily("Arial"), 14);
        public Color color = Color.Black;

        /// <summary>
        /// Creates a new string with the given text.
        /// </summary>
        /// <param name="t"> string that the object will represent </param>
        public Title(String t)
        {
            this.text = t;
        }

        /// <summary>
        /// Draws the text in a chart
        /// </summary>
        /// <param name="g"> Graphic object where to draw the string </param>
        public void draw(Graphics g)
        {
            string[] title = {text, null, null};
            if (title[0].IndexOf("\\n") > -1) {
                title[1] = title[0].Substring(title[0].IndexOf("\\n") + 2);
                title[0] = title[0].Substring(0, title[0].IndexOf("\\n"));
                if (title[1].IndexOf("\\n") > -1) {
                    title[2] = title[1].Substring(title[1].IndexOf("\\n") + 2);
                    title[1] = title[1].Substring(0, title[1].IndexOf("\\n"));
                }
            }
            for (int i = 0; i < 3; i++) {
                if (title[i] != null) {
                    // Text wider or taller than the area is pinned to the left or top edge and is
                    // not centred.
                    int tx = (int) ((this.width - g.MeasureString(title[i], font).Width)/2);
                    if (tx < 0) tx = 0;
                    int ty = (int) ((this.height - g.MeasureString(title[i], font).Height)/2);
                    if (ty < 0) ty = 0;
                    using (SolidBrush b = new SolidBrush(color))
                    g.DrawString(title[i], 
                        font, 
                        b,
                        this.x + tx, 
                        this.y + ty + g.MeasureString(title[i], font).Height * i);
                }
            }
        }
    }

}
