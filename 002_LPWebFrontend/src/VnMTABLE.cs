namespace LPWebFrontend
{
	/// <summary>
	/// The tables that View and Modify shows (int constants, used as case labels).
	/// </summary>
	public class VnMTABLE
	{
		public const int VIEW_REQUESTS = 0;
		public const int VIEW_ACTIVATIONS = 1;
	}
}
