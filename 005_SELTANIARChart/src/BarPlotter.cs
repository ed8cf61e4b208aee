/*
 * Draws a bar chart, one bar per element, for each series passed to plotSerie. Series at the same
 * X value normally sit side by side in a group one scale unit wide; cumulative and event modes put
 * every series in a single slot instead. Horizontal bars reuse the same code by exchanging the
 * roles of the X and Y scales, both while drawing and in addSerie. Each bar's four corners are
 * filled, outlined according to the series border type, stored as a hot-area polygon and
 * optionally labelled. Plotting series 0 allocates the stacked-label positions that later series
 * read, so series 0 must be plotted first.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace SELTANIA.RChart
{
  public class BarPlotter:Plotter
  {
    
    /// <summary>
    /// True draws vertical bars positioned on the X scale. False draws horizontal bars, with the
    /// scales exchanged here and in addSerie.
    /// </summary>
    public bool verticalBars=true;
    /// <summary>
    /// barWidth is overwritten in plotSerie whenever it is computed. configuredBarWidth stays -1
    /// until the first plot and then holds the width to restore before each plot.
    /// </summary>
    public int barWidth=0; private int configuredBarWidth=-1;
    public int interBarSpace=0;
    /// <summary>
    /// Below 1, this is the fraction of a group's width left empty. At 1 or above, it is a number
    /// of pixels. For example, a 50 px group with 0.1 leaves 45 px for the bars.
    /// </summary>
    public double InterGroupSpace=0.1;
    /// <summary>
    /// Stacks all series in one slot. Each bar then reaches its own value plus the values of all
    /// later series plus the base, so later series paint over the lower part of earlier bars.
    /// </summary>
    public bool cumulative=false;
    /// <summary>
    /// When false, labels show the element's own value instead of the stacked total.
    /// </summary>
    public bool summedLabels=true;
    public bool eventChart=false;

    /// <summary>
    /// Start value for bars whose series gives no barStart entry for that element.
    /// </summary>
    public double barsBase=0;

    /// <summary>
    /// In cumulative mode, true skips the summing, so each series draws only its own value from its
    /// base.
    /// </summary>
    public bool cumulativeBackwardsCompatible=false;

    /// <summary>
    /// Anchors each bar group at the X value itself instead of at X+1.
    /// </summary>
    public bool barAtAxis=false;

    /// <summary>
    /// One screen y per element, holding the last label drawn in stacked mode. It keeps a later
    /// series' label from being placed higher than an earlier one.
    /// </summary>
    private int[] stackedLabelY=null;

    public BarPlotter()
    {
    }

    /// <summary>
    /// Builds the screen bounding box of the four bar corners. Points are stored as (min x, max y),
    /// (max x, max y), (max x, min y) and (min x, min y), so index 0 is the lower-left corner on
    /// screen whatever the bar orientation.
    /// </summary>
    private void getOutLine(int[] x,int[] y,int[] sx,int[] sy)
    {
	int sminx=x[0];
	int smaxx=x[0];
	int sminy=y[0];
	int smaxy=y[0];

	for(int n=1;n<4;n++)
	{
	    if(x[n]<sminx) sminx=x[n];
	    if(y[n]<sminy) sminy=y[n];
	    if(x[n]>smaxx) smaxx=x[n];
	    if(y[n]>smaxy) smaxy=y[n];
	}
	sx[0]=sminx;
	sy[0]=smaxy;

	sx[1]=smaxx;
	sy[1]=smaxy;

	sx[2]=smaxx;
	sy[2]=sminy;
	
	sx[3]=sminx;
	sy[3]=sminy;



    }

    protected override void plotSerie(Graphics g,DataSerie s,int serieSec)
    {
	BarDataSerie bds;
	int elementsNumber;
	int screenY;

	LineStyle border2Line=new LineStyle(1,Color.White,LineStyle.LINE_NORMAL);
	LineStyle base3DLine=new LineStyle(1,Color.DarkGray,LineStyle.LINE_NORMAL);

	int serieNumber=Series.size();
	int serieNumberOriginal=serieSec;

	// Stacked and event bars share one slot, so the group holds a single bar. This also sets the
	// interBarSpace field to 0 for every later call.
	if((cumulative || eventChart) )
	{
	    serieNumber=1;
	    serieSec=0;
	    interBarSpace=0;
	}

	int widthForAllGroup;
	int widthForGroup;
	int firstBarCoord;

	bool drawNegative=false;

	FillStyle fill;

	Scale scaleX=null;
	Scale scaleY=null;

	if(verticalBars)
	{
	    scaleX=XScale;
	    scaleY=YScale;
	    if(s.secondYAxis && Y2Scale!=null)
		scaleY=Y2Scale;
	}
	else 
	{
	    scaleX=YScale;
	    if(s.secondYAxis && Y2Scale!=null)
		scaleX=Y2Scale;
	    scaleY=XScale;
	}

	s.hotAreas.removeAllElements();

	if(s is BarDataSerie) bds=(BarDataSerie)s; else return;

	if(serieNumberOriginal==0) stackedLabelY=new int[s.getSize()];

	// Pixel width of one scale unit. For example, min at 40 px and min+1 at 90 px gives 50.
	widthForGroup=System.Math.Abs(scaleX.getScreenCoord(scaleX.min+1)-scaleX.getScreenCoord(scaleX.min));
	if(widthForGroup<0) widthForGroup*=-1;
	// The first configured barWidth is remembered in configuredBarWidth; a zero width is
	// recomputed on every call from the current scale instead of keeping the last result.
	if(configuredBarWidth==-1) configuredBarWidth=barWidth;
	barWidth=configuredBarWidth;

	

	if(barWidth==0) 
	{
	    if(InterGroupSpace<1)
		widthForAllGroup=(int)(widthForGroup*(1.0-InterGroupSpace));
	    else
		widthForAllGroup=(int)(widthForGroup-InterGroupSpace);
	    // Example: a 50 px group, 0.1 spacing, 3 series and interBarSpace 2 give widthForAllGroup
	    // 45 and barWidth 45/3-2 = 13.
	    barWidth=(widthForAllGroup)/serieNumber-interBarSpace;
	}

	widthForAllGroup=(barWidth+interBarSpace)*serieNumber;

	firstBarCoord=(widthForGroup-widthForAllGroup)/2;
	if(firstBarCoord<0) firstBarCoord=0;

	int extraOffset=0;
	extraOffset=(barWidth+interBarSpace)*(serieSec);	
    
    
    // Shifts this series' bar within the group, measured from the group centre. For series 1 with
    // the numbers above: 15 + 2 - 25 = -8 px.
    extraOffset=extraOffset+firstBarCoord-widthForGroup/2;	

	// Horizontal corners are built by subtracting barWidth along the vertical screen axis, so the
	// offset runs the other way.
	if(!verticalBars) extraOffset*=-1;
    
	int ilin=0;
	int icol=0;
    
    	elementsNumber=bds.getSize();
	double dx;
	double dy;
	int y0;
	int x0;

	Scale secondScaleY=YScale;

	if(s.secondYAxis && Y2Scale!=null)
	    secondScaleY=Y2Scale;

	int barY;

	int[] sxa=new int[4];
	int[] sya=new int[4];

	int[] sxa3d=new int[4];
	int[] sya3d=new int[4];

	for(ilin=0;ilin<elementsNumber;ilin++) //we draw every element
	{
	    dx=bds.getElementX(ilin).getDouble();
	    dy=bds.getElementY(ilin).getDouble();
	    
	    double sbase=barsBase;
	    if(bds.barStart.size()>ilin)
	    {
		sbase=((RValue)bds.barStart.elementAt(ilin)).getDouble();
	    }
	    // Example: three series with values 5, 3 and 2 and base 0 reach 10, 5 and 2, so each later
	    // bar covers the bottom of the earlier one.
	    if(cumulative && !cumulativeBackwardsCompatible)
	    {
		for(icol=serieNumberOriginal+1;icol<Series.size();icol++)
		    if(((DataSerie)Series.elementAt(icol)).getSize()>ilin) dy+=((BarDataSerie)Series.elementAt(icol)).getElementY(ilin).getDouble();
		dy+=sbase;
	    }

	    // Position of the group along the category axis.
	    screenY=scaleX.getScreenCoord(dx+1.0);
	    if(barAtAxis) screenY=scaleX.getScreenCoord(dx);

	    // After the swap, dx holds the bar value and dy the category, so x0 becomes the bar end on
	    // the X scale.
	    if(!verticalBars) //EXPERIMENTAL
	    {
		double swap=dx;
		dx=dy;
		dy=swap;
	    }



	    x0=XScale.getScreenCoord(dx);
	    y0=secondScaleY.getScreenCoord(dy);
	
	
	       
	    fill=bds.style;
	    drawNegative=false;
	    if(verticalBars)
	    {
		// Corners 0 and 1 lie on the base line, and corners 2 and 3 at the bar end.
		barY=y0;

		sxa[0]=screenY+extraOffset;
		sya[0]=secondScaleY.getScreenCoord(sbase);
		sxa[1]=screenY+extraOffset+barWidth;
		sya[1]=secondScaleY.getScreenCoord(sbase);
		sxa[2]=screenY+extraOffset+barWidth;
		sya[2]=barY;
		sxa[3]=screenY+extraOffset;
		sya[3]=barY;

		// A negative value selects negativeStyle when one is set. It also flags the negative
		// borders and places the label below the bar end.
		if(dy<0)
		{
		    if(bds.negativeStyle!=null) fill=bds.negativeStyle;
		    drawNegative=true;
		}
	    }
	    else
	    {
		barY=x0;
		
		sya[0]=screenY+extraOffset;
		sxa[0]=XScale.getScreenCoord(sbase);
		sya[3]=screenY+extraOffset-barWidth;
		sxa[3]=XScale.getScreenCoord(sbase);
		sya[2]=screenY+extraOffset-barWidth;
		sxa[2]=barY;
		sya[1]=screenY+extraOffset;
		sxa[1]=barY;
		

		if(dx<0)
		{
		    if(bds.negativeStyle!=null) fill=bds.negativeStyle;
		    drawNegative=true;
		}
	    }

	    // A per-bar style overrides both the series style and the negative style.
	    if(bds.barStyles!=null && bds.barStyles.GetLength(0)>ilin)
		fill=bds.barStyles[ilin];

	    //we prepare our hot areas
	   
	    Polygon hot=new Polygon();
	    hot.addPoint(sxa[0],sya[0]);
	    hot.addPoint(sxa[1],sya[1]);
	    hot.addPoint(sxa[2],sya[2]);
	    hot.addPoint(sxa[3],sya[3]);
	    // Hot areas are added in element order, so their index matches the element index.
	    s.hotAreas.addElement(hot);

	    fill.drawPolygon(g,sxa,sya,4);
	    // Border precedence, from weakest to strongest: the defaults above, the series borders,
	    // then the negative borders for negative bars.
	    LineStyle borderLineCopy=base3DLine;
	    LineStyle border2LineCopy=border2Line;

	    if(bds.border!=null)
	    {
		borderLineCopy=bds.border;
	    }
	    if(bds.border2!=null)
	    {
		border2LineCopy=bds.border2;
	    }
	    if(drawNegative && bds.negativeborder2!=null)
	    {
		border2LineCopy=bds.negativeborder2;
	    }
	    if(drawNegative && bds.negativeborder!=null)
	    {
		borderLineCopy=bds.negativeborder;
	    }

	    if(borderLineCopy!=null && bds.borderType==BarDataSerie.BORDER_NORMAL) borderLineCopy.drawPolygon(g,sxa,sya,4);
	    
	    //this is for the border shadows
	    //we draw the third point with two lines, the second point has to be raised

	    getOutLine(sxa,sya,sxa3d,sya3d);
	
	    // Raised: border2 (white by default) draws the top and left edges, and border draws the
	    // bottom and right edges.
	    if(bds.borderType==BarDataSerie.BORDER_RAISED)
	    {
		if(border2LineCopy!=null)
		{
		    border2LineCopy.draw(g,sxa3d[2],sya3d[2],sxa3d[3],sya3d[3]);
		    border2LineCopy.draw(g,sxa3d[3],sya3d[3],sxa3d[0],sya3d[0]);
		}
		if(borderLineCopy!=null)
		{
		    borderLineCopy.draw(g,sxa3d[0],sya3d[0],sxa3d[1],sya3d[1]);
		    borderLineCopy.draw(g,sxa3d[1],sya3d[1],sxa3d[2],sya3d[2]);
		}
	    }

	    // Lowered: the two styles are exchanged, so border2 draws the bottom and right edges and
	    // border draws the top and left edges.
	    if(bds.borderType==BarDataSerie.BORDER_LOWERED)
	    {
		if(borderLineCopy!=null)
		{
		    border2LineCopy.draw(g,sxa3d[0],sya3d[0],sxa3d[1],sya3d[1]);
		    border2LineCopy.draw(g,sxa3d[1],sya3d[1],sxa3d[2],sya3d[2]);

		}
		
		if(border2LineCopy!=null)
		{
		    borderLineCopy.draw(g,sxa3d[2],sya3d[2],sxa3d[3],sya3d[3]);
		    borderLineCopy.draw(g,sxa3d[3],sya3d[3],sxa3d[0],sya3d[0]);
		}
	    }

	    
	    
	    if(bds.valueFont!=null)
	    {
		string lab;

		int labx=0;

		if(verticalBars) 
		{
		    // In cumulative mode dy holds the stacked total here. This line reverts it to the
		    // element's own value.
		    if(!summedLabels) dy=bds.getElementY(ilin).getDouble();
		    lab=bds.doubleToString(dy);
		    // A zero segment in a stack gets no label, unless an explicit data label replaces the
		    // empty text.
		    if(cumulative && bds.getElementY(ilin).getDouble()==0) lab="";
		    if(bds.dataLabels!=null && bds.dataLabels.GetLength(0)>ilin) lab=bds.dataLabels[ilin];

		    // Centres the label across the bar, or aligns it to the bar's left edge when the text
		    // is wider than the bar.
		    labx=(int)((barWidth-g.MeasureString(lab,bds.valueFont).Width)/2);
		    if(labx<0) labx=0;
		    if(!drawNegative)
		    {
			// The label sits 4 px above the bar top.
			int vert=(int)(barY-4-g.MeasureString(lab,bds.valueFont).Height);
			if(stackedLabelY.GetLength(0)>ilin && cumulative)
			{
			    if(serieNumberOriginal>0 && vert<stackedLabelY[ilin]) vert=stackedLabelY[ilin]; 
			    if(lab.Trim().Length>0) stackedLabelY[ilin]=vert;
			}
			g.DrawString(lab,bds.valueFont,new SolidBrush(bds.valueColor),screenY+extraOffset+labx,vert);
		    }
		    else
			g.DrawString(lab,bds.valueFont,new SolidBrush(bds.valueColor),screenY+extraOffset+labx,barY+4);
		}
		else
		{
		    // After the swap, dx holds the bar value for horizontal bars.
		    if(!summedLabels) dx=bds.getElementY(ilin).getDouble();
		    lab=bds.doubleToString(dx);
		    // Offset that centres the text height across the bar, which spans barWidth pixels
		    // upward from screenY+extraOffset.
		    labx=(int)((Math.Abs(barWidth)+g.MeasureString(lab,bds.valueFont).Height)/2);		
		    if(eventChart)
		    {
		       // Event bars are labelled with their length from the base. A whole length prints
		       // without decimals, for example base 3 and end 7.0 give "4".
		       lab=bds.doubleToString(dx-sbase);
		       if(dx-sbase==(int)(dx-sbase)) lab="" + ((int)(dx-sbase));
		    }
		    else
		    {
			if(dx==(int)dx) lab=""+(int)dx;
		    }
		    if(cumulative && bds.getElementY(ilin).getDouble()==0) lab="";
		    if(bds.dataLabels!=null && bds.dataLabels.GetLength(0)>ilin) lab=bds.dataLabels[ilin];
		    if(labx<0) labx=0;
		
		    // Event labels end 4 px before the bar end and sit above the bar.
		    if(eventChart)
		        g.DrawString(lab,bds.valueFont,new SolidBrush(bds.valueColor),barY-4-g.MeasureString(lab,bds.valueFont).Width,screenY-extraOffset-4-g.MeasureString(lab,bds.valueFont).Height);
		    else if(!drawNegative)
		      g.DrawString(lab,bds.valueFont,new SolidBrush(bds.valueColor),barY+4,screenY+extraOffset-labx);
		    else
		      g.DrawString(lab,bds.valueFont,new SolidBrush(bds.valueColor),barY-4-g.MeasureString(lab,bds.valueFont).Width,screenY+extraOffset-labx);
		}
	    }
	} //end of the main loop
	
    }//end of plotSerie function
	
    /// <summary>
    /// For horizontal bars, the min and max of XScale and of the value scale are exchanged around
    /// base.addSerie and then exchanged back, so the base call sees the ranges in swapped roles.
    /// </summary>
    public override  void  addSerie(DataSerie s) {
        Scale secondScaleY=YScale;
        
        if (s.secondYAxis && (Y2Scale != null))
            secondScaleY = Y2Scale;
        // The series is not added when Chart.d() is not 1 and the series has more than Chart.dnum
        // elements.
        if ((Chart.d() != 1) && (s.getSize() > Chart.dnum))
            return ;
        if (!verticalBars)
        {
            
            double maxTemp=XScale.max;
            XScale.max = secondScaleY.max;
            secondScaleY.max = maxTemp;
            double minTemp=XScale.min;
            XScale.min = secondScaleY.min;
            secondScaleY.min = minTemp;
        }
        
        base.addSerie(s);
        
        if (!verticalBars)
        {
            
            double max=XScale.max;
            XScale.max = secondScaleY.max;
            secondScaleY.max = max;
            double min=XScale.min;
            XScale.min = secondScaleY.min;
            secondScaleY.min = min;
        }
    }
  }
}
