// Stand-in for the maker's coupon server that UICanvases.doRedeem asks (GET /coupon/<code>): it is not rebuilt.
// This one listens on 127.0.0.1 and answers a known code with 200 and the item name, any other request with 404.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public class CouponServer : IDisposable
{
	public static readonly Dictionary<string, string> Codes = new Dictionary<string, string>
	{
		{ "CONTINUE20", "zenrefencontinue" },
		{ "COINS1000", "zenrefencoins1000" },
		{ "COINS5000", "zenrefencoins5000" },
		{ "COINS10000", "zenrefencoins10000" },
		{ "PREMIUMPACK", "zenrefenpremiumpack" },
		{ "JIMOTHY", "zenrefenjimothy" },
	};

	readonly int requestedPort;
	HttpListener listener;

	public int Port { get; private set; }
	public string BaseAddress { get { return "http://127.0.0.1:" + Port + "/"; } }

	// Port 0 picks a free port.
	public CouponServer(int port = 0)
	{
		requestedPort = port;
	}

	public void Start()
	{
		Port = requestedPort != 0 ? requestedPort : FreePort();
		listener = new HttpListener();
		listener.Prefixes.Add(BaseAddress);
		listener.Start();
		Task.Run(Serve);
	}

	public void Stop()
	{
		if (listener == null)
			return;
		listener.Close();
		listener = null;
	}

	public void Dispose()
	{
		Stop();
	}

	static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	async Task Serve()
	{
		HttpListener l = listener;
		while (l != null && l.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = await l.GetContextAsync();
			}
			catch (Exception)
			{
				return;
			}
			Answer(context);
		}
	}

	static void Answer(HttpListenerContext context)
	{
		const string prefix = "/coupon/";
		string path = context.Request.Url.AbsolutePath;
		string item = null;
		if (context.Request.HttpMethod == "GET" && path.StartsWith(prefix, StringComparison.Ordinal))
			Codes.TryGetValue(Uri.UnescapeDataString(path.Substring(prefix.Length)), out item);
		context.Response.StatusCode = item != null ? 200 : 404;
		context.Response.ContentType = "text/plain; charset=utf-8";
		byte[] body = Encoding.UTF8.GetBytes(item ?? "");
		context.Response.ContentLength64 = body.Length;
		context.Response.OutputStream.Write(body, 0, body.Length);
		context.Response.Close();
	}
}
