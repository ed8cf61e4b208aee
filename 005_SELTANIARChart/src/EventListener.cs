using System.Drawing;

namespace SELTANIA.RChart
{
/// <summary>
/// A component can implement this interface to be notified when the user clicks on a chart.
/// </summary>
public interface EventListener
{
/// <summary>
/// Notify the listener when the user clicks on a chart.
/// </summary>
/// <param name="serie">Serie name.</param>
/// <param name="point">Point index.</param>
	void userClick(string serie,int point); 
}


}
