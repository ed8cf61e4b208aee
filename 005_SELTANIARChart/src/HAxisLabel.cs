/*
 * Draws an axis title centred in the label's box. When the text is wider, it starts at the left
 * edge; when it is taller, it starts at the box's bottom edge.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SELTANIA.RChart
{
  public class HAxisLabel:AxisLabel
  {
    public HAxisLabel(string t,System.Drawing.Color c,System.Drawing.Font f)
    {
	color=c;
	title=t;
	font=f;
    }
	
    internal override void draw(Graphics g)
    {
	int gx=(int)g.MeasureString(title,font).Width;
	int x0=0;
	if(gx<width)
	    x0=(width-gx)/2;

	int g2x=(int)g.MeasureString(title,font).Height;
	int y0=height;

	if(g2x<height)
	    y0=(height-g2x)/2;

	g.DrawString(title,font,new SolidBrush(color),x+x0,y+y0);
    }
  }
}
