using System.Drawing;

namespace SELTANIA.RChart
{
	/// <summary>
	/// A component can implement this interface to have the ability to draw some additional stuff when the chart component is drawn
	/// </summary>
public interface ChartListener : EventListener
{
		/// <summary>
		/// Recieves notification from Chart when the actor needs to draw some special stuff.
		/// After build chart, an event is fired notifiying all the actors that the Graphics object have been created.
		/// The ChartListener interface can implement the code for paint a certain actor to show some
		/// special stuff before the entire Graphics object is shown.
		/// </summary>
		/// <param name="c">Chart object.</param>
		/// <param name="g">Graphics object.</param>
		void paintUserExit(Chart c, System.Drawing.Graphics g);

}

}
