namespace SELTANIA.RChart
{
    public class Scale
    {
        // maximum screen positions of the axis, this is modified be the subclasses 
        // passed by the plotter
        public int screenMax;
        public int screenMin;
        
        internal int Dif;
        
        //the preferred max and min values for when the scale needs
        // to be calculated automatically
        public double[] preferred_MaxMin_values = 
        {-1000000, -500000, -100000, -50000, -10000, -5000, -1000, -500, -250, -100, -50, -35, -5, -1, -0.5, -0.1,
         0, 0.1, 0.5, 1, 5, 10, 25, 50, 100, 250, 500, 1000, 5000, 10000, 50000, 100000, 500000, 1000000};


        //the actual arbitrary max and min values
        public double max = -99999;
        public double min = 99999;

        //whether the scale needs to start or end exactly on this value
        public bool exactMaxValue = false;
        public bool exactMinValue = false;
        
        // if we need to reverse the start and end of the scale to the column is read from the bottom up
        internal bool reverseOrientation = false; 

        public Scale()
        {
        }

        /// <summary>
        /// inits the max and min values
        /// </summary>
        /// <param name="ma"> maximum value </param>
        /// <param name="mi"> minumum value </param>
        public Scale(int ma, int mi)
        {
            max = ma;
            min = mi;
        }

        /// <summary>
        /// Calls the gets which is overriden by subclasses to get the correct
        /// screen values
        /// </summary>
        /// <param name="v"> value of the data to get the screen value</param>
        /// <returns>the value of v converted into screen coordinates</returns>
        public virtual int getScreenCoord(double v)
        {
            int toreturn;
            double deltaValue = this.max - this.min;

            // When both limits are negative, (min - max) * -1 still equals max - min.
            if(min < 0 && max<0)
                deltaValue = (min - max) * -1;

            toreturn = this.Dif - this.screenMin;
            toreturn = (int) ((v-min) * toreturn / deltaValue);

            // A reversed scale measures from screenMax back toward screenMin.
            if (!this.reverseOrientation)
                toreturn += this.screenMin;
            else	// if reversed start on the opposite side
                toreturn = this.screenMax - this.screenMin - toreturn + this.screenMin;
                
            return toreturn;
        }

        //returns a value from a screen coordinate
        public virtual double getValue(int c)
        {
            if (!this.reverseOrientation)
                c -= this.screenMin;
            else	// if reversed start on the opposite side
                c = this.screenMax - c;

            double toreturn;
            double deltaValue = this.max - this.min;

            if (min < 0 && max < 0)
                deltaValue = (min - max) * -1;

            toreturn = this.Dif - this.screenMin;
            toreturn = c * deltaValue / toreturn;
            toreturn += min;

            return toreturn;
        }

        
    } // end of class Scale 
} // end of package SELTANIA.RChart
