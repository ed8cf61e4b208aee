namespace SELTANIA.RChart
{
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

/// <summary>
/// This class is used to draw vertical or horizontal bars (in a barchart) using a 3D effect
/// </summary>
public class BarPlotter3D : Plotter
{
    /// <summary> 
    /// If true, this BarChart will be drawn with vertical bars
    /// </summary>
    public bool verticalBars = true;

    /// <summary>
    /// The width that the bars will have. If 0, the bar width is computed with the 
    /// number of bars per group and the distance that separates the groups
    /// </summary>
    public int barWidth = 0;
    /// <summary>
    /// Holds the caller's barWidth from the first bar drawn; -1 means it has not been captured yet.
    /// It is needed because barWidth itself is overwritten with a computed width on every bar.
    /// </summary>
    private int _barWidth = -1;

    /// <summary>
    /// The distance between bars from the same group. Not used if BarWidth!=0
    /// </summary>
    public int interBarSpace = 0;

    /// <summary>
    /// The distance between bars of different groups.
    /// <p>If it is less than 1, it means the fraction of the total distance between bars
    /// in the eje horizontal</p>
    /// <p>If it is greater then 1, it means the total distance between bars in the eje horizontal</p>
    /// <p>Not used if BarWidth!=0</p>
    /// </summary>
    public double InterGroupSpace = 0.1;

    /// <summary>
    /// If true, the bars are summed up
    /// </summary>
    public bool cumulative = false;

    /// <summary>
    /// from where the bars are drawn when cumulative is true
    /// </summary>
    public double barsBase=0;
    
    /// <summary>
    /// if true, the depth of the bar (the height in the case of vertical bars or the widht in the case of horizontal bars)
    /// will be the same as the width of the bar.
    /// </summary>
    public bool fullDepth=false;

    /// <summary>
    /// if true, the values drawn in the serie associated to a group are the summed values of
    /// the bars that conform the group at that moment
    /// </summary>
    public bool summedLabels= true;

    /// <summary>
    /// Turns the four corner points into their bounding rectangle, written in screen order: [0] min
    /// x/max y, [1] max x/max y, [2] max x/min y, [3] min x/min y.
    /// </summary>
    private void getOutLine(int[] xo, int[] yo, int[] xd, int[] yd)
    {
      int minX=xo[0],maxX=xo[0],maxY=yo[0],minY=yo[0];
      // Only four points are read, so both input arrays must have at least four entries.
      for (int i=1;i<4;i++)
      {
        if (xo[i]<minX) minX=xo[i];
        if (yo[i]<minY) minY=yo[i];
        if (xo[i]>maxX) maxX=xo[i];
        if (yo[i]>maxY) maxY=yo[i];
      }
      xd[0]=minX; yd[0]=maxY;
      xd[1]=maxX; yd[1]=maxY;
      xd[2]=maxX; yd[2]=minY;
      xd[3]=minX; yd[3]=minY;
    }
    
    /// <summary>
    /// Draws every series in one call. Each group is handled bar by bar, one bar per series, and
    /// the hot areas used for click matching are rebuilt along the way.
    /// </summary>
    protected override void plotSerie(Graphics g, DataSerie s, int serieSec)
    {
      BarDataSerie ds;
      int nelems;
      LineStyle border;
      LineStyle border2;
      LineStyle borderLowered = new LineStyle(1,Color.DarkGray,LineStyle.LINE_NORMAL);
      int d=Series.size(); //we draw 'd' bars per group
      FillStyle bar_color=null;
      FillStyle bar_color_negative=null;
      FillStyle bar_color_raised=null;
      FillStyle bar_color_lowered=null;
      FillStyle bar_color_negative_lowered=null;

      double cumulativeBaseBar=barsBase;
      bool plotFirstSerie=false;

      // All series are drawn from the first series' call, so the calls for the other series do
      // nothing.
      if (serieSec!=0) return;

      if (s is BarDataSerie) ds= (BarDataSerie)s;
      else return;

      //computing the maximum values to be drawn: numgroups*groupSize
      nelems=ds.getSize();
      int start=0;int stop=nelems;int step=1;
      int current_serie=0;
      // There are two passes. Pass 0 draws bar faces, borders and hot areas, and pass 1 draws only
      // value labels, so labels always end up on top of every bar.
      for (int aux=0;aux<2;aux++)
      {
        for (int current_elem=start;current_elem!=stop;current_elem+=step) //current_elem indicates the group
        {
          double cumulativePositiveValue=0; //used to know starting point for the next cumulative positive values
          double cumulativeNegativeValue=0; //used to know starting point for the next cumulative negative values
          for (int i=0; i<Series.size(); i++)                       //current_serie indicates the position in the group
          {
            // Clears each series' hot areas once, on the first group of the first pass. This keeps
            // one polygon per drawn bar in group order.
            if (aux==0 && current_elem==start) ((BarDataSerie)Series.elementAt(i)).hotAreas.removeAllElements();
            current_serie=i;
            ds = (BarDataSerie)Series.elementAt(i);
            if (ds.getSize() > current_elem) 
            {
              // Once set, this flag is never reset during the call.
              if (current_serie==0) plotFirstSerie=true;
              if (cumulative) //for cumulative bar chart
              {
                // Stacked mode puts every series into a single bar slot (d=1, no gap), so bars of
                // one group share an x position. This also overwrites the public interBarSpace
                // field.
                d=1;current_serie=0; interBarSpace=0;cumulativeBaseBar=barsBase;
              }
            
              double value;value=0;
              int m;
              Scale VScale=null;           
              Scale HScale=null;
              if (verticalBars)
              {
                HScale=XScale;
                VScale=YScale;
                if (ds.secondYAxis && Y2Scale != null) VScale=Y2Scale;
              }
              else
              {
                HScale=YScale;
                if (ds.secondYAxis && Y2Scale != null) HScale=Y2Scale;
                VScale=XScale;
              }

              // m is the pixel width of one unit on the category scale, which is the room given to
              // one group. For example, if one unit spans 40 px, then m=40 whatever the axis
              // direction.
              m=HScale.getScreenCoord(HScale.min+1)-HScale.getScreenCoord(HScale.min);
              if (m<0) m=m*-1;
            
              // Restores the caller's width before recomputing, so a width computed for one bar
              // does not carry over as a fixed width.
              if (_barWidth==-1) _barWidth = barWidth;
              barWidth=_barWidth;
              if (barWidth==0)
              {
                int theSpace;
                // Values below 1 are a fraction of the group left as a gap; values of 1 or more
                // are pixels. With m=40 and 0.1, theSpace=36; with d=3 and interBarSpace=2,
                // barWidth=36/3-2=10.
                if (InterGroupSpace<1) theSpace=(int)(m*(1-InterGroupSpace));
                else theSpace=(int)(m-InterGroupSpace);
                barWidth = theSpace/d - interBarSpace;
            
              }
              //With the barWidth and the number of bars per group that must be placed
              //in the screen, we can compute the space that the whole group needs
              int space_required;
              int width_available;
              int startpos;
              // With barWidth=10, interBarSpace=2 and d=3, the group needs 36 px.
              // startpos=(40-36)/2=2 centres it, and it is clamped to 0 when the bars overflow the
              // group.
              space_required= (barWidth + interBarSpace) * d;

              //And knowing the extra space, calculate the x-offset
              width_available=m;
              startpos=(width_available-space_required)/2;

              //now set bar depth
              int lateral_depth=0;
              // With fullDepth the depth equals the plotter depth. Otherwise it defaults to half
              // the bar width, capped at depth when depth is positive. For example, a 10 px bar
              // gets a depth of 5.
              if (fullDepth) lateral_depth=depth;
              if (lateral_depth==0) lateral_depth=barWidth/2; 
              if (lateral_depth>depth && depth>0) lateral_depth=depth; 

              if (startpos<0) startpos=0; //when there are too many bars to draw

              // We can now draw the bar i: since the space used to draw the bar is
              // is barWidth plus interBarSpace, the x-offset depending of the bar depends on current_serie
              int x_offset=0;

              //The y and x offsets will depend on whether the bars are drawn vertically or horizontally
              //(assuming a normal position of the axis)
              //If the bar is drawn vertically, the barWidth can exceed s.getScreenCoord(1)-s.getScreenCoord(0)
              //and part of the bar will be hidden behind the previous and the next bar (if they exists)
              //this is just to achieve an indented-like effect

              x_offset = (barWidth + interBarSpace) * current_serie + startpos - m/2;
              // Horizontal bars are laid out along screen y, which grows downward, so the offset
              // is mirrored.
              if (!verticalBars) x_offset=x_offset * -1;

              int y_offset=0;
              int data_start=0;
          
              //we must also know the position of the bar in the screen
              double dataval;
              int y1;
              Scale YScaleToUse = YScale;
              if (ds.secondYAxis && Y2Scale != null) YScaleToUse=Y2Scale;
              int[] ptsX=new int[4];
              int[] ptsY=new int[4];
              int[] ptsPX=new int[4];
              int[] ptsPY=new int[4];
              int[] ptxX=new int[4];
              int[] ptxY=new int[4];

              //set up the colors to be used
              bar_color = ds.style;
              // A per-element style overrides the series style when enough entries exist.
              if (ds.barStyles != null && ds.barStyles.GetLength(0) > current_elem) bar_color = ds.barStyles[current_elem];
              // The side face is drawn two shades darker and the top face two shades brighter.
              // Without a negativeStyle, negative bars reuse these same shades.
              bar_color_raised= new FillStyle(ColorHelper.darker(ColorHelper.darker(bar_color.color)));
              if (ds.negativeStyle == null) bar_color_negative= bar_color_raised;
              else bar_color_negative = new FillStyle(ColorHelper.darker(ds.negativeStyle.color));
              bar_color_lowered = new FillStyle(ColorHelper.brighter(ColorHelper.brighter(bar_color.color)));
              if (ds.negativeStyle == null) bar_color_negative_lowered= bar_color_lowered;
              else bar_color_negative_lowered = new FillStyle(ColorHelper.brighter(ds.negativeStyle.color));

              //get data
              dataval = ds.getElementX(current_elem).getDouble();
              value = ds.getElementY(current_elem).getDouble();
              double realvalue;
              realvalue=value;
              // Positive and negative values stack separately from 0. For example, values 3, -2, 4
              // give bars 0..3, 0..-2 and 3..7. Because each bar's base is the running total,
              // barsBase is not used as the base here.
              if (cumulative)
              {
                if (realvalue>=0) //for positive values
                {
                  value+=cumulativePositiveValue;
                  cumulativeBaseBar=cumulativePositiveValue;
                  cumulativePositiveValue+=realvalue;
                }
                if (realvalue<0) //for negative values
                {
                  value+=cumulativeNegativeValue;
                  cumulativeBaseBar=cumulativeNegativeValue;
                  cumulativeNegativeValue+=realvalue;
                }
              }
              // For horizontal bars the value goes on the x scale and the category on the y scale.
              if (!verticalBars) //swapping dataval with value
              {
                double swapAux;
                swapAux=dataval;dataval=value;value=swapAux;
              }

              //to determine where to draw the bar in the HScale
              int width_offset;
              width_offset=XScale.getScreenCoord(dataval);

              //to determine where to draw the bar in the VScale
              y1=YScaleToUse.getScreenCoord(value);

              // The slot for element k starts at the scale position min+k+1.
              data_start=HScale.getScreenCoord(HScale.min+current_elem+1);

              //set up each polygon's points
              FillStyle barColorToUse=bar_color_raised;
              FillStyle barColorToUse2=bar_color_lowered;
              bool flipping=false;

              if (verticalBars)
              {
                y_offset = y1;

                ptsX[0]=data_start + x_offset;
                ptsY[0]=YScaleToUse.getScreenCoord(cumulativeBaseBar);
          
                ptsX[1]=data_start + x_offset + barWidth;
                ptsY[1]=YScaleToUse.getScreenCoord(cumulativeBaseBar);
          
                ptsX[2]=data_start + x_offset + barWidth;
                ptsY[2]=y_offset;
      
                ptsX[3]=data_start + x_offset;
                ptsY[3]=y_offset;
          
                // The side face shares the front face's right edge and is shifted right and up by
                // lateral_depth. The top face joins the front top edge to the shifted one.
                ptsPX[1]=ptsX[1];ptsPY[1]=ptsY[1];
                ptsPX[2]=ptsX[2];ptsPY[2]=ptsY[2];
                ptsPX[0]=ptsX[1]+lateral_depth;ptsPY[0]=ptsPY[1]-lateral_depth;
                ptsPX[3]=ptsPX[0];ptsPY[3]=ptsY[2]-lateral_depth;
                
                ptxX[2]=ptsX[2];ptxY[2]=ptsY[2];
                ptxX[3]=ptsX[3];ptxY[3]=ptsY[3];
                ptxX[1]=ptsPX[3];ptxY[1]=ptsPY[3];
                ptxX[0]=ptxX[3]+lateral_depth;ptxY[0]=ptsPY[3];
          
                // A negative bar grows downward, so the top face moves to the base edge, where it
                // stays visible.
                if (value<0)
                {
                  if (ds.negativeStyle!=null) 
                  {
                    bar_color=ds.negativeStyle;
                    barColorToUse=bar_color_negative;
                    barColorToUse2=bar_color_negative_lowered;
                  }
                  flipping=true;
                  ptxX[2]=ptsX[1];ptxY[2]=ptsY[1];
                  ptxX[3]=ptsX[0];ptxY[3]=ptsY[0];
                  ptxX[1]=ptsPX[0];ptxY[1]=ptsPY[0];
                  ptxX[0]=ptxX[3]+lateral_depth;ptxY[0]=ptsPY[0];
                }                
              }
              else //horizontal bars
              {
                y_offset=width_offset;
                ptsX[0]=XScale.getScreenCoord(cumulativeBaseBar);
                ptsY[0]=data_start + x_offset;
                ptsX[3]=XScale.getScreenCoord(cumulativeBaseBar);
                ptsY[3]=data_start + x_offset - barWidth;
                ptsX[2]=y_offset;
                ptsY[2]=data_start + x_offset - barWidth;
                ptsX[1]=y_offset;
                ptsY[1]=data_start + x_offset;
                
                ptsPX[1]=ptsX[1];ptsPY[1]=ptsY[1];
                ptsPX[2]=ptsX[2];ptsPY[2]=ptsY[2];
                ptsPX[0]=ptsX[1]+lateral_depth;ptsPY[0]=ptsPY[1]-lateral_depth;
                ptsPX[3]=ptsPX[0];ptsPY[3]=ptsY[2]-lateral_depth;
                
                ptxX[2]=ptsX[2];ptxY[2]=ptsY[2];
                ptxX[3]=ptsX[3];ptxY[3]=ptsY[3];
                ptxX[1]=ptsPX[3];ptxY[1]=ptsPY[3];
                ptxX[0]=ptxX[3]+lateral_depth;ptxY[0]=ptsPY[3];
                
                if (dataval<0) 
                {
                  if (ds.negativeStyle!=null) 
                  {
                    bar_color=ds.negativeStyle;
                    barColorToUse=bar_color_negative;
                    barColorToUse2=bar_color_negative_lowered;
                  }
                  // For a negative horizontal bar, the side face moves to the base edge.
                  ptsPX[1]=ptsX[0];ptsPY[1]=ptsY[0];
                  ptsPX[2]=ptsX[3];ptsPY[2]=ptsY[3];
                  ptsPX[0]=ptsX[0]+lateral_depth;ptsPY[0]=ptsPY[1]-lateral_depth;
                  ptsPX[3]=ptsPX[0];ptsPY[3]=ptsY[3]-lateral_depth;
                  flipping=true;

                }
              }

              //final drawing
              if (aux==0)
              {
                Polygon hotArea=new Polygon();
                hotArea.addPoint(ptsX[0],ptsY[0]);
                hotArea.addPoint(ptsX[1],ptsY[1]);
                hotArea.addPoint(ptsX[2],ptsY[2]);
                hotArea.addPoint(ptsX[3],ptsY[3]);
                ds.hotAreas.addElement(hotArea);
                bar_color.drawPolygon(g,ptsX,ptsY,4);
                // In stacked mode, a face is skipped only until series 0 has been reached.
                if (!cumulative || plotFirstSerie || !verticalBars) barColorToUse2.drawPolygon(g, ptxX, ptxY, 4);
                if (!cumulative || plotFirstSerie || verticalBars) barColorToUse.drawPolygon(g, ptsPX, ptsPY, 4);

                border= borderLowered;
                // The default highlight border is a brighter tint of the current front colour,
                // which for negative bars is the negative style.
                border2= new LineStyle(1,ColorHelper.brighter(bar_color.color),LineStyle.LINE_NORMAL);
                if (ds.border!=null) border=ds.border;
                if (ds.border2!=null) border2=ds.border2;
                if (flipping && ds.negativeborder2!=null) border2=ds.negativeborder2;
                if (flipping && ds.negativeborder!=null) border=ds.negativeborder;
                if (border != null && ds.borderType==BarDataSerie.BORDER_NORMAL) 
                {
                  border.drawPolygon(g,ptsX,ptsY,4);
                  border.drawPolygon(g,ptsPX,ptsPY,4);
                  border.drawPolygon(g,ptxX,ptxY,4);
                }
                int[] outxpts=new int[4];
                int[] outypts=new int[4];
                getOutLine(ptsX,ptsY,outxpts,outypts);
                // Lowered and raised borders both draw only the top and left edges of the bounding
                // rectangle. The -1 offsets stop the two lines overlapping at the corner.
                if (ds.borderType==BarDataSerie.BORDER_LOWERED || ds.borderType==BarDataSerie.BORDER_RAISED) 
                if (border2!=null) 
                {
                    border2.draw(g,outxpts[2]-1,outypts[2],outxpts[3],outypts[3]);
                    border2.draw(g,outxpts[3],outypts[3],outxpts[0],outypts[0]-1);
                }
              }

              //now draw values
              if (ds.valueFont != null && aux==1)
              {
                String s2;
                int labelpos=0;
                double theFinalValue=realvalue;
                if (summedLabels && cumulative)
                {
                  theFinalValue=0;
                  // A summed label adds the raw values of series 0..i for this group, negatives
                  // included. For example, values 3 and -2 give the label 1.
                  for (int j=i;j>=0;j--)
                    theFinalValue+=((BarDataSerie)Series.elementAt(j)).getElementY(current_elem).getDouble();
                }
                if (verticalBars)
                {
                  s2 = ds.doubleToString(theFinalValue);
                  if (ds.dataLabels != null && ds.dataLabels.GetLength(0)>current_elem) s2 = ds.dataLabels[current_elem];
                  // Shifts the label along the bar by half of barWidth minus half the text width,
                  // clamped to 0. Labels go above the top face, or below the end of a negative bar.
                  labelpos = (int)(barWidth/2 - g.MeasureString(s2, ds.valueFont).Width/2);
                  if (labelpos<0) labelpos=0;
                  if (!flipping) g.DrawString(s2,ds.valueFont,new SolidBrush(ds.valueColor),data_start+x_offset+labelpos+lateral_depth/2,y_offset-lateral_depth/2-4);
                  else g.DrawString(s2,ds.valueFont,new SolidBrush(ds.valueColor),data_start+x_offset+labelpos, y_offset+4);
                }
                else
                {
                  s2 = ds.doubleToString(theFinalValue);
                  // Centres the text height on the bar thickness. A negative bar puts its label
                  // left of the bar end, using the text width.
                  labelpos = (int)(Math.Abs(barWidth) + g.MeasureString(s2, ds.valueFont).Height)/2;
                  if (ds.dataLabels != null && ds.dataLabels.GetLength(0)>current_elem) s2 = ds.dataLabels[current_elem];
                  if (labelpos<0) labelpos=0;
                  if (!flipping) g.DrawString(s2,ds.valueFont,new SolidBrush(ds.valueColor),width_offset+4+lateral_depth,data_start+x_offset-labelpos);
                  else g.DrawString(s2,ds.valueFont,new SolidBrush(ds.valueColor),width_offset-4-g.MeasureString(s2, ds.valueFont).Width,data_start+x_offset-labelpos);
                }

              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Series longer than Chart.dnum are ignored, except when the points type is 1.
    /// </summary>
    public override void addSerie(DataSerie s)
    {
      Scale YScaleToUse=YScale;
      if (s.secondYAxis && Y2Scale != null) YScaleToUse = Y2Scale;
      if (Chart.getpointstype()!=1 && s.getSize()>Chart.dnum) return;

      // For horizontal bars the X and Y ranges are swapped around the base call, so it updates
      // ranges in vertical orientation; they are swapped back afterwards. Both swaps must stay
      // paired.
      if (!verticalBars)
      {
        double aux;
        aux = XScale.max;
        XScale.max =YScaleToUse.max;
        YScaleToUse.max  = aux;
        aux = XScale.min;
        XScale.min =YScaleToUse.min;
        YScaleToUse.min  = aux;
      }

      base.addSerie(s);

      if (!verticalBars)
      {
        double aux;
        aux = XScale.max;
        XScale.max =YScaleToUse.max;
        YScaleToUse.max  = aux;
        aux = XScale.min;
        XScale.min =YScaleToUse.min;
        YScaleToUse.min  = aux;
      }
    }
}
}
