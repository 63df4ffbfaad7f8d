// Stand-in for the game server: a plain HTTP server on 127.0.0.1 with its data in memory, loaded
// from a JSON seed file. Every answer is computed from the request and that data; the calls after
// login need the session key that auth gave.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

namespace GameServer
{
	public class Server : IDisposable
	{
		static readonly JsonSerializerOptions relaxed = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		static readonly Random random = new Random();

		readonly HttpListener listener = new HttpListener();
		readonly JsonObject data;
		readonly Dictionary<string, (JsonObject account, string item, int count, string product)> purchases = new Dictionary<string, (JsonObject, string, int, string)>();
		/// <summary>Receipts that passed the check, by what cmpBuyEnergy gets as its receipt, until they complete a purchase.</summary>
		readonly Dictionary<string, (JsonObject account, string product)> paid = new Dictionary<string, (JsonObject, string)>();
		readonly HashSet<string> checkedOrders = new HashSet<string>();

		public static int Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
			string seed = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "seed.json");
			using (Server server = new Server(port, seed))
			{
				Console.WriteLine("Game server on http://127.0.0.1:" + port + "/ with " + seed + (Console.IsInputRedirected ? " (input is redirected: it runs until it is stopped)" : " (Enter stops it)"));
				Console.ReadLine();
				if (Console.IsInputRedirected) Thread.Sleep(Timeout.Infinite);
			}
			return 0;
		}

		public Server(int port, string seedPath)
		{
			data = JsonNode.Parse(File.ReadAllText(seedPath)).AsObject();
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			new Thread(Listen) { IsBackground = true }.Start();
		}

		public void Dispose() { listener.Close(); }

		/// <summary>Test and tool access to the state, such as the accounts or the service state.</summary>
		public JsonObject Data { get { return data; } }

		void Listen()
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (Exception) { return; }
				try { Answer(context); }
				catch (Exception e) { Console.WriteLine("server: " + e.Message); try { context.Response.Abort(); } catch (Exception) { } }
			}
		}

		void Answer(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			NameValueCollection query = HttpUtility.ParseQueryString(request.Url.Query);
			if (request.HttpMethod == "POST")
				using (StreamReader body = new StreamReader(request.InputStream, Encoding.UTF8))
					query.Add(HttpUtility.ParseQueryString(body.ReadToEnd()));
			string path = request.Url.AbsolutePath;
			Console.WriteLine("server: " + request.HttpMethod + " " + path + " act=" + query["act"]);
			int code = 200;
			string type = "application/json", text;
			lock (data)
			{
				if (path == "/q") text = Api(query).ToJsonString(relaxed);
				else if (path == "/qmp" || path == "/quest" || path == "/qstatic") { text = Page(path, query); type = "text/html"; }
				else { code = 404; text = "Not Found"; type = "text/plain"; }
			}
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			context.Response.StatusCode = code;
			context.Response.ContentType = type + "; charset=utf-8";
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		static JsonObject Status(string status, string msg, JsonObject answer = null)
		{
			answer = answer ?? new JsonObject();
			answer["status"] = status;
			answer["msg"] = msg;
			return answer;
		}

		JsonArray Accounts { get { return data["accounts"].AsArray(); } }
		JsonObject Account(string key, string value) { return Accounts.Select(a => a.AsObject()).FirstOrDefault(a => (string)a[key] == value); }

		JsonObject Api(NameValueCollection q)
		{
			string act = q["act"] ?? "";
			switch (act)
			{
				case "status": return data["status"].DeepClone().AsObject();
				case "castMaster": return data["casts"].DeepClone().AsObject();
				case "shopMaster": return data["shop"].DeepClone().AsObject();
				case "reg": return Register(q["userName"] ?? "");
				case "auth": return Login(q["userID"]);
				case "trans2": return TransferOut(q["code"]);
				case "tran_cancel":
					JsonObject owner = Account("transferCode", q["code"]);
					if (owner == null) return Status("0701", "No such transfer code");
					owner.Remove("transferCode");
					return Status("0000", "Transfer code dropped");
				case "map":
					JsonObject rows = new JsonObject();
					JsonArray map = data["storyMap"][q["cast"] ?? ""] as JsonArray ?? new JsonArray();
					for (int i = 0; i < map.Count; i++) rows[i.ToString()] = map[i].DeepClone();
					return rows;
			}
			JsonObject account = Account("userID", q["userID"]);
			if (account == null || string.IsNullOrEmpty(q["key"]) || (string)account["session"] != q["key"]) return Status("0702", "Not logged in");
			JsonObject items = account["items"].AsObject();
			switch (act)
			{
				case "playerData":
					return Status("0000", "OK", new JsonObject
					{
						["energy"] = (string)account["energy"], ["friendCode"] = (string)account["friendCode"],
						["inviteCode"] = (string)account["inviteCode"], ["userName"] = (string)account["name"], ["piece"] = account["pieces"].DeepClone()
					});
				case "itemList": return ItemList(account);
				case "itemUse":
					string used = q["itemId"] ?? "";
					if (!items.ContainsKey(used) || (int)items[used] <= 0) return Status("0301", "No item left");
					items[used] = (int)items[used] - 1;
					return ItemList(account);
				case "itemAdd":
					string added = q["itemId"] ?? "";
					if (!data["shop"].AsObject().Any(s => (string)s.Value["item"] == added) && !items.ContainsKey(added)) return Status("0300", "No such item");
					items[added] = (items.ContainsKey(added) ? (int)items[added] : 0) + 1;
					return ItemList(account);
				case "episodeCheck":
					return Status("0000", "OK", new JsonObject { ["free"] = account["read"].AsArray().Any(r => (string)r == q["pdata"]) ? 1 : 0 });
				case "episodeProceed":
					if (string.IsNullOrEmpty(q["pdata"])) return Status("9900", "No episode");
					if (!account["read"].AsArray().Any(r => (string)r == q["pdata"])) account["read"].AsArray().Add(q["pdata"]);
					return Status("0000", "OK");
				case "trans":
					JsonObject intimacy = new JsonObject();
					foreach (string field in q.AllKeys.Where(k => k != null && k.StartsWith("intimacy[") && k.EndsWith("]")))
						intimacy[field.Substring(9, field.Length - 10)] = int.Parse(q[field]);
					account["intimacy"] = intimacy;
					if (account["transferCode"] == null) account["transferCode"] = NewCode(8);
					return Status("0000", "Transfer data saved", new JsonObject { ["code"] = (string)account["transferCode"] });
				case "reset_Intimacy":
					foreach (string cast in account["intimacy"].AsObject().Select(p => p.Key).ToList()) account["intimacy"][cast] = 0;
					return Status("0000", "Intimacy reset");
				case "preBuyEnergy":
					int count;
					if (!int.TryParse(q["count"], out count) || string.IsNullOrEmpty(q["itemId"])) return Status("9900", "Bad purchase");
					string purchaseId = NewCode(16);
					purchases[purchaseId] = (account, q["itemId"], count, q["pId"]);
					return Status("0000", "OK", new JsonObject { ["purchaseId"] = purchaseId });
				case "receiptCheckIAB":
					return CheckReceipt(account, q["signedData"], q["signature"], null);
				case "receiptCheck":
					return CheckReceipt(account, null, null, q["receiptData"] ?? "");
				case "cmpBuyEnergy":
					if (!purchases.TryGetValue(q["purchaseId"] ?? "", out var purchase) || purchase.account != account) return Status("9800", "No such purchase");
					if (!paid.TryGetValue(q["receipt"] ?? "", out var receipt) || receipt.account != account || receipt.product != purchase.product) return Status("9801", "Payment not completed");
					purchases.Remove(q["purchaseId"]);
					paid.Remove(q["receipt"]);
					items[purchase.item] = (items.ContainsKey(purchase.item) ? (int)items[purchase.item] : 0) + purchase.count;
					return Status("0000", "Purchase completed");
				default:
					return Status("9900", "Unknown act " + act);
			}
		}

		/// <summary>Accepts only what the store stand-in produced for a paid purchase: data signed as it signs
		/// (the SHA-256 of the data, in hex), naming the product of an open pre-buy of this account,
		/// and each order once. A whole receipt holds the data and the signature in its Payload. The receipt
		/// is then kept for cmpBuyEnergy (by its purchase token for Google Play's data and signature).</summary>
		JsonObject CheckReceipt(JsonObject account, string data, string signature, string receipt)
		{
			try
			{
				if (receipt != null)
				{
					JsonNode payload = JsonNode.Parse((string)JsonNode.Parse(receipt)["Payload"]);
					data = (string)payload["json"];
					signature = (string)payload["signature"];
				}
				JsonNode order = JsonNode.Parse(data);
				string product = (string)order["productId"];
				if (signature == Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(data)))
					&& purchases.Values.Any(p => p.account == account && p.product == product) && checkedOrders.Add((string)order["orderId"]))
				{
					paid[receipt ?? (string)order["purchaseToken"]] = (account, product);
					return Status("0000", "Receipt accepted");
				}
			}
			catch (Exception) { }
			return Status("9801", "Payment not completed");
		}

		JsonObject Register(string name)
		{
			if (name.Trim() == "") return Status("0103", "The name is empty");
			if (name.Length > (int)data["nameMaxLength"]) return Status("0100", "The name is too long");
			JsonObject fresh = data["newAccount"].DeepClone().AsObject();
			fresh["userID"] = NewCode(22);
			fresh["name"] = name;
			fresh["friendCode"] = "F" + NewCode(7);
			fresh["inviteCode"] = "INV" + NewCode(4);
			fresh["intimacy"] = new JsonObject();
			fresh["read"] = new JsonArray();
			fresh["pieces"] = new JsonObject();
			Accounts.Add(fresh);
			return Status("0000", "Registered", new JsonObject { ["userID"] = (string)fresh["userID"], ["friend_code"] = (string)fresh["friendCode"] });
		}

		JsonObject Login(string userID)
		{
			JsonObject account = Account("userID", userID);
			if (account == null) return Status("0701", "No such player");
			account["session"] = NewCode(32);
			return Status("0000", "OK", new JsonObject
			{
				["key"] = (string)account["session"], ["inviteCode"] = (string)account["inviteCode"],
				["presentBadge"] = 0, ["inviteCount"] = 0, ["energy"] = (string)account["energy"], ["stamina"] = (string)account["stamina"]
			});
		}

		JsonObject TransferOut(string code)
		{
			JsonObject account = string.IsNullOrEmpty(code) ? null : Account("transferCode", code);
			if (account == null) return Status("0701", "No such transfer code");
			JsonObject items = account["items"].AsObject();
			int tickets = items.Where(i => i.Key == "1000" || i.Key == "1001").Sum(i => (int)i.Value);
			return Status("0000", "OK", new JsonObject
			{
				["userID"] = (string)account["userID"], ["friend_code"] = (string)account["friendCode"], ["nickname"] = (string)account["name"],
				["ticket"] = tickets.ToString(), ["intimacy"] = account["intimacy"].DeepClone()
			});
		}

		static JsonObject ItemList(JsonObject account)
		{
			JsonObject list = new JsonObject();
			int i = 0;
			foreach (var item in account["items"].AsObject())
				list[(i++).ToString()] = new JsonObject { ["id"] = item.Key, ["count"] = ((int)item.Value).ToString() };
			return Status("0000", "OK", new JsonObject { ["item"] = list });
		}

		static string NewCode(int length)
		{
			const string chars = "ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnopqrstuvwxyz23456789";
			lock (random) return new string(Enumerable.Range(0, length).Select(_ => chars[random.Next(chars.Length)]).ToArray());
		}

		/// <summary>The web pages the game's web views show; their links are the game's uniwebview:// messages.</summary>
		string Page(string path, NameValueCollection q)
		{
			StringBuilder body = new StringBuilder();
			Action<string> link = url => body.Append("<p><a href=\"" + HttpUtility.HtmlAttributeEncode(url) + "\">" + HttpUtility.HtmlEncode(url) + "</a></p>");
			string title;
			if (path == "/qstatic")
			{
				string act = q["act"];
				title = act == "kiyaku" ? "Terms of Use" : act == "pp" ? "Privacy Policy" : act == "credit" ? "Credits" : "Not found";
				body.Append("<p>" + title + " of the game.</p>");
			}
			else if (path == "/quest")
			{
				title = "Stroll: area " + q["quest"];
				link("uniwebview://Stroll?action=myroom");
				link("uniwebview://Accounting?type=quest&item=1&tu=quest&area=" + q["quest"]);
			}
			else if (q["act"] == "trans")
			{
				title = "Data transfer";
				if (q["fix"] == "1") body.Append("<p>The transfer is complete.</p>");
				else if (q["step"] == "3") body.Append("<p>Your data is ready to move to the new device.</p>");
				if (!string.IsNullOrEmpty(q["err"])) body.Append("<p>Error " + q["err"] + " for code " + q["code"] + "</p>");
				link("uniwebview://InputTransferCode?inputcode=CODE&userID=" + q["userID"]);
				link("uniwebview://DataTransfer");
			}
			else if (q["act"] == "romance") { title = "Romance"; link("uniwebview://Close"); }
			else
			{
				JsonObject account = Account("userID", q["userID"] ?? "");
				bool known = account != null && (string)account["session"] == q["key"];
				title = q["reset"] == "ok" ? "Intimacy reset" : known ? "MyRoom of " + (string)account["name"] : "MyRoom";
				if (known) body.Append("<p>Intimacy " + account["intimacy"].ToJsonString() + "</p>");
				foreach (string message in new[] { "Scenario?character=1&scenario=", "ScenarioMap?character=2&scenario=201_01", "Stroll?action=play&area=3",
					"Accounting?type=ticket&item=1&tu=qmp", "DataTransfer", "IntimacyReset", "IntimacyReset?character=1", "PlaySE", "MyPage", "Title", "Close" })
					link("uniwebview://" + message);
			}
			return "<html><head><title>" + HttpUtility.HtmlEncode(title) + "</title></head><body><h1>" + HttpUtility.HtmlEncode(title) + "</h1>" + body + "</body></html>";
		}
	}
}
