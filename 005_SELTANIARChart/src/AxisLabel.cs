using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;


namespace SELTANIA.RChart
{
	/// <summary>
	/// Labels to be used in the bottom X axis and left Y axis
	/// </summary>
	public class AxisLabel:ChartComponent
	{
		/// <summary>
		/// Font size and type
		/// </summary>
		public Font font=new Font(new FontFamily("Arial"),14);
		/// <summary>
		/// Label color
		/// </summary>
		public Color color;
		/// <summary>
		/// Label text
		/// </summary>
		public string title;
		/// <summary>
		/// Needs to rotate labels (in the Y vertical direction only, in X it will 
		/// attach to the scale and be within its space so no rotating is needed)
		/// </summary>
		public bool vertical=false;
		/// <summary>
		/// Empty constructor
		/// </summary>
		public AxisLabel()
		{
		}
		/// <summary>
		/// Does nothing here; subclasses override it to draw the label.
		/// </summary>
		internal virtual void draw(Graphics g)
		{
		}
	}
}
