// Stand-in for the game's server, which is not rebuilt: a small HTTP program on 127.0.0.1 that answers the endpoints
// the game's ServerRequest.sendRequest names, each answer built from the request's form fields and the data files of
// its data folder (Data/ beside the program). Keys hidden behind C.R(n) are the same opaque keys the game uses.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer {

	/// <summary>A request as received: its endpoint (the path's first segment), the rest of its path, its fields.</summary>
	public class Request {
		public string endpoint;
		public string path;
		public Dictionary<string, string> fields = new Dictionary<string, string>();

		public string Field(string name) {
			string value;
			return fields.TryGetValue(name, out value) ? value : null;
		}
	}

	public class Server {
		// The odds request's fields and reply's keys (OddService).
		const string MACHINE_TYPE = "c56885", TABLE_TYPE = "c56908", HAS_BONUS = "c56964", SIDE_EXPERIENCES = "c57008";
		const string ODDS = "c57109", ODDS_TYPES = "c57126", REELS = "c57153", TYPE = "c57190", DURATION = "c57207";
		const string ITEM_ODDS = "c57240", SACK = "c57334", NAME = "c33422", ODDS_ID = "c55245";
		/// <summary>The order of a reel's weights in the reply.</summary>
		static readonly string[] SYMBOLS = { "NORMAL_1", "NORMAL_2", "NORMAL_3", "NORMAL_4", "NORMAL_5", "NORMAL_6", "NORMAL_7",
			"NORMAL_8", "SCATTER", "BONUS", "WILD", "JACKPOT" };

		/// <summary>Each endpoint's handler. An answer is sent as is when it is a byte[] or a string, as JSON otherwise;
		/// null answers 404.</summary>
		readonly Dictionary<string, Func<Request, object>> handlers;
		readonly HttpListener listener = new HttpListener();
		readonly string dataDir;
		/// <summary>The uploaded preferences (the JSON array as sent), by device.</summary>
		readonly Dictionary<string, string> preferences = new Dictionary<string, string>();

		public string url { get; private set; }
		/// <summary>Every request received, in order: reports and purchase validations are recorded here.</summary>
		public readonly List<Request> requests = new List<Request>();

		Server(string dataDir) {
			this.dataDir = dataDir;
			handlers = new Dictionary<string, Func<Request, object>> {
				{ "c57039", Odds },
				{ "get-promo-status", PromoStatus },
				{ "get_player_preferences", PlayerPreferences },
				{ "validate-purchase", ValidatePurchase },
				{ "get-promotion", Promotion },
				{ "get-interstitial", Interstitial },
				{ "get-more-games", MoreGames },
				{ "files", DataFile },
				{ "assetbundle_url", AssetBundleUrl },
				{ "bundles", Bundle },
			};
		}

		/// <summary>GameServer PORT [DATA_DIR]: serves until stopped, on a free port when PORT is 0; prints its address.</summary>
		static void Main(string[] args) {
			Server server = Start(args.Length > 0 ? int.Parse(args[0]) : 0, args.Length > 1 ? args[1] : null);
			Console.WriteLine(server.url);
			Thread.Sleep(Timeout.Infinite);
		}

		/// <summary>Serves on 127.0.0.1:port (a free port when 0) from dataDir (null: Data/ beside the program).</summary>
		public static Server Start(int port, string dataDir) {
			if (port == 0) {
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			var server = new Server(dataDir ?? Path.Combine(AppContext.BaseDirectory, "Data"));
			server.url = "http://127.0.0.1:" + port;
			server.listener.Prefixes.Add(server.url + "/");
			server.listener.Start();
			new Thread(server.Serve) { IsBackground = true }.Start();
			return server;
		}

		public void Stop() {
			listener.Close();
		}

		void Serve() {
			while (true) {
				HttpListenerContext context;
				try {
					context = listener.GetContext();
				} catch (Exception) {
					return;
				}
				Answer(context);
			}
		}

		void Answer(HttpListenerContext context) {
			string[] path = context.Request.Url.AbsolutePath.Trim('/').Split('/', 2);
			var request = new Request { endpoint = path[0], path = path.Length > 1 ? path[1] : "" };
			using (var reader = new StreamReader(context.Request.InputStream)) {
				foreach (string form in new[] { context.Request.Url.Query.TrimStart('?'), reader.ReadToEnd() }) {
					var fields = HttpUtility.ParseQueryString(form);
					foreach (string key in fields.AllKeys.Where(k => k != null)) request.fields[key] = fields[key];
				}
			}
			lock (requests) requests.Add(request);
			object answer;
			Func<Request, object> handler;
			try {
				answer = handlers.TryGetValue(request.endpoint, out handler) ? handler(request) : null;
				context.Response.StatusCode = answer == null ? 404 : 200;
			} catch (Exception e) {
				answer = e.Message;
				context.Response.StatusCode = 500;
			}
			byte[] body = answer as byte[] ?? Encoding.UTF8.GetBytes(answer as string ?? (answer == null ? "not found" : JsonConvert.SerializeObject(answer)));
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}

		JObject Data(string name) {
			return JObject.Parse(File.ReadAllText(Path.Combine(dataDir, name)));
		}

		/// <summary>The first set of odds.json whose "when" fields all equal the request's, shaped for the machine: one weight
		/// row per reel of its table (a set's last row serves the reels past its rows), no bonus on a machine without one,
		/// and the side-experience odds of the names the request gives.</summary>
		object Odds(Request request) {
			JObject data = Data("odds.json");
			JObject set = data["sets"].Children<JObject>().First(s => ((JObject)s["when"]).Properties().All(p => request.Field(p.Name) == (string)p.Value));
			string table = request.Field(TABLE_TYPE);
			string[] sizes = table.Substring(table.IndexOf('_') + 1).Split('X');
			int reels = sizes.Length == 2 ? int.Parse(sizes[1]) : sizes.Length;
			bool bonus = request.Field(HAS_BONUS) != "False";
			var types = new JArray();
			foreach (JObject type in set["types"]) {
				JArray rows = (JArray)type["reels"];
				var entry = new JObject {
					[TYPE] = type["type"],
					[DURATION] = type["spins"],
					[REELS] = new JArray(Enumerable.Range(0, reels).Select(reel => {
						JToken row = rows[Math.Min(reel, rows.Count - 1)];
						return new JArray(SYMBOLS.Select(s => s == "BONUS" && !bonus ? 0 : (int?)row[s] ?? 0));
					}))
				};
				if (type["sack"] != null) entry[SACK] = type["sack"];
				types.Add(entry);
			}
			JToken sideOdds = data["sideExperiences"] ?? new JObject();
			var sides = (request.Field(SIDE_EXPERIENCES) ?? "").Split(',').Where(n => sideOdds[n] != null).Select(n => {
				var side = new JObject { [NAME] = n };
				side.Merge(sideOdds[n]);
				return side;
			});
			return new JObject {
				[ODDS] = new JObject { [ODDS_TYPES] = types },
				[ITEM_ODDS] = new JArray(Enumerable.Range(0, reels).Select(reel => set["items"] ?? new JObject())),
				[SIDE_EXPERIENCES] = new JArray(sides),
				[ODDS_ID] = set["id"] + "-" + table
			};
		}

		/// <summary>The no-coins offer of promo.json: its packs, and its image as a file of this server.</summary>
		object PromoStatus(Request request) {
			JObject promo = Data("promo.json");
			JArray packs = (JArray)promo["packs"];
			return new JObject { ["success"] = packs.Count > 0, ["active"] = packs, ["promo_img"] = FileUrl(promo["image"]) };
		}

		/// <summary>With a "depot": keeps those entries for the device; without: gives back the device's entries ([] if none).
		/// A device is its hardware id: its stored DeviceId is among the entries a fresh install gets back.</summary>
		object PlayerPreferences(Request request) {
			string device = request.Field("device_unique_id");
			string depot = request.Field("depot"), stored;
			lock (preferences) {
				if (depot == null) return preferences.TryGetValue(device, out stored) ? stored : "[]";
				preferences[device] = depot;
			}
			return new JObject { ["success"] = true };
		}

		/// <summary>The report is recorded with the requests; no purchase is ever valid here.</summary>
		object ValidatePurchase(Request request) {
			return new JObject { ["success"] = false };
		}

		/// <summary>The placement's offer in promotions.json: a coin pack offer ("pack") or a sale, with its image.</summary>
		object Promotion(Request request) {
			JObject offer = Promotions("promotions", request.Field("placement"));
			if (offer == null) return new JObject { ["success"] = false };
			var reply = new JObject { ["success"] = true, ["type"] = offer["type"], ["promo_img"] = FileUrl(offer["image"]) };
			if (offer["pack"] != null) reply["data"] = offer["pack"];
			return reply;
		}

		/// <summary>The placement's house interstitial in promotions.json: its image, its link and how long it shows.</summary>
		object Interstitial(Request request) {
			JObject ad = Promotions("interstitials", request.Field("placement"));
			if (ad == null) return new JObject { ["success"] = false };
			return new JObject { ["success"] = true, ["image_url"] = FileUrl(ad["image"]), ["ad_url"] = ad["url"], ["duration"] = ad["duration"] };
		}

		/// <summary>The more-games wall in promotions.json: its games with their images, and the app of its in-play ad with
		/// the icon file as base64 PNG.</summary>
		object MoreGames(Request request) {
			JObject wall = Promotions("moreGames", null);
			if (wall == null) return new JObject { ["success"] = false };
			var reply = new JObject {
				["success"] = true,
				["background"] = FileUrl(wall["background"]),
				["games"] = new JArray(wall["games"].Select(g => new JObject { ["name"] = g["name"], ["image"] = FileUrl(g["image"]), ["url"] = g["url"] }))
			};
			JToken inPlay = wall["inPlay"];
			if (inPlay != null) {
				string icon = Path.Combine(dataDir, "files", Path.GetFileName((string)inPlay["icon"]));
				reply["in_play"] = new JObject { ["name"] = inPlay["name"], ["icon"] = Convert.ToBase64String(File.ReadAllBytes(icon)) };
			}
			return reply;
		}

		/// <summary>A part of promotions.json, or its entry for the placement; null if there is none.</summary>
		JObject Promotions(string part, string placement) {
			if (!File.Exists(Path.Combine(dataDir, "promotions.json"))) return null;
			JToken section = Data("promotions.json")[part];
			return (placement == null || section == null ? section : section[placement]) as JObject;
		}

		/// <summary>Where the bundle the request names is served (its url ends in "&lt;name&gt;_assetBundle").</summary>
		object AssetBundleUrl(Request request) {
			return new JObject { ["assetbundle_url"] = url + "/bundles/" + Uri.EscapeDataString(request.Field("bundleName")) + "_assetBundle" };
		}

		/// <summary>An asset bundle: a zip of the data folder's bundles/&lt;name&gt;/, laid out like the game's Resources
		/// (entries start with &lt;name&gt;/).</summary>
		object Bundle(Request request) {
			string name = Path.GetFileName(request.path);
			name = name.EndsWith("_assetBundle") ? name.Substring(0, name.Length - "_assetBundle".Length) : name;
			string folder = Path.Combine(dataDir, "bundles", name);
			if (name.Length == 0 || !Directory.Exists(folder)) return null;
			using (var zip = new MemoryStream()) {
				ZipFile.CreateFromDirectory(folder, zip, CompressionLevel.Fastest, true);
				return zip.ToArray();
			}
		}

		/// <summary>Where DataFile serves a file of the data folder's files/.</summary>
		string FileUrl(JToken name) {
			return url + "/files/" + name;
		}

		/// <summary>A file of the data folder's files/ (the promotion image).</summary>
		object DataFile(Request request) {
			string file = Path.Combine(dataDir, "files", Path.GetFileName(request.path));
			return File.Exists(file) ? File.ReadAllBytes(file) : null;
		}
	}
}
