using System;
using System.Drawing;

namespace SELTANIA.RChart
{
    /// <summary>
    /// This class represents the data series for a Pie chart
    /// </summary>
    public class PieDataSerie : DataSerie
    {
        /// <summary>
        /// This is the running total of the slices, used for the slice shares; adding a slice
        /// updates it.
        /// </summary>
        internal double SumY = 0;
        public Color valueColor = Color.Black;
        public Font valueFont = new Font(new FontFamily("Arial"), 10);
        public double textDistanceToCenter = 1;

        public bool drawPercentages = true;
        public Vector Styles = new Vector();
        public Vector itemsTogether = new Vector();
        public Vector itemsLabel = new Vector();

        /// <summary>
        /// Initializer for a pie chart series.
        /// </summary>
        /// <param name="y"> RValue array of the data that defines the series </param>
        /// <param name="s"> FillStyle array with the drawing style for each of the pie slices</param>
        public PieDataSerie(RValue [] y, FillStyle [] s, bool [] keepTogether, String [] labels)
        {
            string label = "";
            bool together = true;
            this.valueFormat = "{0:F2}";
            for (int i = 0; i < y.GetLength(0); i++) {
                label = "";
                together = true;
                if (labels != null && labels.GetLength(0)>i)
                    label = labels[i];
                if (keepTogether != null && keepTogether.GetLength(0) > i)
                    together = keepTogether[i];
                addPieData(y[i],s[i],together,label);
            }
        }

        public PieDataSerie(RValue [] y, FillStyle [] s)
        {
            this.valueFormat = "{0:F2}";
            for (int i = 0; i < y.GetLength(0); i++)
                this.addPieData(y[i], s[i]);
        }

        /// <summary>
        /// Adds a pie slice to the series.
        /// </summary>
        /// <param name="y"> The size of the piece slice </param>
        /// <param name="s"> The drawing style of the pie slice </param>
        public void addPieData(RValue y, FillStyle s)
        {
            this.yData.addElement(y);
            this.SumY += y.getDouble();
            this.Styles.addElement(s);
            itemsTogether.addElement(true);
        }

        public void addPieData(RValue y, FillStyle s, bool keepTogether, string label)
        {
            this.yData.addElement(y);
            this.SumY += y.getDouble();
            this.Styles.addElement(s);
            itemsTogether.addElement(keepTogether);
            if (label != null)
                itemsLabel.addElement(label);
            else
                itemsLabel.addElement("");
        }
    }
}
