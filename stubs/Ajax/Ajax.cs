// A small stand-in for the Ajax.NET library for this project: the attribute that marks a page method as callable
// from the page's script, and the registration that puts the script proxy for those methods on the page.
using System;
using System.Web;
using System.Web.UI;

namespace Ajax
{
	/// <summary>How the session is used by an Ajax method. The handler always gives read and write access.</summary>
	public enum HttpSessionStateRequirement
	{
		None,
		Read,
		ReadWrite
	}

	/// <summary>Marks a public method as callable through the script proxy that Utility.RegisterTypeForAjax adds.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public class AjaxMethodAttribute : Attribute
	{
		public AjaxMethodAttribute() { }

		public AjaxMethodAttribute(HttpSessionStateRequirement requireSessionState) { }
	}

	public static class Utility
	{
		/// <summary>
		/// Adds to the page being run a script include "ajax/&lt;type&gt;,&lt;assembly&gt;.ashx" (relative to the page), which
		/// AjaxHandler answers with a proxy object named like the class, holding one function per [AjaxMethod] method.
		/// The calls therefore run one folder below the page.
		/// </summary>
		public static void RegisterTypeForAjax(Type type)
		{
			// CurrentHandler is the page that runs now, also after Server.Transfer (Handler is then still the first page).
			HttpContext context = HttpContext.Current;
			Page page = (context.CurrentHandler ?? context.Handler) as Page;
			string url = "ajax/" + type.FullName + "," + type.Assembly.GetName().Name + ".ashx";
			page.ClientScript.RegisterClientScriptInclude(typeof(Utility), url, url);
		}
	}
}
