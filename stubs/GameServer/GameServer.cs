// Stand-in for the game's server (it is not the real one): a small HTTP server on 127.0.0.1 that
// answers the eight paths the game posts to, in the game's envelope (status, data, message), with
// bodies and replies encrypted by the game's own SecurityService under the device key. It keeps
// users, sessions, gifts, push tokens and the synced user data in memory and computes every answer
// from them; bad input gets the game's error statuses. Purchases are unpaid unless a test sets
// PaidItems. Start argument or GAME_SERVER_PORT: the port (0 or none: a free one);
// GAME_SERVER_GIFTS: gifts it starts with, "gift_id:num" separated by commas.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using MiniJSON;

public class GameServer : IDisposable
{
	class User { public string Id, Shortcut, InviteCode, Signed; }
	public class Request { public string Path, UserId; public Dictionary<string, object> Params; }

	public const int InviteItemId = 5, InviteItemNum = 1;
	public readonly string Url;
	/// <summary>Users by device (android id, serial number, imei).</summary>
	readonly Dictionary<string, User> Users = new Dictionary<string, User>();
	/// <summary>User ids by session id.</summary>
	public readonly Dictionary<string, string> Sessions = new Dictionary<string, string>();
	/// <summary>Server data for every client: each gift entry with the version that added it.</summary>
	readonly List<KeyValuePair<int, Dictionary<string, object>>> gifts = new List<KeyValuePair<int, Dictionary<string, object>>>();
	/// <summary>The user data the game synced, by uid ("UserInfo0", ...).</summary>
	public readonly Dictionary<string, object> Saved = new Dictionary<string, object>();
	public readonly List<string> Tokens = new List<string>();
	/// <summary>Every request: its path, the session's user and the decrypted parameters.</summary>
	public readonly List<Request> Requests = new List<Request>();
	/// <summary>0: every purchase is unpaid. A test sets it to verify purchases for this many items.</summary>
	public int PaidItems;
	/// <summary>Where each request's path and answer status go (run alone: the console).</summary>
	public TextWriter Log;

	readonly HttpListener listener = new HttpListener();
	readonly string key;

	public static void Main(string[] args)
	{
		string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
		using (GameServer server = Start(string.IsNullOrEmpty(port) ? 0 : int.Parse(port)))
		{
			server.Log = Console.Out;
			Console.WriteLine("game server stand-in at " + server.Url + " (until the input ends)");
			Console.In.ReadToEnd();
		}
	}

	/// <summary>Starts on the port (0: a free one) with the key the game builds on this device.</summary>
	public static GameServer Start(int port)
	{
		if (port == 0)
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		var server = new GameServer(port, DeviceBinding.GetKeyAPI());
		foreach (string gift in (Environment.GetEnvironmentVariable("GAME_SERVER_GIFTS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
			server.AddGift(int.Parse(gift.Split(':')[0]), int.Parse(gift.Split(':')[1]), "server");
		return server;
	}

	GameServer(int port, string key)
	{
		this.key = key;
		Url = "http://127.0.0.1:" + port;
		listener.Prefixes.Add(Url + "/");
		listener.Start();
		Task.Run(Serve);
	}

	public void Dispose() { listener.Close(); }

	/// <summary>Forgets everything it was told.</summary>
	public void Reset()
	{
		lock (this) { Users.Clear(); Sessions.Clear(); gifts.Clear(); Saved.Clear(); Tokens.Clear(); Requests.Clear(); PaidItems = 0; }
	}

	/// <summary>A gift for every client, newer than all before it (action UPDATE, as an operator sends it).</summary>
	public void AddGift(int giftId, int num, string source)
	{
		lock (this) gifts.Add(new KeyValuePair<int, Dictionary<string, object>>(gifts.Count + 1, new Dictionary<string, object> {
			{ "type", "GIFT" }, { "action", "UPDATE" },
			{ "data", new Dictionary<string, object> { { "gift_id", giftId }, { "gift_num", num }, { "gift_source", source } } } }));
	}

	async Task Serve()
	{
		while (true)
		{
			HttpListenerContext c;
			try { c = await listener.GetContextAsync(); } catch (Exception) { return; }
			try
			{
				string body = new StreamReader(c.Request.InputStream).ReadToEnd(), reply;
				lock (this) reply = Answer(c.Request.Url.AbsolutePath, body, c.Request.Headers["x-sessionid"]);
				c.Response.StatusCode = reply == null ? 404 : 200;
				byte[] bytes = Encoding.UTF8.GetBytes(reply ?? "no such path");
				c.Response.OutputStream.Write(bytes, 0, bytes.Length);
			}
			catch (Exception e) { c.Response.StatusCode = 500; Console.Error.WriteLine("game server stand-in: " + e); }
			finally { c.Response.Close(); }
		}
	}

	string Answer(string path, string body, string session)
	{
		var p = Json.Deserialize(SecurityService.DecryptStringFromBase64(body, key) ?? "") as Dictionary<string, object>;
		string userId;
		Sessions.TryGetValue(session ?? "", out userId);
		Requests.Add(new Request { Path = path, UserId = userId, Params = p });
		if (p == null) return Reply(APIResponseStatus.BAD_REQUEST, null, "the body does not decrypt to JSON");
		switch (path)
		{
			case APIs.GET_USER_ID: return GetUserId(Text(p, "android_id"), Text(p, "serial_number"), Text(p, "imei"));
			case APIs.GET_SESSIONID:
				User user = Users.Values.FirstOrDefault(u => u.Id == Text(p, "user_id"));
				if (user == null || Text(p, "sig") != NetworkUtils.generateHMAC(user.Id, user.Signed))
					return Reply(APIResponseStatus.UNAUTHORIZED, null, "bad signature");
				string id = Guid.NewGuid().ToString("N");
				Sessions[id] = user.Id;
				return Reply(APIResponseStatus.SUCCESS, new Dictionary<string, object> { { "session_id", id } });
			case APIs.CHECK_STARTUP: return Reply(APIResponseStatus.SUCCESS, new Dictionary<string, object> { { APIResponse.IS_FORCE_UPDATE, false } });
			case APIs.SYNC_DATA: return SyncAppData(p);
			case APIs.SERVER_SYNC:
				int version;
				if (!int.TryParse(Text(p, "version"), out version)) return Reply(APIResponseStatus.PARAM_INVALID, null, "version is not a number");
				return Reply(APIResponseStatus.SUCCESS, new Dictionary<string, object> {
					{ "server_data", gifts.Where(g => g.Key > version).Select(g => (object)g.Value).ToList() }, { "version", gifts.Count } });
			case APIs.ADD_TOKEN:
				if (Text(p, "token") == "") return Reply(APIResponseStatus.PARAM_INVALID, null, "no token");
				Tokens.Add(Text(p, "token"));
				return Reply(APIResponseStatus.SUCCESS, null);
			case APIs.INVITE_CODE_REQ:
				if (!Users.Values.Any(u => u.InviteCode == Text(p, "invite_code"))) return Reply(APIResponseStatus.PARAM_INVALID, null, "unknown invite code");
				return Reply(APIResponseStatus.SUCCESS, new Dictionary<string, object> { { "item_id", InviteItemId }, { "item_num", InviteItemNum } });
			case APIs.VERIFY_PURCHASE:
				if (Text(p, "receipt") == "") return Reply(APIResponseStatus.PARAM_INVALID, null, "no receipt");
				if (PaidItems <= 0) return Reply(APIResponseStatus.BAD_REQUEST, null, "unpaid");
				return Reply(APIResponseStatus.SUCCESS, new Dictionary<string, object> { { "item_num", PaidItems } });
		}
		return null;
	}

	string GetUserId(string androidId, string serialNo, string imei)
	{
		if (androidId == "") return Reply(APIResponseStatus.PARAM_INVALID, null, "no android_id");
		string device = androidId + "/" + serialNo + "/" + imei;
		User user;
		if (!Users.TryGetValue(device, out user))
		{
			string id = (100001 + Users.Count).ToString(), signed = androidId + imei + serialNo;
			Users[device] = user = new User { Id = id, Shortcut = (Users.Count + 1).ToString(), Signed = signed,
				InviteCode = NetworkUtils.generateHMAC(id, signed).Substring(0, 8).ToUpperInvariant() };
		}
		return Reply(APIResponseStatus.SUCCESS, new Dictionary<string, object> {
			{ "user_id", user.Id }, { "shortcut_id", user.Shortcut }, { "invite_code", user.InviteCode } });
	}

	string SyncAppData(Dictionary<string, object> p)
	{
		var changes = (p.ContainsKey(UserTotalChange.USER_DATA_CHANGE) ? p[UserTotalChange.USER_DATA_CHANGE] : null) as List<object>;
		DataTypeAction action;
		if (changes == null || changes.Any(c => !(c is Dictionary<string, object> d) || Text(d, UserDataChange.UID) == ""
			|| !Enum.TryParse(Text(d, UserDataChange.ACTION), out action)))
			return Reply(APIResponseStatus.PARAM_INVALID, null, "user_data_change is not a list of changes");
		foreach (Dictionary<string, object> c in changes)
			if (Text(c, UserDataChange.ACTION) == DataTypeAction.DELETE.ToString()) Saved.Remove(Text(c, UserDataChange.UID));
			else Saved[Text(c, UserDataChange.UID)] = c.GetValueOrDefault(UserDataChange.DATA);
		return Reply(APIResponseStatus.SUCCESS, null);
	}

	static string Text(Dictionary<string, object> p, string name) { return Parser.GetString(p, name, ""); }

	string Reply(string status, Dictionary<string, object> data, string message = "")
	{
		if (Log != null) Log.WriteLine(Requests.Last().Path + " " + Json.Serialize(Requests.Last().Params) + " -> " + status + " " + message);
		return SecurityService.EncryptStringToBase64(Json.Serialize(new Dictionary<string, object> {
			{ "status", status }, { "data", data ?? new Dictionary<string, object>() }, { "message", message } }), key);
	}
}
