// A small stand-in for the Ajax.NET library for this project: the handler behind "ajax/*.ashx". A GET answers the
// script proxy of the class named in the file name; a POST (fields _method, a0, a1, ...) calls one [AjaxMethod]
// method on a new instance of that class with the current session, and answers {"value": ..., "error": ...}.
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Web;
using System.Web.SessionState;

namespace Ajax
{
	public class AjaxHandler : IHttpHandler, IRequiresSessionState
	{
		// Ajax_call(url, method, argument count, arguments): the arguments after the count are the method's; a function
		// after them is the callback, called with {value, error, request}. Without a callback the call is synchronous
		// and the result object is returned.
		const string CallScript = @"if (typeof Ajax_call != 'function') {
	var Ajax_call = function (url, method, n, args) {
		var body = '_method=' + encodeURIComponent(method);
		for (var i = 0; i < n; i++)
			if (args[i] != null) body += '&a' + i + '=' + encodeURIComponent(args[i]);
		var callback = args[n], async = typeof callback == 'function', x = new XMLHttpRequest();
		var result = function () {
			var res;
			try { res = JSON.parse(x.responseText); } catch (e) { res = { value: null, error: 'HTTP ' + x.status }; }
			res.request = x;
			return res;
		};
		x.open('POST', url, async);
		x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded; charset=utf-8');
		if (async) x.onreadystatechange = function () { if (x.readyState == 4) callback(result()); };
		x.send(body);
		return async ? x : result();
	};
}
";

		public bool IsReusable => true;

		public void ProcessRequest(HttpContext context)
		{
			string file = VirtualPathUtility.GetFileName(context.Request.FilePath);
			Type type = Type.GetType(file.Substring(0, file.Length - ".ashx".Length), true);
			context.Response.Cache.SetCacheability(HttpCacheability.NoCache);
			if (context.Request.HttpMethod == "POST")
				Call(context, type);
			else
				WriteProxy(context, type);
		}

		static void WriteProxy(HttpContext context, Type type)
		{
			StringBuilder js = new StringBuilder(CallScript);
			string url = HttpUtility.JavaScriptStringEncode(context.Request.FilePath, true);
			js.Append("var ").Append(type.Name).Append(" = {};\n");
			foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
				if (m.IsDefined(typeof(AjaxMethodAttribute), true))
					js.AppendFormat("{0}.{1} = function () {{ return Ajax_call({2}, '{1}', {3}, arguments); }};\n",
						type.Name, m.Name, url, m.GetParameters().Length);
			context.Response.ContentType = "text/javascript";
			context.Response.Write(js.ToString());
		}

		static void Call(HttpContext context, Type type)
		{
			// The body is parsed here rather than through Request.Form, so the arguments are passed on as sent.
			string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
			var form = HttpUtility.ParseQueryString(body);
			string value = null, error = null;
			try
			{
				MethodInfo m = type.GetMethod(form["_method"] ?? "", BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
				if (m == null || !m.IsDefined(typeof(AjaxMethodAttribute), true))
					throw new MissingMethodException(type.Name, form["_method"]);
				object[] args = new object[m.GetParameters().Length];
				for (int i = 0; i < args.Length; i++)
					args[i] = form["a" + i];
				// A new instance runs outside any page lifecycle; its Session, Server and Request come from HttpContext.Current.
				object result = m.Invoke(m.IsStatic ? null : Activator.CreateInstance(type), args);
				value = result?.ToString();
			}
			catch (Exception e)
			{
				error = (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).Message;
			}
			context.Response.ContentType = "application/json";
			context.Response.Write("{\"value\":" + Json(value) + ",\"error\":" + Json(error) + "}");
		}

		static string Json(string s) => s == null ? "null" : HttpUtility.JavaScriptStringEncode(s, true);
	}
}
