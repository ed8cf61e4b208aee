// Stand-in for the licence web service (SOAP 1.1, namespace http://www.vendor.example/) for this project: a licence
// server can't be had, so this one issues no keys. ActivateModule checks the request's form and answers a refusal
// (a non-zero return code, no keys) with a new acknowledgement id; Acknowledge answers 0 for an id it gave out and
// 1 for another; every other operation of the service answers a SOAP fault. Tickets are not checked.
// Start: dotnet LicenceService.dll <port>   (listens on http://127.0.0.1:<port>/, any path)
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

static class Program
{
	const string Ns = "http://www.vendor.example/";
	const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
	const int ActivationRefused = 1;
	static int lastAck;
	static readonly ConcurrentDictionary<int, bool> acks = new ConcurrentDictionary<int, bool>();

	static void Main(string[] args)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
		listener.Start();
		Console.WriteLine("licence service stand-in on port " + args[0]);
		while (true)
		{
			HttpListenerContext context = listener.GetContext();
			ThreadPool.QueueUserWorkItem(_ => Answer(context));
		}
	}

	static void Answer(HttpListenerContext context)
	{
		int status = 200;
		string body;
		try
		{
			XmlDocument request = new XmlDocument();
			request.XmlResolver = null;
			request.Load(context.Request.InputStream);
			XmlNamespaceManager ns = new XmlNamespaceManager(request.NameTable);
			ns.AddNamespace("soap", SoapNs);
			ns.AddNamespace("v", Ns);
			XmlElement call = request.SelectSingleNode("/soap:Envelope/soap:Body/*", ns) as XmlElement;
			if (call == null || call.NamespaceURI != Ns)
				throw new ArgumentException("The request holds no call of the namespace " + Ns + ".");
			body = call.LocalName switch
			{
				"ActivateModule" => ActivateModule(call.SelectSingleNode("v:request", ns) as XmlElement ?? throw new ArgumentException("ActivateModule needs a request."), ns),
				"Acknowledge" => Result("Acknowledge", acks.TryRemove(Int(call, "v:ackID", ns), out _) ? "0" : "1"),
				_ => throw new NotSupportedException("The operation " + call.LocalName + " is not offered: this stand-in refuses activations only."),
			};
			Console.WriteLine(call.LocalName + " answered");
		}
		catch (Exception e)
		{
			status = 500;
			string code = e is NotSupportedException ? "soap:Server" : "soap:Client";
			body = "<soap:Fault><faultcode>" + code + "</faultcode><faultstring>" + WebUtility.HtmlEncode(e.Message) + "</faultstring></soap:Fault>";
			Console.WriteLine("fault: " + e.Message);
		}
		byte[] bytes = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"" + SoapNs + "\"><soap:Body>" + body + "</soap:Body></soap:Envelope>");
		context.Response.StatusCode = status;
		context.Response.ContentType = "text/xml; charset=utf-8";
		context.Response.ContentLength64 = bytes.Length;
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.Close();
	}

	/// <summary>The refusal of an activation: the request must name a project and a request type.</summary>
	static string ActivateModule(XmlElement request, XmlNamespaceManager ns)
	{
		string project = request.SelectSingleNode("v:Projectname", ns)?.InnerText ?? "";
		int type = Int(request, "v:Requesttype", ns);
		if (project == "")
			throw new ArgumentException("The request names no project.");
		int ack = Interlocked.Increment(ref lastAck);
		acks[ack] = true;
		return Result("ActivateModule",
			"<Ticket>" + WebUtility.HtmlEncode(request.SelectSingleNode("v:Ticket", ns)?.InnerText ?? "") + "</Ticket>"
			+ "<Ack>" + ack + "</Ack><Keys />"
			+ "<Errormessage>Request type " + type + " for " + WebUtility.HtmlEncode(project) + " refused: this service issues no keys.</Errormessage>"
			+ "<Returncode>" + ActivationRefused + "</Returncode><NewWebActivationState>0</NewWebActivationState>");
	}

	static int Int(XmlElement parent, string path, XmlNamespaceManager ns)
	{
		return XmlConvert.ToInt32(parent.SelectSingleNode(path, ns)?.InnerText ?? throw new ArgumentException(path.Substring(2) + " is missing."));
	}

	static string Result(string operation, string value)
	{
		return "<" + operation + "Response xmlns=\"" + Ns + "\"><" + operation + "Result>" + value + "</" + operation + "Result></" + operation + "Response>";
	}
}
