using System.Drawing;

namespace SELTANIA.RChart
{
	/// <summary>
	/// Draws the title of a vertical axis.
	/// </summary>
	public class VAxisLabel : AxisLabel
	{

		/// <param name="t">Axis title.</param>
		/// <param name="c">Color.</param>
		/// <param name="f">Font.</param>
		public VAxisLabel(string t,Color c, Font f)
		{
			color=c;
			title=t;
			font=f;
		}

		/// <param name="g">
		/// The graphics object where the actor draws.
		/// </param>
		internal override void draw(Graphics g)
		{
			if (vertical) {
				// The vertical title is rotated 270 degrees around the label box centre, so it
				// reads bottom to top. The transform is then restored so later drawing is not
				// rotated.
				System.Drawing.Drawing2D.Matrix m = new System.Drawing.Drawing2D.Matrix(1,0,0,1,1,1);
				m.RotateAt(270,new System.Drawing.Point(x+width/2,y+height/2));
				System.Drawing.Drawing2D.Matrix holder=g.Transform;
				g.Transform=m;
				g.DrawString(title,font,new SolidBrush(color),x+width/2-g.MeasureString(title,font).Width/2,
					y+(height/2-g.MeasureString(title,font).Height/2));
				g.Transform=holder;
			} else {
				int w=(int) g.MeasureString("X",font).Width;
				int sx=0;
				if (w<width) sx=(width-w)/2;
				int h=(int) g.MeasureString("X",font).Height;
				// The line step is the height of "X" plus 20%; the stacked letters are centred
				// vertically when they fit, and drawing starts one step down.
				h=(int) (h+h*0.2);
				int th=h*title.Length;
				int sy=0;
				if (th<height) sy=(height-th)/2;
				sy=sy+h;
				for (int i=0;i<title.Length;i++) {
					g.DrawString(title.Substring(i,1),font,new SolidBrush(color),x+sx,y+sy);
					sy=sy+h;
				}
			}
		}

	
	}
}
