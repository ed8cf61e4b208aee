using System.Drawing;

namespace SELTANIA.RChart
{
	/// <summary>
	/// Data serie for line, 3D line and radar charts: the line, the area under it, the points
	/// and the value labels.
	/// </summary>
	public class LineDataSerie : DataSerie
	{
		/// <summary>
		/// X of the first point when only Y values are given; 1 puts point i over bar i.
		/// </summary>
		public static int startingXValue = 1;
		/// <summary>
		/// Line style; null draws no line.
		/// </summary>
		public LineStyle style;
		/// <summary>
		/// Fill of the area between the line and the bottom of the scale; null draws none.
		/// </summary>
		public FillStyle fillStyle = null;
		public bool drawPoint = false;
		/// <summary>
		/// Image drawn at each point instead of the square.
		/// </summary>
		public Image icon = null;
		public Color pointColor = Color.Black;
		/// <summary>
		/// Font of the value labels; null draws none.
		/// </summary>
		public Font valueFont = null;
		public Color valueColor = Color.Black;
	}
}
