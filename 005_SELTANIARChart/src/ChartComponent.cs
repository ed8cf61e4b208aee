namespace SELTANIA.RChart
{
	/// <summary>
	/// Base class for the positioned parts of a chart
	/// </summary>
	public class ChartComponent
	{
		/// <summary>
		/// Pixel position and size; subclasses read these as the drawing rectangle.
		/// </summary>
		public int x;
		public int y;
		public int height;
		public int width;

		public ChartComponent()
		{
		}
	}
}
