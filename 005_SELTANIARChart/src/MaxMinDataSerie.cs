/*
 * Extends a line series with per-point high, low and close values, kept in three lists parallel to
 * the series data, plus drawing options for high-low lines, open and close ticks, and bubbles. The
 * y data holds the open or main value. zData holds highs, minZData holds lows and closedData holds
 * closes, each appended in the same order as the points.
 */
using System.Drawing;

namespace SELTANIA.RChart
{
    /// <summary>
    /// This class represents the data series for a line or bubble chart.
    /// It has the information on lines separating maximum and minimum values and optionally the max and min legend
    /// </summary>
    public class MaxMinDataSerie : LineDataSerie
    {
        internal Vector zData = new Vector();
        internal Vector minZData = new Vector();
        internal Vector closedData = new Vector();
        public bool drawLineEnd = true;
        public LineStyle maxminStyle = new LineStyle(1, System.Drawing.Color.Black, LineStyle.LINE_NORMAL);
        public bool bubbleChart = false;
        public bool fillBubble = true;
        public Color positiveValueColor = Color.White;
        public Color negativeValueColor = Color.Red;
        public int openCloseWidth = 7;

        public MaxMinDataSerie(LineStyle s)
        {
            this.style = s;
        }

        public MaxMinDataSerie(RValue [] x, RValue [] y, LineStyle s)
        {
            for (int i = 0; i < x.GetLength(0); i++)
                this.addData(x[i], y[i]);
            this.style = s;
        }

        public MaxMinDataSerie(RValue [] y, LineStyle s)
        {
            for (int i = 0; i < y.GetLength(0); i++)
                this.addData(new RValue(LineDataSerie.startingXValue + i), y[i]);

            this.style = s;
        }

        /// <summary>
        /// Open values become y at consecutive x values starting from startingXValue; cl, hi and lo
        /// must be at least as long as op.
        /// </summary>
        public MaxMinDataSerie(RValue[] op, RValue[] cl, RValue[] hi, RValue[] lo, LineStyle s) {
            // the array y corresponds to the open price of the commodity
            for (int i = 0; i < op.GetLength(0); i++)
                this.addData(new RValue(LineDataSerie.startingXValue + i), op[i]);
            this.style = s;

            for (int i = 0; i < op.GetLength(0); i++) {
                this.zData.addElement(hi[i]);
                this.minZData.addElement(lo[i]);
                this.closedData.addElement(cl[i]);
            }
     
        }

        public void addOHLCData(RValue op, RValue cl, RValue max, RValue min) {
            this.zData.addElement(max);
            this.minZData.addElement(min);
            this.closedData.addElement(cl);
            // The x value is one more than the current size of xData, read before this point is
            // added.
            this.addData(new RValue(this.xData.size() + 1), op);
        }
        
        /// <summary>
        /// Adds only the high and the low; the y data is left unchanged, so the matching point is
        /// added separately.
        /// </summary>
        public void addMaxMinData(RValue max, RValue min)
        {
            this.zData.addElement(max);
            this.minZData.addElement(min);

        }

        public void setMaxMinValues(RValue [] Max, RValue [] Min)
        {
            // A null Min stores null lows; otherwise Min must be at least as long as Max.
            for (int i = 0; i< Max.GetLength(0); i++)
                if ( Min != null )
                    this.addMaxMinData(Max[i], Min[i]);
                else
                    this.addMaxMinData(Max[i], null );
        }
    } // end of class MaxMinDataSerie
} // end of namespace
