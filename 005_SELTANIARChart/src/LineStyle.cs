/*
 * Holds a line's width, colour and type and draws lines, polylines, polygons, rectangles and arcs
 * with GDI+. Lines, polylines, polygons and rectangles break into segments that go through draw
 * and then drawLineWithStyle. There, solid segments go straight to drawSimpleLine, while dashed
 * and dotted ones are first cut into short solid pieces. drawSimpleLine makes lines wider than one
 * pixel by adding offset copies. Arcs are drawn directly with a pen of the line colour.
 */
using System;
using System.Drawing;

using System.Windows.Forms;
namespace SELTANIA.RChart
{
  public class LineStyle
  {
    /// <summary>
    /// Line type codes that are compared against lineType.
    /// </summary>
    public static int LINE_NORMAL=1;
    public static int LINE_DASHED=2;
    public static int LINE_DOTS=3;

    public int lineType;
    public int lWidth;
    public Color color;

   

    public LineStyle(int w,Color c,int t)
    {
	lineType=t;
	lWidth=w;
	color=c;
    }
    

    

    public void setType(int t) { lineType=t; }
    public int getType() { return lineType; }

    public Color getColor() { return color; }
    public void setColor(Color c) { color=c; }

    public float getWidth() { return lWidth; }
    public void setWidth(int f) { lWidth=f; }


    internal void drawArc(Graphics g,int x,int y,int w,int h,int a1,int a2)
    {
	Pen p=new Pen(color);
	g.DrawArc(p,x,y,w,h,a1,a2);
    }


    /// <summary>
    /// Draws the first c points in order, then a closing segment from the last point back to the
    /// first.
    /// </summary>
    internal void drawPolygon(Graphics g,int[] x,int[] y,int c)
    {
	for(int i=1;i<c;i++) 
	    draw(g,x[i-1],y[i-1],x[i],y[i]);
	draw(g,x[0],y[0],x[c-1],y[c-1]);
    }

    /// <summary>
    /// Copies the polygon points and appends the first point again, then draws them through the
    /// array overload.
    /// </summary>
    internal void drawPolygon(Graphics g,Polygon p)
    {
	int[] x=new int[p.size()+1];
	int[] y=new int[p.size()+1];
	for(int i=0;i<p.size();i++)
	{
	    x[i]=p.getX(i);
	    y[i]=p.getY(i);
	}
	x[p.size()]=x[0];
	y[p.size()]=y[0];
	
	drawPolygon(g,x,y,p.size()+1);
    }


    /// <summary>
    /// Like drawPolygon, but without the closing segment.
    /// </summary>
    internal void drawPolyline(Graphics g,int[] x,int[] y,int c)
    {
	for(int i=1;i<c;i++) 
	    draw(g,x[i-1],y[i-1],x[i],y[i]);
    }

    internal void drawSimpleLine(Graphics g,int x1,int y1,int x2,int y2)
    {
	// Compositing is forced to SourceOver while drawing and restored on both return paths.
	System.Drawing.Drawing2D.CompositingMode cmOld=g.CompositingMode;
	g.CompositingMode=System.Drawing.Drawing2D.CompositingMode.SourceOver;

	int lw=1;
	Pen p=new Pen(color,lWidth);
	if(lineType==LINE_DASHED) p.DashStyle=System.Drawing.Drawing2D.DashStyle.Dash;
	if(lineType==LINE_DOTS) p.DashStyle=System.Drawing.Drawing2D.DashStyle.Dot;

	lw=lWidth;

	if(lw<1) lw=1;

	g.DrawLine(p,x1,y1,x2,y2);
	if(lw==1)
	{
	    g.CompositingMode=cmOld;
	    return;
	}
	if(lw>1)
	{
	    int dd=0;
	    int dDirection=0;
	    // sx holds the vertical extent and sy the horizontal one, so sang is the horizontal share
	    // of the line's length.
	    int sx=System.Math.Abs(y2-y1);
	    int sy=System.Math.Abs(x2-x1);
	    double dist=System.Math.Sqrt(sx*sx+sy*sy);
	    double sang=sy/dist;
		    
	    
	    dd=1; dDirection=0;
	    // Lines closer to horizontal (sang above 0.5) get their extra copies offset vertically.
	    // Steeper lines get them offset horizontally.
	    if(sang>System.Math.Cos(3.1415/3))
	    {
		dd=0;
		dDirection=1;		    
	    }

	    if(sang>System.Math.Cos(3.1415/6))
	    {
		dd=0;
		dDirection=1;		    
	    }
	   

	    // Copies alternate sides of the first line. For width 4 the offsets are +1, -1 and +2.
	    int m=1;
	    int sp=0;
	    for(int c=2;c<=lw;c++)
	    {
		if(m==1) sp++;
		g.DrawLine(p,x1+m*dd*sp,y1+m*dDirection*sp,x2+m*dd*sp,y2+m*dDirection*sp);
		m*=-1;
	    }

	    
	}
	g.CompositingMode=cmOld;
    }

    


    /// <summary>
    /// Dashed and dotted lines are cut into pieces of lineWidth pixels separated by lineGap pixels
    /// along the segment; each piece goes through drawSimpleLine so that thickness still applies.
    /// </summary>
    internal void drawLineWithStyle(Graphics g,int x1,int y1,int x2,int y2)
    {
	Pen p=new Pen(color,lWidth);
	if(lineType==LINE_DASHED) p.DashStyle=System.Drawing.Drawing2D.DashStyle.Dash;
	if(lineType==LINE_DOTS) p.DashStyle=System.Drawing.Drawing2D.DashStyle.Dot;

if(lineType==LINE_NORMAL)
	    drawSimpleLine(g,x1,y1,x2,y2);
	else
	{

	    
	    // Dashes are 10 px pieces with 10 px gaps. Dots are 1 px pieces with 5 px gaps.
	    int lineWidth=10;
	    int lineGap=10;

	    if(lineType==LINE_DOTS)
	    {
		lineWidth=1;
		lineGap=5;
	    }
	    	
	    int sx=System.Math.Abs(y2-y1);
	    int sy=System.Math.Abs(x2-x1);
	    double dist=System.Math.Sqrt(sx*sx+sy*sy);
	    // A zero-length line has no direction; there is nothing to cut into pieces.
	    if(dist==0) return;
	    double ang=sx/dist;
	    double sang=sy/dist;

	    int dx=1;
	    int dy=1;

	    if(x2<x1) dx=-1;
	    if(y2<y1) dy=-1;

	    int lx=0;
	    int ly=0;

	    int elx=0;
	    int ely=0;

	    int c=0;

	    // Each round draws a piece from distance c to c+lineWidth along the line, clamps its end
	    // to the line end, and stops once a piece starts past the end. Example: a 25 px horizontal
	    // dash line gives pieces 0–10 and 20–25, and then the start at 40 ends the loop.
	    while(true)
	    {
		ely=(int)(ang*(c+lineWidth))*dy;
		elx=(int)(sang*(c+lineWidth))*dx;

		ly=(int)(ang*(c))*dy;
		lx=(int)(sang*(c))*dx;

		if(sy<System.Math.Abs(lx)) return;
		if(sx<System.Math.Abs(ly)) return;
		
		if(sy<System.Math.Abs(elx)) elx=sy*dx;
		if(sx<System.Math.Abs(ely)) ely=sx*dy;
		drawSimpleLine(g,x1+lx,y1+ly,x1+elx,y1+ely);
		    c=c+lineGap+lineWidth;
	    }
	}
    }

    /// <summary>
    /// Draws the four edges of the axis-aligned rectangle whose opposite corners are (x1,y1) and
    /// (x2,y2).
    /// </summary>
    internal void drawRectangle(Graphics g,int x1,int y1,int x2,int y2)
    {
	draw(g,x1,y1,x1,y2);
	draw(g,x1,y1,x2,y1);
	draw(g,x1,y2,x2,y2);
	draw(g,x2,y1,x2,y2);
    }
    
    

    internal void draw(Graphics g,int x1,int y1,int x2,int y2)
    {
	drawLineWithStyle(g,x1,y1,x2,y2);
    }
  }
}
