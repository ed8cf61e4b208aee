namespace LPWebFrontend.net.jaldalor
{
	/// <summary>
	/// The request types of LPRequest.Requesttype (int constants).
	/// </summary>
	public class LPRequestType
	{
		public const int MANUAL_ACTIVATION = 1;
		public const int MODULE_ACTIVATION = 2;
	}
}
