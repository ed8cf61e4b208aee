/*
 * Draws a radar chart: each value of a line series is one factor, placed on a ray from the center
 * at a distance scaled between that factor's min and max. Shared decorations are drawn once, tied
 * to a series index: the background and factor names with the first series, the border and the
 * tick grid with its labels with the last. Each call adds its own series polygon, points, hot
 * areas and value labels.
 */
using System;
using System.Drawing;

namespace SELTANIA.RChart
{
    /// <summary>
    /// This class plots a radar or spider chart.
    /// </summary>
    public class RadarPlotter : Plotter
    {
        /// <summary>
        /// Name, minimum and maximum per factor, indexed like the series points; a factor with no
        /// entry in factorMins or factorMaxs uses 0 and 100.
        /// </summary>
        public string[] factorNames;
        public double[] factorMins;
        public double[] factorMaxs;
        public LineStyle border = new LineStyle(1, System.Drawing.Color.Black, LineStyle.LINE_NORMAL);
        public bool drawCircle = false;
        public LineStyle gridStyle;
        public Font gridFont;
        public Font factorFont = new Font(new FontFamily("Arial"), 10);
        public Color factorColor = Color.Black;
        /// <summary>
        /// Optional name color per factor; factors beyond its length use factorColor.
        /// </summary>
        public Color[] factorColors;
        public Color gridFontColor = Color.Black;
        /// <summary>
        /// Number of grid rings; ring spacing is 100 / ticks in whole percent.
        /// </summary>
        public int ticks = 5;
        public FillStyle backStyle;
        /// <summary>
        /// Share of the smaller plot dimension used as the chart's diameter.
        /// </summary>
        public double radiusModifier = 0.9;

        /// <summary>
        /// Ascending thresholds: a point takes pointColors[k] when pointColorScale[k-1] is at most
        /// its value, otherwise pointColors[0].
        /// </summary>
        public double[] pointColorScale = null;
        public Color[] pointColors = null;

        /// <summary>
        /// Sets up default values for the plotter (not user callable)
        /// </summary>
        public RadarPlotter()
        {
            this.combinable = false;
            // No axes are requested, and the plotter cannot be combined with others.
            this.needsAxis = 0;   //00000000
        }

        /// <summary>
        /// Plots a line series in a radar chart.
        /// </summary>
        /// <param name="g"> Graphic where the line is drawn </param>
        /// <param name="s"> DataSerie to plot </param>
        protected override void plotSerie(Graphics g, DataSerie s, int serieSec)
        {
            LineDataSerie serie;

            if (s is LineDataSerie)
                serie = (LineDataSerie)s;
            else
                return;

            s.hotAreas.removeAllElements();


            // The number of factors is the number of points in the series.
            double nFactors = serie.getSize();


            double angle;
            int[] polyx = new int[(int)nFactors];
            int[] polyy = new int[(int)nFactors];
            double val;

            //set the radius
            int radius = 0;
            // Despite its name, radius holds the diameter, and rays are radius / 2 long. For
            // example, 400 by 300 with a modifier of 0.9 gives 270, a top-left offset of (65, 15)
            // and a ray of 135.
            if (this.width < this.height)
                radius = this.width;
            else
                radius = this.height;

            radius = (int) (radius * this.radiusModifier);

            int topLeftX = (this.width - radius) / 2;
            int topLeftY = (this.height - radius) / 2;

            int centerX = topLeftX + this.x + radius / 2;
            int centerY = topLeftY + this.y + radius / 2;

            int j, i, endy, endx, screencoord;
            double varRadians, dSin, dCos;

            // draw the back style
            if (serieSec == 0 || serieSec >= this.Series.size() - 1)
            {
                if ((serieSec == 0) && (backStyle != null) && (drawCircle == true))
                    backStyle.drawArc(g, topLeftX + this.x, topLeftY + this.y, radius, radius, 0, 360);

                if ( ( serieSec == 0 ) && (backStyle != null) && (drawCircle == false) ) {
                    for (i=0; i < nFactors; i++)
                    {
                        // Factor i sits at 90 + 360 / n * i degrees, wrapped above 360, so factor
                        // 0 points up. y is negated because screen y grows downward, which makes
                        // the factors run counterclockwise. With 5 factors, i = 4 gives 378,
                        // wrapped to 18.
                        angle = 360 / nFactors * i;
                        angle += 90;
                        if (angle > 360)
                            angle -= 360;
                        varRadians = 3.1415 / 180 * angle;
                        dSin = Math.Sin(varRadians);
                        dCos = Math.Cos(varRadians);
                        endy = (int) ( dSin * (radius / 2));
                        endx = (int) ( dCos * (radius / 2));
                        endy *= -1;
                        polyx[i] = centerX + endx;
                        polyy[i] = centerY + endy;
                    }
                    backStyle.drawPolygon(g, polyx, polyy, (int) nFactors);
                }

                //draw the border
                if ((serieSec == Series.size() - 1) && (border != null))
                {
                    if (drawCircle == true)
                        border.drawArc(g, topLeftX + this.x, topLeftY + this.y, radius, radius, 0, 360);

                    for (i = 0; i < nFactors; i++)
                    {
                        angle = 360 / nFactors * i;
                        angle += 90;
                        if (angle > 360)
                            angle -= 360;
                        varRadians = 3.1415 / 180 * angle;
                        dSin = Math.Sin(varRadians);
                        dCos = Math.Cos(varRadians);
                        endy = (int) (dSin * (radius / 2));
                        endx = (int) (dCos * (radius / 2));
                        endy *= -1;
                        border.draw(g, centerX, centerY, centerX + endx, centerY + endy);
                    }
                }

                // draw the factor names
                if ( ( serieSec == 0 ) && (factorFont != null) )
                {
                    for (i=0; i < nFactors; i++)
                    {
                        SolidBrush sb = new SolidBrush(this.factorColor);
                        if (this.factorColors != null && this.factorColors.GetLength(0)>i)
                            sb = new SolidBrush(this.factorColors[i]);
                        
                        angle = 360/nFactors * i;
                        angle += 90;
                        if (angle > 360)
                            angle-=360;

                        // Names are placed 10 percent outside the outer ring.
                        int off1 = (int) (radius*1.1/2f);
                        
                        int off2 = 0;
                        // Names on the left side, between 120 and 240 degrees, are shifted left by
                        // their own width so the text ends at its anchor.
                        if (angle > 120 && angle < 240 && this.factorNames.GetLength(0) > i)
                            off2 = (int) g.MeasureString(this.factorNames[i], this.factorFont).Width;

                        varRadians = 3.1415 / 180 * angle;
                        dSin = Math.Sin(varRadians);
                        dCos = Math.Cos(varRadians);
                        endy = (int) (dSin * (off1));
                        endx = (int) (dCos * (off1));
                        endy *= -1;

                        if (this.factorNames.GetLength(0) > i)
                        g.DrawString(factorNames[i], 
                                factorFont, 
                                sb,
                                centerX + endx - off2,
                                centerY + endy );
                    }
                }
                
            }



            for (i = 0; i < nFactors; i++) {
                angle = 360.0 / nFactors * i;
                angle += 90;
                if (angle > 360)
                    angle -= 360;
                screencoord = 0;

                double min = 0;
                double max = 100;
                if (this.factorMins.GetLength(0) >= i + 1)
                    min = this.factorMins[i];

                if (this.factorMaxs.GetLength(0) >= i + 1)
                    max = this.factorMaxs[i];

                // The value becomes a whole percent of its factor's range, then pixels of the
                // diameter, then half of that for the ray. For example, min 0, max 10 and value 5
                // give 50, then 135 with a radius of 270, then a ray of 67.
                screencoord = (int) (((serie.getElementY(i).getDouble() - min) * 100 / (max-min))); // screen coordinates  

                screencoord = screencoord * radius / 100;

                varRadians = 3.1415 / 180 * angle;
                dSin = Math.Sin(varRadians);
                dCos = Math.Cos(varRadians);

                // once the angle is calculated
                endy = (int) ( dSin * (screencoord / 2));
                endx = (int) ( dCos * (screencoord / 2) );
                endy *= -1;

                polyx[i] = centerX + endx;
                polyy[i] = centerY + endy;

            }


            // The series style draws first and the fill style second, on top of it.
            if (serie.style != null)
                serie.style.drawPolygon(g, polyx, polyy, (int) nFactors);

            if (serie.fillStyle != null)
                serie.fillStyle.drawPolygon(g, polyx, polyy, (int)nFactors);

            for (i = 0; i < nFactors; i++)
            {
                // A 6 by 6 hot area is added around each vertex, in factor order.
                Polygon ha = new Polygon();
                ha.addPoint(polyx[i]-3, polyy[i]-3);
                ha.addPoint(polyx[i]-3, polyy[i]+3);
                ha.addPoint(polyx[i]+3, polyy[i]+3);
                ha.addPoint(polyx[i]+3, polyy[i]-3);
                s.hotAreas.addElement(ha);



                if (serie.drawPoint) {
                    Color c = serie.pointColor;
                    double v = serie.getElementY(i).getDouble();

                    if (pointColors != null && pointColorScale != null) {
                        //use the pointColors
                        if (pointColors.GetLength(0) > 0)
                            c = pointColors[0];

                        // For example, a scale of {10, 20} with colors {green, yellow, red} leaves
                        // 5 green, makes 15 yellow and 25 red; the loop stops at the first
                        // threshold above the value.
                        for (int xx = 1; xx < pointColors.GetLength(0); xx++)
                            if ( pointColorScale.GetLength(0) >= xx ) {
                                if (pointColorScale[xx - 1] <= v) //if the color starts BEFORE or ON the point then it counts
                                    c = pointColors[xx];
                                else {
                                    break;
                                }
                            }
                    }

                    if (serie.icon == null)
                        g.FillRectangle(new SolidBrush(c), new RectangleF(polyx[i] - 3, polyy[i] - 3, 6, 6));
                    else
                        g.DrawImage (serie.icon, polyx[i] - 4, polyy[i] - 4);
                }

                if (serie.valueFont != null)
                {
                    val = serie.getElementY(i).getDouble();
                    string val_string = s.doubleToString(val);
                    g.DrawString(val_string,
                                serie.valueFont,
                                new SolidBrush(serie.valueColor),
                                polyx[i] + 7, polyy[i]);
                }
            }

            // draw the axis' ticks
            if (gridStyle != null)
            {
                // Every ring's value uses the first factor's range.
                double min = 0;
                double max = 100;
                if (this.factorMins.GetLength(0) >= 1)
                    min = this.factorMins[0];

                if (this.factorMaxs.GetLength(0) >= 1)
                    max = this.factorMaxs[0];

                // Integer division: 5 ticks give rings at 20, 40 and so on up to 100 percent,
                // while 3 ticks give 33 percent steps with a last ring at 99.
                int tickPercent = 100 / ticks;

                double tickAmount = (max - min) / ticks;


                int sofar = 0;
                double vsofar = min;
                for (j = 0; j < ticks; j++)
                {
                    sofar+= tickPercent;
                    vsofar += tickAmount;

                    for (i=0; i < nFactors; i++)
                    {
                        angle = 360 / nFactors * i;
                        angle += 90;
                        if (angle > 360)
                            angle -= 360;
                        screencoord = radius * sofar / 100;
                        varRadians = 3.1415 / 180 * angle;
                        dSin = Math.Sin(varRadians);
                        dCos = Math.Cos(varRadians);
                        endy = (int) (dSin * (screencoord / 2));
                        endx = (int) (dCos * (screencoord / 2));
                        endy *= -1;
                        polyx[i] = centerX + endx;
                        polyy[i] = centerY + endy;
                    }
                    // polyx and polyy are reused for each ring after the series polygon has been
                    // drawn from them.
                    if (serieSec >= Series.size()-1)
                        gridStyle.drawPolygon(g, polyx, polyy, (int)nFactors);

                    if (serieSec >= Series.size() - 1)
                    if (gridFont != null) {
                        double vv = vsofar;

                        string val_string = "";
                        val_string = "" + vv;

                        // Whole values print without a decimal part.
                        if (vv == (int) vv)
                            val_string = "" + (int) vv;

                        // The label ends 3 pixels left of the ring's vertex for factor 0, at the
                        // top of the chart.
                        g.DrawString("" + 
                            val_string, 
                            gridFont, 
                            new SolidBrush(gridFontColor), 
                            polyx[0] - 3-g.MeasureString("" + val_string, gridFont).Width, 
                            polyy[0]);
                    }
                } // for each level
            } // if grid
        }	// end of plotSerie

    }	// end of class RadarPlotter

} // end of namespace
