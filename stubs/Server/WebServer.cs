// Stand-in for the game's HTTP web API server (the other end of ServerProcess), on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;

namespace Server
{
	// Answers one form post per ServerProcess method with {"status":0,"list":{...}} built from the
	// per-user records, kept in memory and, where UsersFile is set, in that file. Public fields are the
	// settings that steer the game's branches.
	public class WebServer
	{
		public class Banner
		{
			public string Image;
			public string Link;
		}

		// One player's record: the columns of SendUpdateUserData as text, plus what payments left.
		public class User
		{
			public string Id;
			public string NickName;
			public Dictionary<string, string> Data = new Dictionary<string, string>();
			public List<string> Receipts = new List<string>();
			public List<string> Payments = new List<string>();
			public string DeviceToken = "";
			// A pending GM reward / refund, served by RewardInfo and cleared by RewardConfirm.
			public int RewardType, RewardValue;
			public string RewardMsg = "";
			public long RefundCoin;
			public string RefundMsg = "";

			public long Coin { get { return (long)Num("COIN"); } }
			public int Ticket { get { return (int)Num("TICKET"); } }
			public int Bingo { get { return (int)Num("BINGO_COUNT"); } }
			public double Num(string column)
			{
				double v;
				return double.TryParse(Data[column], NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0;
			}
		}

		// Settings.
		public bool Maintenance;
		public string MaintenanceMessage = "Server maintenance in progress.";
		public string Version = "3.0.0";
		public string MarketUrl = "market://details";
		public string SysNoticeUrl = "";
		public string BlogUrl = "";
		public List<Banner> Notices = new List<Banner>();
		public int Verify = 1;
		// Milliseconds each answer waits, so a step's state shows (0: at once).
		public int Delay;
		public int FreeChargeT = 10, FreeChargeW = 50, FreeChargeO = 10;
		public string[] CoolTime = { "10_10_10", "12_12_12", "15_15_15" };
		public string[] AttackTime = { "5_5_5", "4_4_4", "3_3_3" };
		public int InviteTime = 200, SendTime = 10, ChargeTime = 600;
		public string EventVersion = "1";
		// flag, id, title, message, type, start, end, reward type, reward count (LoginView).
		public object[] SpotEvent = { 0, "", "", "", 0, "0", "0", 0, 0 };
		public string GameServerIp = "127.0.0.1";
		public int TerminateId;
		public string TerminateMessage = "";
		// A new player (GameDefines.DEFAULT_COIN, STAMP_LENGTH 13 with the first stamp owned).
		public long NewCoin = 300;
		public int NewTicket = 10, TicketMaxCount = 10;
		public string ItemMaxCount = "5_5_5", NewItems = "3_3_3";
		// Play-item weights for SAProb: one per GameDefines.FUllBonusItemType, plus the spare.
		public string[] ProbFlags = { "TK1", "TK5", "TK10", "BW1", "IB1", "ST1", "WS1", "CS1", "HS1", "FS1", "GL1", "CA1",
			"NI1", "RK1", "KS1", "TN1", "IC1", "SP1", "GD5", "GD10", "GD20", "GD30", "GD40", "GD50", "GD100" };
		public int[] ProbRatios = { 20, 5, 2, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 10, 10, 10, 40, 30, 20, 10, 5, 3, 1, 0 };
		// Gotcha draws: a code of GotchaPopup.GetKey and its amount, weighted.
		// A fixed answer for every gotcha instead of a draw, e.g. "TN2&BW1" (null: draw).
		public string GotchaResult;
		public List<(string code, int amount, int weight)> GotchaTable = new List<(string, int, int)>
		{
			("GD", 100, 30), ("GD", 300, 20), ("GD", 1000, 5), ("TK", 1, 20), ("TK", 5, 8), ("TN", 1, 10), ("IC", 1, 10),
			("SP", 1, 10), ("BW", 1, 2), ("IB", 1, 2), ("ST", 1, 2), ("WS", 1, 1), ("CS", 1, 1), ("HS", 1, 1), ("FS", 1, 1),
			("GL", 1, 1), ("CA", 1, 1), ("NI", 1, 1), ("RK", 1, 1), ("KS", 1, 1), ("PB", 1, 3), ("PI", 1, 3), ("PS", 1, 3),
			("PW", 1, 3), ("PC", 1, 3), ("PH", 1, 3), ("PF", 1, 3), ("PG", 1, 3), ("PA", 1, 3), ("PN", 1, 3), ("PR", 1, 3), ("PK", 1, 3),
		};

		public readonly Dictionary<string, User> Users = new Dictionary<string, User>();
		// The JSON file the players are kept in (null: memory only): loaded at Start, saved after each answer.
		public string UsersFile;
		public int Port { get; }
		public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }

		readonly HttpListener mListener = new HttpListener();
		readonly Random mRandom = new Random();
		int mGuestCount;
		static readonly JsonSerializerOptions sJson = new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		static readonly JsonSerializerOptions sFile = new JsonSerializerOptions { IncludeFields = true, IgnoreReadOnlyProperties = true };

		public WebServer(int port = 0)
		{
			if (port == 0)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			Port = port;
			mListener.Prefixes.Add(Url);
			Notices.Add(new Banner { Image = Url + "banner1.png", Link = Url + "event/1" });
			Notices.Add(new Banner { Image = Url + "banner2.png", Link = Url + "event/2" });
		}

		public void Start()
		{
			if (UsersFile != null && File.Exists(UsersFile))
				foreach (var u in JsonSerializer.Deserialize<Dictionary<string, User>>(File.ReadAllText(UsersFile), sFile))
					Users[u.Key] = u.Value;
			mListener.Start();
			Task.Run(async () =>
			{
				while (mListener.IsListening)
				{
					HttpListenerContext ctx;
					try { ctx = await mListener.GetContextAsync(); }
					catch (Exception) { break; }
					Handle(ctx);
				}
			});
		}

		public void Stop()
		{
			mListener.Stop();
			mListener.Close();
		}

		public User GetUser(string id)
		{
			lock (Users)
			{
				User u;
				if (!Users.TryGetValue(id ?? "", out u))
				{
					u = new User { Id = id, NickName = "|" + id };
					u.Data["COIN"] = NewCoin.ToString();
					u.Data["TICKET"] = NewTicket.ToString();
					u.Data["BINGO_COUNT"] = "0";
					u.Data["SPOT_EVT_ID"] = "";
					u.Data["HEART_REGEN_AT"] = Now().ToString(CultureInfo.InvariantCulture);
					u.Data["ATTENDANCE_DAY"] = "0";
					u.Data["ATTENDANCE_TIME"] = "0";
					u.Data["STAMP"] = "1" + string.Concat(Enumerable.Repeat("_0", 12));
					u.Data["EVENT"] = "0" + string.Concat(Enumerable.Repeat("_0", 12));
					u.Data["ATTACK_ITEM"] = NewItems;
					u.Data["EXT_INFO"] = "";
					Users[id ?? ""] = u;
				}
				return u;
			}
		}

		static double Now() { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0; }

		void Handle(HttpListenerContext ctx)
		{
			byte[] body;
			string type = "application/json";
			int code = 200;
			if (Delay > 0)
				System.Threading.Thread.Sleep(Delay);
			try
			{
				string path = ctx.Request.Url.AbsolutePath.Trim('/');
				if (path.StartsWith("banner") && path.EndsWith(".png"))
				{
					body = MakePng(374, 120, 240, (byte)(path[6] * 37), 40);
					type = "image/png";
				}
				else
				{
					string text = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
					var form = HttpUtility.ParseQueryString(text);
					object reply;
					lock (Users)
					{
						reply = Answer(path, form);
						if (UsersFile != null)
							File.WriteAllText(UsersFile, JsonSerializer.Serialize(Users, sFile));
					}
					if (reply == null)
						code = 404;
					body = Encoding.UTF8.GetBytes(reply == null ? "not found" : JsonSerializer.Serialize(reply, sJson));
				}
			}
			catch (Exception e)
			{
				code = 500;
				body = Encoding.UTF8.GetBytes(e.Message);
			}
			try
			{
				ctx.Response.StatusCode = code;
				ctx.Response.ContentType = type;
				ctx.Response.ContentLength64 = body.Length;
				ctx.Response.OutputStream.Write(body, 0, body.Length);
				ctx.Response.Close();
			}
			catch (Exception) { }
		}

		static Dictionary<string, object> Ok(object list = null)
		{
			return new Dictionary<string, object> { { "status", 0 }, { "list", list ?? new Dictionary<string, object>() } };
		}

		static Dictionary<string, object> Fail(int status, string msg)
		{
			return new Dictionary<string, object> { { "status", status }, { "msg", msg } };
		}

		object Answer(string path, System.Collections.Specialized.NameValueCollection form)
		{
			string id = form["user_id"];
			switch (path)
			{
			case "GameNotification":
				return Ok(new Dictionary<string, object>
				{
					{ "serverCheck", new object[] { Maintenance ? 1 : 0, MaintenanceMessage } },
					{ "version", new[] { Version, MarketUrl, MarketUrl } },
					{ "sys_notice", new object[] { string.IsNullOrEmpty(SysNoticeUrl) ? 0 : 1, SysNoticeUrl } },
					{ "app_events", Notices.Select(n => new[] { n.Image, n.Link }).ToArray() },
					{ "blog_url", BlogUrl },
				});
			case "AuthInit":
				return Ok(new { key = Guid.NewGuid().ToString("N") });
			case "GameSubsetInfo":
				return Ok(new Dictionary<string, object>
				{
					{ "secure_key", "local" },
					{ "free_charge", new[] { FreeChargeT, FreeChargeW, FreeChargeO } },
					{ "verify", Verify },
					{ "cooltime", CoolTime },
					{ "atttime", AttackTime },
					{ "ticket", new { invite_time = InviteTime, send_time = SendTime, charge_time = ChargeTime } },
					{ "evt_version", EventVersion },
					{ "spot_event", SpotEvent },
					{ "bserver_ip", GameServerIp },
				});
			case "JoinGuest":
				do id = "guest" + (++mGuestCount) + "_" + mRandom.Next(100000, 999999); while (Users.ContainsKey(id));
				return Ok(Fields(GetUser(id)));
			case "Login":
			{
				User u = GetUser(id);
				string nick = form["nick_name"];
				if (!string.IsNullOrEmpty(nick) && nick.Split('|').Length == 2 && !nick.EndsWith("|"))
					u.NickName = nick;
				return Ok(Fields(u));
			}
			case "UpdateUserData":
			{
				User u = GetUser(id);
				foreach (string part in (form["data"] ?? "").Split(','))
				{
					string[] kv = part.Split(new[] { ';' }, 2);
					if (kv.Length == 2)
						u.Data[kv[0].Trim()] = kv[1].Trim().Trim('\'');
				}
				return Ok();
			}
			case "RewardInfo":
			{
				User u = GetUser(id);
				var reply = Ok(new
				{
					reward = new { value = u.RewardValue, type = u.RewardType, msg = u.RewardMsg },
					refund = new { coin = u.RefundCoin, msg = u.RefundMsg },
				});
				reply["value"] = u.RewardValue > 0 || u.RefundCoin > 0 ? 1 : 0;
				return reply;
			}
			case "RewardConfirm":
			{
				User u = GetUser(id);
				u.RewardValue = 0;
				u.RefundCoin = 0;
				return Ok();
			}
			case "RankInfo":
			{
				GetUser(id);
				List<User> ranked = Users.Values.OrderByDescending(x => x.Bingo).ToList();
				var reply = Ok();
				reply["my_rank"] = new Dictionary<string, int> { { "RANK", ranked.FindIndex(x => x.Id == id) + 1 } };
				reply["total_rank"] = ranked.Take(100).Select(x => new { user_id = x.Id, nickName = x.NickName, bingo_count = x.Bingo }).ToArray();
				return reply;
			}
			case "Gotcha":
			case "FreeGotcha":
			{
				GetUser(id);
				int count = path == "Gotcha" && mRandom.Next(3) == 0 ? 2 : 1;
				var tokens = new List<string>();
				for (int i = 0; i < count; i++)
				{
					int roll = mRandom.Next(GotchaTable.Sum(g => g.weight));
					var pick = GotchaTable.First(g => (roll -= g.weight) < 0);
					tokens.Add(pick.code + pick.amount);
				}
				return Ok(new { result = GotchaResult ?? string.Join("&", tokens) });
			}
			case "CheckProb":
				return Ok(new Dictionary<string, object>
				{
					{ "flags", ProbFlags }, { "ratios", ProbRatios }, { "terminate", new object[] { TerminateId, TerminateMessage } },
				});
			case "VerifyReceipt":
			{
				User u = GetUser(id);
				// Only a receipt the store signed.
				if (string.IsNullOrEmpty(form["signed_data"]) || form["signature"] != Android.Store.Sign(form["signed_data"]))
					return Fail(-100, "receipt not valid");
				u.Receipts.Add(form["signed_data"]);
				return Ok();
			}
			case "Payment":
				GetUser(id).Payments.Add(form["amount"] + " " + form["product_id"] + " " + form["description"]);
				return Ok();
			case "StoreDeviceID":
				GetUser(id).DeviceToken = form["device_token"] ?? "";
				return Ok();
			}
			return null;
		}

		// The login fields UserData reads after SendLogin / SendJoinGuest.
		Dictionary<string, object> Fields(User u)
		{
			return new Dictionary<string, object>
			{
				{ "user_id", u.Id },
				{ "coin", u.Num("COIN") },
				{ "ticket", u.Num("TICKET") },
				{ "bingoCnt", u.Num("BINGO_COUNT") },
				{ "ticketMaxCount", TicketMaxCount },
				{ "itemMaxCount", ItemMaxCount },
				{ "spotEventId", u.Data["SPOT_EVT_ID"] },
				{ "regenTime", u.Num("HEART_REGEN_AT") },
				{ "attendanceDay", u.Num("ATTENDANCE_DAY") },
				{ "attendanceTime", u.Num("ATTENDANCE_TIME") },
				{ "serverTime", Now() },
				{ "reactivateUser", 0 },
				{ "extInfo", u.Data["EXT_INFO"] },
				{ "stamp", u.Data["STAMP"] },
				{ "event", u.Data["EVENT"] },
				{ "attackItem", u.Data["ATTACK_ITEM"] },
			};
		}

		// A plain one-colour RGB PNG, so the notice banner is a real image.
		static byte[] MakePng(int w, int h, byte r, byte g, byte b)
		{
			var raw = new MemoryStream();
			for (int y = 0; y < h; y++)
			{
				raw.WriteByte(0);
				for (int x = 0; x < w; x++)
				{
					raw.WriteByte(r);
					raw.WriteByte(g);
					raw.WriteByte(b);
				}
			}
			var packed = new MemoryStream();
			using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true))
				raw.WriteTo(z);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(png, "IHDR", BigEndian(w).Concat(BigEndian(h)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
			Chunk(png, "IDAT", packed.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte[] BigEndian(int v)
		{
			return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
		}

		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = Encoding.ASCII.GetBytes(type);
			s.Write(BigEndian(data.Length));
			s.Write(head);
			s.Write(data);
			uint crc = 0xFFFFFFFF;
			foreach (byte x in head.Concat(data))
			{
				crc ^= x;
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			s.Write(BigEndian((int)~crc));
		}
	}
}
