/*
 * Draws a pie chart, flat or 3D, with optional exploded slices, hot areas and labels. Slice angles
 * come from each value's share of the series sum, rounded so that cumulative angles are whole
 * degrees and the last slice closes the circle at 360. Three passes follow. The first two draw the
 * slices' 180–360 and 0–180 degree parts for every depth layer, from the deepest layer up. The
 * last pass draws borders, hot-area polygons and labels once. Labels are placed through
 * drawTextWriting, which moves a label below any label it would overlap during the same plot.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace SELTANIA.RChart
{
  public class PiePlotter:Plotter
  {
    /// <summary>
    /// labelLine, when set, connects each label to its slice edge. radiusModifier scales the
    /// diameter. drawRadius draws slice edge radii on flat pies only.
    /// </summary>
    public LineStyle labelLine=null;
    public double radiusModifier=1;
    public LineStyle border=new LineStyle(1,Color.Black,LineStyle.LINE_NORMAL);
    public bool drawRadius=false;

    public bool effect3D=false;

    /// <summary>
    /// When non-empty, replaces the label text. The first occurrence of each of #PERCENTAGE#,
    /// #VALUE# and #LABEL# is filled in.
    /// </summary>
    public string labelFormat="";

    /// <summary>
    /// Pixels an exploded slice is moved out along its middle angle.
    /// </summary>
    public int space=20;

    public PiePlotter()
    {
	combinable=false;
	needsAxis=0;
    }

    /// <summary>
    /// Replaces only the first occurrence of a. The string is returned unchanged when a is absent.
    /// </summary>
    private string strReplace(string s,string a,string b)
    {
	int ind=s.IndexOf(a);
	if(ind>=0)
	    s=s.Substring(0,ind)+b+s.Substring(ind+a.Length);
	return s;
    }

    /// <summary>
    /// Rectangles already taken by labels in the current plot. They are cleared at the start of
    /// plotSerie.
    /// </summary>
    private Vector writedAreas=new Vector();


    private bool rectIsUsed(Rectangle r1,Rectangle r2)
    {
	return r1.IntersectsWith(r2);
    }

    /// <summary>
    /// Width of the widest line of a label split by splitText.
    /// </summary>
    int findMaxLenTextWriting(Graphics g,string t,Font font)
    {
	string[] valArray=splitText(t);
	    
	int maxLen=0;
	for(int i=0;i<valArray.GetLength(0);i++)
	{
	    int len=(int)g.MeasureString(valArray[i],font).Width;
	    if(len>maxLen) maxLen=len;
	}
	return maxLen;
    }

    void drawTextWriting(Graphics g,string t,int x,int y,Font font,Color color)
    {
	string[] valArray=splitText(t);

	int maxLen=findMaxLenTextWriting(g,t,font);
	
	// Box height is the height of the whole string times the number of lines.
	int height=(int)g.MeasureString(t,font).Height*valArray.GetLength(0);
	int fontHeight=(int)g.MeasureString(t,font).Height;
	int len=maxLen;
	Rectangle rect=new Rectangle(x,y,len,height);
	

	for(int i=0;i<writedAreas.size();i++)
	{
	    Rectangle rect2=(Rectangle)writedAreas.elementAt(i);
	    if(rectIsUsed(rect2,rect))
	    {
		// On overlap, the box moves just below the rectangle it hits and the scan of taken areas
		// starts again.
		rect=new Rectangle(rect.X,rect2.Y+rect2.Height,len,height);
		i=0;
	    }
	}


	writedAreas.addElement(rect);

	int wx=rect.X;
	int len2=(int)g.MeasureString(valArray[0],font).Width;
	// Each line is centred within the width of the widest line.
	wx=wx+maxLen/2-len2/2;
	
	g.DrawString(valArray[0],font,new SolidBrush(color),wx,rect.Y);
	for(int i=1;i<valArray.GetLength(0);i++)
	{
	wx=rect.X;
	len2=(int)g.MeasureString(valArray[i],font).Width;
	wx=wx+maxLen/2-len2/2;
	    g.DrawString(valArray[i],font,new SolidBrush(color),wx,rect.Y+fontHeight*i);
	}
    }
    
    /// <summary>
    /// Splits on the literal two characters backslash and n, not on a newline character, and
    /// returns the pieces in order.
    /// </summary>
    string[] splitText(string s)
    {
	string[] valArray=new string[100];
	int valIind=0;

	while(s.IndexOf("\\n")>-1)
	{
	    valArray[valIind]=s.Substring(0,s.IndexOf("\\n"));
	    s=s.Substring(s.IndexOf("\\n")+2);
	    valIind++;
	    if(valIind>=valArray.GetLength(0))
	    {
		break;
	    }
	}
	valArray[valIind]=s;
	
	string[] newValArray=new string[valIind+1];
	for(int i=0;i<=valIind;i++)
	    newValArray[i]=valArray[i];
	
	return newValArray;
    }

    protected override void plotSerie(Graphics g,DataSerie s,int serieSec)
    {
	PieDataSerie pds;
	int itemNumber;
	double totalValue=0;

	double tempAngle=0;

	// Vertical origin of the pie. In 3D mode it moves down by half the squashed height.
	int plot3DCY=y;

	// One depth layer, so a flat pie is drawn once per pass.
	int step3d=1;

	// An exploded slice clears this plot's border only, not the field
	LineStyle border=this.border;

	writedAreas.removeAllElements();

	if(s.hotAreas!=null) s.hotAreas.removeAllElements();

	if(s is PieDataSerie)
	    pds=(PieDataSerie)s;
	else
	    return;

	itemNumber=pds.getSize();

	double[] maxCoordXPositive=new double[itemNumber];
	double[] maxCoordYPositive=new double[itemNumber];
	int[] ypos=new int[itemNumber];
	int[] xpos=new int[itemNumber];
	double[] dblYAncho=new double[itemNumber];
	double[] dblXAncho=new double[itemNumber];
	double[] dblYv=new double[itemNumber];
	double[] dblXv=new double[itemNumber];

	//preprocesing

	double value;
	double percentage;

	tempAngle=0;
	totalValue=0;


	for(int itemLin=0;itemLin<itemNumber;itemLin++)
	{
	    value=pds.getElementY(itemLin).getDouble();
	    percentage=value*100/pds.SumY;
	    double dang=percentage*3.6;
	    // Rounds the slice's end angle to a whole degree. Example: three equal values give
	    // 119.99..., so the slice widths become 120, 120 and 360-240 = 120.
	    dang=Math.Round(tempAngle+dang)-tempAngle;
	    if(itemLin==itemNumber-1) 
	    {
		dang=360-tempAngle;
	    }
		dblYv[itemLin]=percentage;
		dblYAncho[itemLin]=dang;
		dblXv[itemLin]=totalValue;



		dblXAncho[itemLin]=tempAngle;
	       
		// Records the sine at the slice's start and end angles. maxCoordYPositive keeps the larger
		// sine and maxCoordXPositive the smaller one. The two checks below then force -1 or 1 when
		// dang and the start angle meet the listed conditions.
		double itemAngle=0.01745277777777778d*tempAngle;
		double plotSin=Math.Sin(itemAngle);
		double cx=plotSin*1;
		maxCoordXPositive[itemLin]=cx;
		double cy=plotSin*1;
		maxCoordYPositive[itemLin]=cy;
		itemAngle=0.01745277777777778d*(tempAngle+dang);
		plotSin=Math.Sin(itemAngle);
		double cy2=plotSin*1;
		if(cy2>maxCoordYPositive[itemLin])
		    maxCoordYPositive[itemLin]=cy2;
		if(cy2<maxCoordXPositive[itemLin])
		    maxCoordXPositive[itemLin]=cy2;
	       
		if(tempAngle<=270 && dang>=270)
		    maxCoordXPositive[itemLin]=-1;
		if(tempAngle<=90 && dang>=90)
		    maxCoordYPositive[itemLin]=1;
		tempAngle+=dang;
		totalValue+=percentage;
	    
	    s.hotAreas.addElement(new Polygon());
	}

	int xst;

	// Repeated selection of the maximum: ypos lists slices by decreasing largest sine, and xpos by
	// decreasing smallest sine. A chosen slice is marked -2, below any sine, and ties go to the
	// lower index.
	for(int itemLin=0;itemLin<itemNumber;itemLin++)
	{
	    double y0=-2;
	    int yi=0;
	    double x0=-2;
	    int xi=0;
	    for(xst=0;xst<itemNumber;xst++) 
	    {
		if(maxCoordYPositive[xst]>y0)
		{
		    y0=maxCoordYPositive[xst];
		    yi=xst;
		}
		if(maxCoordXPositive[xst]>x0)
		{
		    x0=maxCoordXPositive[xst];
		    xi=xst;
		}
	    }
	    ypos[itemLin]=yi;
	    xpos[itemLin]=xi;
	    maxCoordXPositive[xi]=-2;
	    maxCoordYPositive[yi]=-2;
	}

	//preprocesing end

	int cwidth=0;
	int cheight=0;

	// Diameter is the smaller of width and height, scaled. Example: 300×200 gives 200 with plotCX
	// 50. In 3D the pie is squashed to 100 px high with 30 depth layers.
	cwidth=width;
	if(height<cwidth)
	    cwidth=height;
	cwidth=(int)(cwidth*radiusModifier);



	int plotCX=(width-cwidth)/2;
	int plotCY=(height-cwidth)/2;

	cheight=cwidth;
	if(effect3D)
	{
	    cheight=(int)(cwidth*0.5);
	    step3d=(int)(cwidth*0.15);
	    plot3DCY+=cheight/2;
	}

	    int ox=plotCX+x+cwidth/2;
	    int oy=plotCY+plot3DCY+cwidth/2;

	int ilin;
	
	    for(int h=0;h<3;h++)
	    {
	    for(int z=step3d-1;z>=0;z--)
	    {
		// The border, hot-area and label pass runs only once, at the top layer.
		if(h==2 && z!=step3d-1) break;
		for(int itemLin=0;itemLin<itemNumber;itemLin++)
		{
		    if(h==0) ilin=ypos[itemLin];
		    else ilin=xpos[itemLin];
		    bool separate=true;
		    if(pds.itemsTogether.size()>=ilin)
			separate=(bool)pds.itemsTogether.elementAt(ilin);
		    // Once an exploded slice is found, the border is set to null and stays null for the
		    // rest of the plot.
		    if(!separate) border=null;
		    int xoff=0; int yoff=0;
		    value=pds.getElementY(ilin).getDouble();
		    FillStyle auxs=(FillStyle)pds.Styles.elementAt(ilin);
		    if(auxs==null) auxs=new FillStyle(Color.White);


		    LineStyle oborder=new LineStyle(1,ColorHelper.darker(auxs.color),LineStyle.LINE_NORMAL);

		    // Layers deeper than 2 use a fill darkened twice, so the side of a 3D pie looks
		    // shaded.
		    if(z>2)
		    {
			auxs=new FillStyle(ColorHelper.darker(ColorHelper.darker(auxs.color)));
		    }

		    if(!separate)
		    {

			// Exploded slices move along their middle angle. Example: space 20 at 90 degrees gives
			// yoff 20 and xoff about 0. In 3D the vertical shift is halved.
			double ca=dblXAncho[ilin]+dblYAncho[ilin]/2;
			double ra=0.01745277777777778d*ca;
			double sa=Math.Sin(ra);
			double co=Math.Cos(ra);

			yoff=(int)(sa*space);
			xoff=(int)(co*space);

			if(effect3D)
			    yoff=yoff/2;
		    }

		    if(h==0 || h==1)
		    {
			bool sState=false;
			double vx0=dblXAncho[ilin];
			double vx1=dblYAncho[ilin];
			// Pass 0 draws only the part of a slice from 180 degrees onward, clipping the start of
			// a slice that crosses 180. Pass 1 draws only the part up to 180, clipping the end.
			if(h==1 && dblXAncho[ilin]+dblYAncho[ilin]<=180)
			    sState=true;

			if(h==0 && dblXAncho[ilin]>=180 && dblXAncho[ilin]+dblYAncho[ilin]>=180)
			    sState=true;
			
			if(h==0 && dblXAncho[ilin]<=180 && dblXAncho[ilin]+dblYAncho[ilin]>=180)
			{
			    sState=true;
			    vx1=vx1+vx0-180;
			    vx0=180;
			}

			if(h==1 && dblXAncho[ilin]<180 && dblXAncho[ilin]+dblYAncho[ilin]>180)
			{
			    sState=true;
			    vx1=180-vx0;
			}


			if(sState)
			{
			auxs.drawArc(g,plotCX+x+xoff,plotCY+yoff+plot3DCY+z,cwidth,cheight,(int)vx0,(int)vx1);
			
			if(z>0) oborder.drawArc(g,plotCX+x+xoff,plotCY+yoff+plot3DCY+z,cwidth,cheight,(int)vx0,(int)vx1);
			}
		    }

		    

		    if(border!=null && h==2) 
		    {
			border.drawArc(g,plotCX+x,plotCY+plot3DCY,cwidth,cheight,(int)dblXAncho[ilin],(int)dblYAncho[ilin]);
			
			if(effect3D)
			{
			    border.drawArc(g,plotCX+x,plotCY+plot3DCY+(step3d-1),cwidth,cheight,0,180);
			    border.draw(g,plotCX+x,plotCY+plot3DCY+cheight/2,plotCX+x,plotCY+plot3DCY+cheight/2+step3d);
			    border.draw(g,plotCX+x+cwidth,plotCY+plot3DCY+cheight/2,plotCX+x+cwidth,plotCY+plot3DCY+cheight/2+step3d);
			}

			// Angle at the end of the slice, used for the optional radius line.
			double a6=dblXAncho[ilin]+dblYAncho[ilin];
			double grad6=0.01745277777777778d*a6;
			double seno6=Math.Sin(grad6);
			double coseno6=Math.Cos(grad6);
			int yy=(int)(seno6*(cwidth/2));
			int xx=(int)(coseno6*(cwidth/2));

			yy*=-1;
			
			if(drawRadius && !effect3D)
			    border.draw(g,ox,oy,ox+xx,oy+yy);
		    }

		    if(h==2)
		    {
			z=step3d-1;


			// The hot area approximates the slice with five points: the centre, then the ellipse
			// points at the end, two-thirds, one-third and start angles, all shifted by the
			// explode offset.
			Polygon hot=(Polygon)s.hotAreas.elementAt(ilin);
			hot.addPoint(ox+xoff,plotCY+plot3DCY+cheight/2+yoff);

			double a6=0.01745277777777778d*(dblXAncho[ilin]+dblYAncho[ilin]);
			double seno6=Math.Sin(a6);
			double coseno6=Math.Cos(a6);
			int yy=(int)(seno6*(cheight/2));
			int xx=(int)(coseno6*(cwidth/2));

			hot.addPoint(ox+xx+xoff,plotCY+plot3DCY+cheight/2+yy+yoff);

			a6=0.01745277777777778d*(dblXAncho[ilin]+dblYAncho[ilin]*2/3);
			seno6=Math.Sin(a6);
			coseno6=Math.Cos(a6);
			yy=(int)(seno6*(cheight/2));
			xx=(int)(coseno6*(cwidth/2));

			hot.addPoint(ox+xx+xoff,plotCY+plot3DCY+cheight/2+yy+yoff);

			a6=0.01745277777777778d*(dblXAncho[ilin]+dblYAncho[ilin]/3);
			seno6=Math.Sin(a6);
			coseno6=Math.Cos(a6);
			yy=(int)(seno6*(cheight/2));
			xx=(int)(coseno6*(cwidth/2));

			hot.addPoint(ox+xx+xoff,plotCY+plot3DCY+cheight/2+yy+yoff);

			a6=0.01745277777777778d*(dblXAncho[ilin]+0);
			seno6=Math.Sin(a6);
			coseno6=Math.Cos(a6);
			yy=(int)(seno6*(cheight/2));
			xx=(int)(coseno6*(cwidth/2));

			hot.addPoint(ox+xx+xoff,plotCY+plot3DCY+cheight/2+yy+yoff);

		    }

		    if(pds.valueFont!=null && h==2) 
		    {
			// Percentage text gets " %" appended, and an empty formatted number becomes "0". When
			// drawPercentages is false, the value text is shown instead.
			string lab="" + pds.doubleToString(dblYv[ilin])+ "";
			if(lab.CompareTo("")==0) lab="0";
			lab+=" %";
			string plab=lab;
			string valLab=pds.doubleToString(value);
			if(valLab.CompareTo("")==0) valLab="0";

			if(!pds.drawPercentages) lab=valLab;
			
			if(labelFormat.Length>0)
			{
			    lab=labelFormat;
			    lab=strReplace(lab,"#PERCENTAGE#",plab);
			    lab=strReplace(lab,"#VALUE#",valLab);
			    if(pds.itemsLabel.size()>ilin)
				lab=strReplace(lab,"#LABEL#",(string)pds.itemsLabel.elementAt(ilin));
			}

			double a=dblXAncho[ilin]+dblYAncho[ilin]/2;

			int xx=0;
			int yy=0;

			    double grad3=0.01745277777777778d*a;
			    double seno8=Math.Sin(grad3);
			    double coseno8=Math.Cos(grad3);
			    // The label is anchored along the middle angle at textDistanceToCenter times the
			    // radius. It shifts left by its width plus 5 px on the left half, and up by its
			    // height plus 5 px where the sine is negative.
			    yy=(int)(seno8*(cheight/2)*pds.textDistanceToCenter);
			    xx=(int)(coseno8*(cwidth/2)*pds.textDistanceToCenter);

			int ei=5;
			if(coseno8<0) ei=(this.findMaxLenTextWriting(g,lab,pds.valueFont)+5)*-1;
			int ej=5;
			if(seno8<0) ej=(int)((5+g.MeasureString("X",pds.valueFont).Height)*-1);

			int tx=0;
			int ty=0;

			if(effect3D)
			{
			    tx=ox+xoff+xx+ei;
			    ty=plotCY+plot3DCY+cheight/2+yoff+yy+ej;
			}
			else
			{
			    tx=ox+xx+ei;
			    ty=oy+yy+ej;
			}


			//////////////////
			//donut labels
			//////////////////



			int xoo=0; int yoo=0;
			// Point on the slice edge at the middle angle, where the label line ends.
			a=dblXAncho[ilin]+dblYAncho[ilin]/2;
			grad3=0.01745277777777778d*a;
			seno8=Math.Sin(grad3);
			coseno8=Math.Cos(grad3);
			yy=(int)(seno8*(cheight/2));
			xx=(int)(coseno8*(cwidth/2));

			xoo=ox+xx+xoff;
			yoo=plotCY+plot3DCY+cheight/2+yy+yoff;



			 if(labelLine!=null)
			 {
				int yx0=tx;
				int yy0=ty;
				int yx1=tx;
				int yy1=ty;
				int plen=(int)g.MeasureString(lab,pds.valueFont).Width;
				int ph=(int)g.MeasureString(lab,pds.valueFont).Height;

				// Chooses the side of the label the line starts from, based on the middle angle:
				// left side, top, right side or bottom. At shared boundary angles such as 45
				// degrees, the later check wins.
				if(a<=45 || a>=315)
				{
					yx0=tx-10;
					yy0=ty;
					yx1=tx-1;
					yy1=ty;
				}

				if(a>=45 && a<=135)
				{
					yx0=tx+plen/2;
					yy0=ty-10;
					yx1=tx+plen/2;
					yy1=ty-2;
				}

				if(a<=225 && a>=135)
				{
					yx0=tx+plen+10;
					yy0=ty;
					yx1=tx+plen;
					yy1=ty;
				}

				if(a>=225 && a<=315)
				{
					yx0=tx+plen/2;
					yy0=ty+ph+10;
					yx1=tx+plen/2;
					yy1=ty+ph+2;
				}

				labelLine.draw(g,yx0,yy0,xoo,yoo);
				labelLine.draw(g,yx0,yy0,yx1,yy1);

			 }

			drawTextWriting(g,lab,tx,ty,pds.valueFont,pds.valueColor);
	
		    }
		}
	    }//end z
	    }//end h
    }//end plotSerie function
  }
}
