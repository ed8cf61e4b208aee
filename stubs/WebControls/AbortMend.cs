// A mend of the host (Mono's runtime), put before every page by web.config (httpModules): a ThreadAbortException
// caught in a page (the Response.End of a Server.Transfer inside try/catch) is thrown again at the end of the catch only
// when the catch's frame lies above a mark that the thread sets wherever it catches an exception, and only
// Thread.ResetAbort clears that mark. A request that ended in an error caught by the host (a 404, say) leaves it high up
// on the pooled thread, so a later page on that thread went on after its Server.Transfer and was drawn after the target.
// An abort reset at once before each page clears the mark.
using System.Threading;
using System.Web;

namespace Stubs.WebControls
{
	public class AbortMend : IHttpModule
	{
		public void Init(HttpApplication application)
		{
			application.PreRequestHandlerExecute += delegate
			{
				try { Thread.CurrentThread.Abort(); }
				catch (ThreadAbortException) { Thread.ResetAbort(); }
			};
		}

		public void Dispose() { }
	}
}
