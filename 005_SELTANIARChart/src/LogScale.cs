using System;

namespace SELTANIA.RChart
{
    /// <summary>
    /// Logarithmic scale in base scaleBase, default 2. Values below 1 are held at log 0.
    /// </summary>
    public class LogScale : Scale
    {
        public double scaleBase = 2;

        public LogScale()
        {
        }

        // Initializes the Scale with the given max and min values
        public LogScale(int ma, int mi)
        {
            this.max = ma;
            this.min = mi;
        }

        /// <summary>
        /// uses logarithmic values for the data max and mins..!
        /// </summary>
        /// <param name="v"> value to find screen coordinates </param>
        /// <returns> screen coordinates from value (v) </returns>       
        public override int getScreenCoord(double v)
        {
            int toreturn;
            // For example, with base 2, min 1, max 1024 and 100 pixels, v 32 gives log 5 of 10, so
            // 50 pixels from screenMin.
            double maxlog = Math.Log(this.max) / Math.Log(scaleBase);

            double minlog = 0;
            // A minimum below 1 is treated as 1, meaning a log of 0.
            if (this.min >= 1) minlog = Math.Log(this.min) / Math.Log(scaleBase);

            double vlog;
            if (v >= 1)
                vlog = Math.Log(v) / Math.Log(scaleBase);
            else
                vlog = 0;

            vlog -= minlog;
            // strange business results that arise from clipping..
            if (vlog <= 0) vlog = 0;

            toreturn = this.Dif - this.screenMin;
            toreturn = (int) ((vlog)*toreturn/ (maxlog-minlog));


            if (!this.reverseOrientation)
                toreturn += screenMin;
            else    // if reversed start on the opposite side
                toreturn = this.screenMax - this.screenMin - toreturn+this.screenMin;

            return toreturn;
        }

        //returns a Y-axis value from a screen coordinate
        public override double getValue(int c)
        {

            if (!reverseOrientation) 
                c -= screenMin;
            else	// if reversed start on the opposite side
                c = this.screenMax - c;

            double toreturn, minlog;
            double maxlog = Math.Log(this.max) / Math.Log(scaleBase);

            minlog = 0;
            if (this.min >= 1) minlog = Math.Log(this.min) / Math.Log(scaleBase);


            toreturn = this.Dif - this.screenMin;
            double tmp = (c) * (maxlog - minlog) / (toreturn);

            tmp += minlog;
            tmp = Math.Pow(scaleBase, tmp);

            return tmp;
        }
    }
}
