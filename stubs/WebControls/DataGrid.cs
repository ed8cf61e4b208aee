// A mend of the host's DataGrid (Mono's System.Web), put over every <asp:DataGrid> by web.config (pages/tagMapping):
// Mono's DataGrid.LoadViewState reads the saved state of the grid's own style (slot 9) as the data-source columns and
// throws InvalidCastException on the postback of any grid that has a style (a CssClass, WelnoRio's width). The style
// is set again on every request (by the markup and by WelnoRio's binding), so its state is not kept.
namespace Stubs.WebControls
{
	public class DataGrid : System.Web.UI.WebControls.DataGrid
	{
		protected override object SaveViewState()
		{
			object[] state = (object[])base.SaveViewState();
			state[9] = null;
			return state;
		}
	}
}
