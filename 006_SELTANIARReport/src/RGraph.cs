using System;
using System.Data.Common;

using SELTANIA.RChart;

using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace SELTANIA.RReport
{
    /// <summary>
    /// Defines a graphics object in a report. It is needed to specify the data file
    /// that will be use to feed the graph.
    /// </summary>
    /// <version>6.0</version>
    public class RGraph : RObject
    {
        public Chart chart = null;
        //We don't need to load the chart definition, class attributes
        //will be statical if designTime is true
        public bool designTime = false;
        public String defaultParams = "PARAMNAME=VALUE";
        public String dataFile = "";
        public ChartLoader loader = new ChartLoader();
        private System.Drawing.Image chartImage = null;

        internal override System.Drawing.Image getImage()
        {
            return chartImage;
        }

        /// <summary>
        /// Renders the "chart" object in the Graphics printingDevice.
        /// </summary>
        public override void print(System.Drawing.Graphics g, double px, double py, Object Value)
        {
            //The chart will not be redrawn if there's a previous print
            //of the same size and the graph is constant or we are at designTime.

            if (chartImage != null)
                if (chartImage.Width != widthpixel || chartImage.Height != heightpixel)
                {
                    chartImage.Dispose();
                    chartImage = null;
                }
            bool refresh = false;
            // A new chart and bitmap are built on the first print, after a size change, and every
            // time unless the object is constant or in design time.
            if (chart == null || chartImage == null || (!constant && !designTime))
            {
                // The previous bitmap is only read right after the print that drew it (the HTML copy).
                if (chartImage != null) chartImage.Dispose();
                chartImage = new System.Drawing.Bitmap(widthpixel, heightpixel);
                refresh = true;
                String url = "file://" + dataFile;
                if (dataFile.Length > 0) loader.loadFromFile(url, true);
                if (Value is String[,])
                {
                    String[,] Data = (String[,])Value;
                    for (int i = 0; i < Data.GetLength(0); i++)
                        if (Data.GetLength(1) == 2)
                        {
                            loader.setSQLParameter(Data[i, 0], Data[i, 1]);
                            // Every pair becomes an SQL parameter; only names written fully in
                            // upper case also become chart parameters.
                            if (Data[i, 0].CompareTo(Data[i, 0].ToUpper()) == 0)
                                loader.setParameter(Data[i, 0], Data[i, 1]);
                        }
                }
                chart = loader.build(false, false);
                refresh = true;
            }
            if (refresh)
            {
                chart.setSize(widthpixel, heightpixel);
                System.Drawing.Graphics g2 = System.Drawing.Graphics.FromImage(chartImage);
                chart.paint(g2);
                g2.Dispose();
            }
            // The cached bitmap is always drawn at the position, rebuilt or not.
            g.DrawImage(chartImage, (int)px, (int)py);
        }
        public override void importLine(String key, String val)
        {
            base.importLine(key, val);
            if (key.CompareTo("DATAFILE") == 0) dataFile = val;
            if (key.CompareTo("PARAMS") == 0) setdefaultValue(val);
            if (key.CompareTo("PARAMD") == 0) defaultParams = val;
        }
    }
}
