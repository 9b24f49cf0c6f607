// Stand-in for the game's API server: answers BaseServer's form posts on 127.0.0.1 with each API's response fields as a MessagePack map.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Web;
using MessagePack;
using MessagePack.Resolvers;

public class GameServerStandIn
{
	HttpListener listener;

	// The address to set into BaseServer's serialized m_Url.
	public string Url { get; private set; }

	// When set, every reply field holds a string, so the game cannot read the reply into its ResponseData.
	public bool Unreadable;

	// Each request's form (data, id, isJson, sequenceId), in arrival order.
	public readonly List<NameValueCollection> Forms = new List<NameValueCollection>();

	public void Start()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		listener = new HttpListener();
		listener.Prefixes.Add(Url);
		listener.Start();
		Task.Run(Serve);
	}

	public void Stop()
	{
		listener.Close();
	}

	async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = await listener.GetContextAsync();
			}
			catch (Exception)
			{
				return; // closed by Stop
			}
			Answer(context);
		}
	}

	void Answer(HttpListenerContext context)
	{
		var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
		lock (Forms)
		{
			Forms.Add(form);
		}
		var reply = Reply(form["id"]);
		context.Response.StatusCode = reply == null ? 404 : 200;
		if (reply != null)
		{
			var bytes = MessagePackSerializer.Serialize<object>(Unreadable ? reply.ToDictionary(p => p.Key, p => (object)"unreadable") : reply, ContractlessStandardResolver.Options);
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		}
		context.Response.Close();
	}

	// ResponseDataBase's fields, then the fields of AppData.ResponseData (id "1") or TestData.ResponseData (id "2"); other ids are unknown (404).
	static Dictionary<string, object> Reply(string id)
	{
		var aaaa = new Dictionary<string, object> { { "Float", new[] { 1.5f, 2.5f } } };
		var test = new Dictionary<string, object>
		{
			{ "aaaaa", "aaaaa" },
			{ "bbbbb", "bbbbb" },
			{ "list", new[] { 1, 2, 3 } },
			{ "listListInt", new[] { new[] { 1, 2 }, new[] { 3, 4 } } },
			{ "listListAAAA", new[] { new[] { aaaa } } },
			{ "dicInt", new Dictionary<int, int> { { 1, 10 } } },
			{ "dic", new Dictionary<string, object> { { "key", "value" } } },
			{ "enumDic", new Dictionary<int, int> { { 1, 11111 }, { 2, 33333 } } },
			{ "dicList", new Dictionary<string, int[]> { { "55555", new[] { 5, 6 } } } },
			{ "dicDic", new Dictionary<string, object> { { "a", new Dictionary<string, string> { { "b", "c" } } } } },
			{ "dicAAA", new Dictionary<string, object> { { "a", aaaa } } },
			{ "dicEnum", new Dictionary<string, int> { { "a", 2 } } },
			{ "enumDicClass", new Dictionary<int, object> { { 1, aaaa } } },
			{ "dicListClass", new Dictionary<int, object> { { 11111, new[] { aaaa } } } },
		};
		var app = new Dictionary<string, object> { { "appVersion", 150 }, { "assetVersion", 1 }, { "test", test } };
		var fields = id == "1" ? app : id == "2" ? test : null;
		if (fields == null)
		{
			return null;
		}
		var reply = new Dictionary<string, object> { { "responseDataCode", 0 }, { "responseDataMessage", "" } };
		foreach (var pair in fields)
		{
			reply[pair.Key] = pair.Value;
		}
		return reply;
	}
}
