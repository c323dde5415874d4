// Stand-in for the game's API server on 127.0.0.1: answers the client's signed form POSTs at /api/<path> from accounts kept in
// memory, and the match server's POSTs at /match/result (a race's coins). Game data comes from the repo's Resources/ files and
// from its own database, data.json (egg prices, invitation rewards, the tutorial's present, ...): every price, reward and
// limit it applies is named there, none in this code, and it has no odds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using static Common;

namespace StandIn;

// Inside the namespace, so that these win over the game's global JsonObject and JsonArray.
using System.Text.Json.Nodes;

public class ApiServer
{
	class Account
	{
		public string uid, secret, session = "", acc = "", pwd = "", fb = "";
		public bool isSetup;
		public JsonObject user;
		public List<int> outlooks = new List<int>(), friends = new List<int>(), requests = new List<int>();
		public JsonArray redeems = new JsonArray(), gifts = new JsonArray();
		public int lastLoginDay = -1, loginBonusDay;
	}

	// Thrown to answer with this result and data: the transport's not-sync result where the stored user can't do what the
	// request asks (too few coins or diamonds, an achievement not completed), or an error code.
	class Refusal : Exception
	{
		public readonly string result;
		public readonly JsonNode data;

		public Refusal(string result, JsonNode data)
		{
			this.result = result;
			this.data = data;
		}
	}

	static readonly string[] open = { "/data/get/all", "/data/get/outlook", "/data/get/purchase", "/data/get/translation", "/user/newAccount", "/user/login", "/user/acc/validate", "/facebook/login" };
	static readonly string[] hidden = { "uid", "coins", "diamonds", "fairyEggs", "qualityEggs", "isTutorial", "starterPackAvailable", "fairies", "mineSlots" };
	readonly List<Account> accounts = new List<Account>();
	readonly HashSet<string> claimedTokens = new HashSet<string>();
	// The database (data.json) and seconds added to the real time: a test may set the season's end or move the clock.
	public readonly JsonObject db;
	public int clockOffset;
	readonly JsonObject prod, look;
	List<KeyValuePair<string, string>> form;
	Account me;
	int rewardIds;

	public static void Main(string[] args)
	{
		new ApiServer(args.Length > 0 ? int.Parse(args[0]) : 5080, args.Length > 1 ? args[1] : "Resources");
		Thread.Sleep(Timeout.Infinite);
	}

	public ApiServer(int port, string resourcesFolder)
	{
		db = Load(Path.Combine(AppContext.BaseDirectory, "data.json"));
		prod = Directory.GetFiles(resourcesFolder, "*.json").Select(Load).First(d => (string)d["$type"] == "RSProductionData");
		look = Load(Path.Combine(resourcesFolder, "OutlookData.json"));
		var listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(() => { try { while (true) Serve(listener.GetContext()); } catch (HttpListenerException) { } catch (ObjectDisposedException) { } }) { IsBackground = true }.Start();
		Console.WriteLine("API server stand-in on http://127.0.0.1:" + port);
	}

	static JsonObject Load(string file)
	{
		if (File.Exists(file))
			return (JsonObject)JsonNode.Parse(File.ReadAllText(file), null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip });
		Console.WriteLine("missing " + file);
		return new JsonObject();
	}

	void Serve(HttpListenerContext c)
	{
		string path = c.Request.Url.AbsolutePath, result = "1";
		JsonNode data;
		try
		{
			form = new StreamReader(c.Request.InputStream).ReadToEnd().Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2))
				.Select(p => new KeyValuePair<string, string>(WebUtility.UrlDecode(p[0]), p.Length > 1 ? WebUtility.UrlDecode(p[1]) : "")).ToList();
			me = accounts.Find(a => a.session != "" && a.uid == P("uid") && a.session == P("session"));
			if (c.Request.HttpMethod != "POST")
				data = null;
			else if (path == "/match/result")
			{
				// Only the match server (stubs/Photon) calls it: the coins a player took in a race go to its stored user.
				me = ByKey(N(P("searchKey")));
				data = me == null ? Error(ErrorCode.INVALID_REQUEST) : Gain("coins", N(P("coins")));
			}
			else if (!path.StartsWith("/api/"))
				data = null;
			else if (P("s") != Sign())
			{
				result = "2";
				data = "signature s does not match the parameters";
			}
			else if (me == null && !open.Contains(path.Substring(4)))
			{
				result = "4";
				data = "no such session";
			}
			else
				data = Handle(path.Substring(4));
		}
		catch (Refusal e)
		{
			result = e.result;
			data = e.data;
		}
		catch (Exception e)
		{
			Console.WriteLine(e);
			result = "0";
			data = e.Message;
		}
		Console.WriteLine(c.Request.HttpMethod + " " + path + " -> " + (data == null ? "404" : result + " " + (data as JsonObject)?["errorCode"]));
		c.Response.StatusCode = data == null ? 404 : 200;
		c.Response.ContentType = "application/json";
		var bytes = Encoding.UTF8.GetBytes(new JsonObject { ["result"] = result, ["data"] = data }.ToJsonString(new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
		c.Response.OutputStream.Write(bytes);
		c.Response.Close();
	}

	string P(string key) { return form.Where(p => p.Key == key).Select(p => p.Value).FirstOrDefault(); }

	// The client's signature (HTTP.ApiURL.v): MD5 of the first 6 characters of every non-empty value, in the order sent.
	string Sign()
	{
		var text = string.Concat(form.Where(p => p.Key != "s" && p.Value != "").Select(p => p.Value.Substring(0, Math.Min(6, p.Value.Length))));
		return Convert.ToHexStringLower(MD5.HashData(Encoding.Default.GetBytes(text)));
	}

	JsonNode Handle(string path)
	{
		var u = me?.user;
		switch (path)
		{
			case "/data/get/all":
			{
				var all = (JsonObject)db["all"].DeepClone();
				all["characterList"] = new JsonArray(Arr(prod, "characterSettingPresets").Select(p =>
				{
					var d = DefaultOutlook(CharId(p["characterId"], true));
					return (JsonNode)new JsonObject { ["characterId"] = CharId(p["characterId"], true), ["price"] = N(d?["price"]), ["defaultUpperId"] = N(d?["defaultUpperPart"]), ["defaultLowerId"] = N(d?["defaultLowerPart"]), ["isAvailable"] = true };
				}).ToArray());
				all["outlook"] = Outlooks();
				all["purchase"] = Purchase();
				return all;
			}
			case "/data/get/outlook": return Outlooks();
			case "/data/get/purchase": return Purchase();
			case "/data/get/translation": return new JsonObject { ["translationList"] = db["translationList"]?.DeepClone() ?? new JsonArray() };
			case "/user/newAccount": return Credentials(NewAccount());
			case "/user/login":
			{
				me = accounts.Find(a => a.uid == P("uid") && a.secret == P("secret"));
				if (me == null)
					return Error(1, "uid or secret");
				me.session = Guid.NewGuid().ToString("N");
				if (!me.isSetup)
					return new JsonObject { ["session"] = me.session, ["isSetup"] = false };
				ApplyPending();
				// The day's first login: the next day of the login bonuses when the last login was yesterday (else the first),
				// credited, and the announcements. The waiting gifts are credited and sent once.
				int today = Now() / 86400;
				bool firstToday = me.lastLoginDay != today;
				var bonuses = Arr(db["all"], "loginBonus");
				if (firstToday)
				{
					me.loginBonusDay = me.lastLoginDay == today - 1 ? me.loginBonusDay % bonuses.Count + 1 : 1;
					Credit(N(bonuses[me.loginBonusDay - 1]["bonusType"]), N(bonuses[me.loginBonusDay - 1]["bonusValue"]));
				}
				me.lastLoginDay = today;
				var gifts = me.gifts;
				me.gifts = new JsonArray();
				foreach (var gift in gifts)
					Credit(N(gift["rewardType"]), N(gift["rewardValue"]), N(gift["rewardValue2"]));
				// A season that has ended since the account's last login: its rank, and the account joins the new season.
				var league = League();
				var rank = Obj(me.user, "rank");
				JsonObject newLeague = null;
				if (N(rank["season"]) < N(league["season"]))
				{
					newLeague = new JsonObject { ["fromSeason"] = N(rank["season"]), ["fromPoint"] = N(rank["currentPoint"]), ["rewards"] = new JsonArray() };
					rank["season"] = N(league["season"]);
				}
				var r = UserReply();
				r["session"] = me.session;
				r["isSetup"] = true;
				r["ownedOutlooks"] = Ints(me.outlooks);
				r["friends"] = SimpleUsers(me.friends);
				r["friendRequests"] = SimpleUsers(me.requests);
				r["rewards"] = gifts;
				r["dailyUpdateCounter"] = 86400 - Now() % 86400;
				r["loginBonus"] = me.loginBonusDay;
				r["currentLoginBonus"] = firstToday;
				r["announcements"] = firstToday ? db["announcements"]?.DeepClone() ?? new JsonArray() : new JsonArray();
				r["leagueSetting"] = league;
				if (newLeague != null)
					r["newLeague"] = newLeague;
				r["redeemRecordCount"] = me.redeems.Count;
				return r;
			}
			case "/user/acc/validate":
			{
				var a = accounts.Find(x => x.acc != "" && x.acc == P("acc"));
				if (string.IsNullOrEmpty(P("acc")) || string.IsNullOrEmpty(P("pwd")))
					return Error(ErrorCode.INVALID_REQUEST);
				return a == null ? Error(ErrorCode.ACCOUNT_CAN_OPEN) : a.pwd != P("pwd") ? Error(ErrorCode.ACCOUNT_INCORRECT) : Credentials(a);
			}
			case "/user/acc/setup":
				if (string.IsNullOrEmpty(P("acc")) || string.IsNullOrEmpty(P("pwd")))
					return Error(ErrorCode.INVALID_REQUEST);
				if (me.acc != "")
					return Error(ErrorCode.ACCOUNT_ALREADY_EXIST);
				if (accounts.Any(a => a.acc == P("acc")))
					return Error(ErrorCode.ACCOUNT_NAME_EXIST);
				me.acc = P("acc");
				me.pwd = P("pwd");
				return new JsonObject();
			case "/user/setup":
			{
				int key = N(P("invitationKey"));
				if (me.isSetup || (P("acc") ?? "") != "" && accounts.Any(a => a != me && a.acc == P("acc")))
					return Error(ErrorCode.ACCOUNT_ALREADY_EXIST);
				if (!NameFree(P("name")))
					return Error(ErrorCode.INVALID_NAME);
				if (key != 0 && (ByKey(key) == null || ByKey(key) == me))
					return Error(ErrorCode.INVITATION_CODE_INVALID);
				if ((P("acc") ?? "") != "")
				{
					me.acc = P("acc");
					me.pwd = P("pwd");
				}
				u["name"] = P("name");
				u["defaultCharacter"] = CharId(P("characterId"));
				Character(N(u["defaultCharacter"]))["unlocked"] = true;
				me.isSetup = true;
				if (key != 0)
				{
					Gift(me, N(db["all"]?["inviteeReward"]));
					Gift(ByKey(key), N(db["all"]?["inviterReward"]));
				}
				return new JsonObject();
			}
			case "/user/refresh": return UserReply();
			case "/user/rename":
				if (!NameFree(P("newName")))
					return Error(ErrorCode.INVALID_NAME);
				// Free only where the name is being fixed: the stored one is not valid by the game's own rule.
				if (new GameName(S(u["name"])).isValid)
					Pay("diamonds", N(db["all"]?["config"]?["renameGems"]));
				u["name"] = P("newName");
				return UserReply();
			case "/user/tutorial/done":
				// Finished, not skipped: the tutorial's present from data.json, once.
				if (P("finished") == "True" && (bool)u["isTutorial"])
					foreach (var reward in Arr(db, "tutorialPresent"))
						Credit(N(reward["rewardType"]), N(reward["rewardValue"]), N(reward["rewardValue2"]));
				u["isTutorial"] = false;
				return UserReply();
			case "/user/character/edit":
			case "/battle/match":
				ApplyPending();
				return UserReply();
			case "/user/character/unlock":
			{
				var character = Character(CharId(P("characterId")));
				if (!(bool)character["unlocked"])
					Pay("coins", N(DefaultOutlook(CharId(P("characterId")))?["price"]));
				character["unlocked"] = true;
				return UserReply();
			}
			case "/user/character/upgrade":
			{
				var character = Character(CharId(P("characterId")));
				var preset = Arr(prod, "characterSettingPresets").FirstOrDefault(p => CharId(p["characterId"], true) == CharId(P("characterId")));
				PayLevel(At(Arr(preset, "levelSettings"), N(character["level"]))?["upgradePrice"]);
				Add(character, "level", 1);
				return UserReply();
			}
			case "/user/fairy/draw":
			{
				Add(u, P("eggType") == "1" ? "qualityEggs" : "fairyEggs", -1);
				int fairyId = N(Arr(prod, "fairyPresets").FirstOrDefault()?["fairyId"]);
				Add(Obj(u, "fairies"), fairyId.ToString(), 1);
				var r = UserReply();
				r["drawedFairies"] = new JsonObject { ["fairyId"] = fairyId, ["drawQuantity"] = 1 };
				return r;
			}
			case "/user/fairy/purchase":
			{
				var egg = Arr(db, "eggs").ElementAtOrDefault(N(P("eggType")));
				if (egg == null)
					return Error(ErrorCode.INVALID_REQUEST);
				bool package = P("isPackage") == "True";
				Pay(S(egg["currency"]), N(egg[package ? "packagePrice" : "price"]));
				Add(u, S(egg["eggs"]), package ? N(egg["package"]) : 1);
				return UserReply();
			}
			case "/user/item/upgrade":
			{
				var item = Item(N(P("itemId")));
				PayLevel(At(Arr(ItemPreset(N(P("itemId"))), "levelSettings"), N(item["level"]))?["price"]);
				Add(item, "level", 1);
				return UserReply();
			}
			case "/user/item/reforge":
			{
				var item = Item(N(P("itemId")));
				int reforge = N(P("reforgeId"));
				if (!item["reforgeUnlocked"].AsArray().Any(x => N(x) == reforge))
				{
					Pay("coins", N(Arr(ItemPreset(N(P("itemId"))), "reforgeSettings").ElementAtOrDefault(reforge - 1)?["price"]));
					item["reforgeUnlocked"].AsArray().Add(reforge);
				}
				item["reforgeSelected"] = reforge;
				return UserReply();
			}
			case "/user/outlook/unlock":
			{
				if (!me.outlooks.Contains(N(P("outlookId"))))
				{
					var part = Arr(look, "partsDatas").FirstOrDefault(p => N(p["id"]) == N(P("outlookId")));
					Pay(Currency(part), N(part?["cost"]));
					me.outlooks.Add(N(P("outlookId")));
				}
				var r = UserReply();
				r["ownedOutlooks"] = Ints(me.outlooks);
				return r;
			}
			case "/user/achievement/claim":
			{
				// [achievementId, completeTime, claimTime, isClaimed]: only a completed one not yet claimed pays its preset's reward.
				var achievement = Arr(u, "achievements").FirstOrDefault(x => N(x[0]) == N(P("achievementId")))?.AsArray();
				if (achievement == null || N(achievement[1]) == 0 || (bool)achievement[3])
					throw new Refusal("3", "the achievement is not completed or already claimed");
				var preset = Arr(prod, "achievementPresets").FirstOrDefault(p => N(p["achievementId"]) == N(P("achievementId")));
				Credit(N(preset?["rewardTypeId"]), N(preset?["rewardValue"]));
				achievement[2] = Now();
				achievement[3] = true;
				return UserReply();
			}
			case "/user/jewel/mount":
				Jewel()[2] = N(P("outlookId"));
				return new JsonObject();
			case "/user/jewel/unmount":
				if (P("useGem") == "True")
					Jewel()[2] = 0;
				else
					Arr(u, "jewels", true).Remove(Jewel());
				return new JsonObject();
			case "/user/jewel/sell":
				Arr(u, "jewels", true).Remove(Jewel());
				return new JsonObject();
			case "/user/mine/unlock":
				MineSlot(0)["isUnlocked"] = true;
				return new JsonObject();
			case "/user/mine/start": return new JsonObject { ["mineSlot"] = MineSlot(N(P("typeId"))).DeepClone() };
			case "/user/mine/speedUp":
				MineSlot(N(MineSlot(-1)["mineType"]));
				return new JsonObject();
			case "/user/mine/finish":
			{
				MineSlot(0);
				var jewels = Arr(u, "jewels", true);
				var jewel = new JsonArray(jewels.Select(j => N(j[0])).DefaultIfEmpty(0).Max() + 1, N(Arr(prod, "jewelPresets").FirstOrDefault()?["id"]), 0);
				jewels.Add(jewel);
				return new JsonObject { ["jewel"] = jewel.DeepClone() };
			}
			case "/friend/list": return new JsonObject { ["friends"] = SimpleUsers(me.friends), ["friendRequests"] = SimpleUsers(me.requests) };
			case "/friend/search":
			case "/friend/request/send":
			{
				var t = ByKey(N(P("searchKey")));
				if (t == null || t == me)
					return Error(t == null ? ErrorCode.FRIEND_SEARCH_USER_NOT_EXIST : ErrorCode.FRIEND_CAN_NOT_SEARCH_SELF);
				if (path == "/friend/search")
				{
					var friend = (JsonObject)t.user.DeepClone();
					foreach (var key in hidden)
						friend.Remove(key);
					return new JsonObject { ["friend"] = friend };
				}
				if (!t.friends.Contains(Key(me)) && !t.requests.Contains(Key(me)))
					t.requests.Add(Key(me));
				return new JsonObject();
			}
			case "/friend/request/accept":
			case "/facebook/friend/add":
			{
				var t = path == "/facebook/friend/add" ? accounts.Find(a => a.isSetup && a.fb != "" && a.fb == P("facebookId")) : ByKey(N(P("searchKey")));
				int max = N(db["all"]?["config"]?["friendsMax"]);
				if (t == null || t == me)
					return Error(t == null ? ErrorCode.FRIEND_SEARCH_USER_NOT_EXIST : ErrorCode.FRIEND_CAN_NOT_SEARCH_SELF);
				if (max > 0 && me.friends.Count >= max)
					return Error(ErrorCode.OWN_FRIENDS_IS_FULL);
				if (max > 0 && t.friends.Count >= max)
					return Error(ErrorCode.TAEGET_FRIENDS_IS_FULL);
				foreach (var (a, b) in new[] { (me, t), (t, me) })
				{
					a.requests.Remove(Key(b));
					if (!a.friends.Contains(Key(b)))
						a.friends.Add(Key(b));
				}
				return new JsonObject { ["friend"] = SimpleUser(t) };
			}
			case "/friend/request/reject":
				me.requests.Remove(N(P("searchKey")));
				return new JsonObject();
			case "/friend/remove":
				me.friends.Remove(N(P("searchKey")));
				ByKey(N(P("searchKey")))?.friends.Remove(Key(me));
				return new JsonObject();
			case "/facebook/login":
			{
				if (string.IsNullOrEmpty(P("userToken")))
					return Error(10, "no token");
				var a = accounts.Find(x => x.fb == P("userToken")) ?? NewAccount();
				a.fb = P("userToken");
				a.user["facebookUid"] = a.fb;
				return Credentials(a);
			}
			case "/facebook/bind":
				if (string.IsNullOrEmpty(P("userToken")))
					return Error(10, "no token");
				if (accounts.Any(a => a != me && a.fb == P("userToken")))
					return Error(5, "bound to another account");
				me.fb = P("userToken");
				u["facebookUid"] = me.fb;
				return UserReply();
			case "/facebook/renew":
				if (string.IsNullOrEmpty(P("userToken")))
					return Error(10, "no token");
				return P("userToken") != me.fb ? Error(11, "not the bound token") : new JsonObject();
			case "/league/refresh":
			{
				var ladder = accounts.Where(a => a.isSetup).OrderByDescending(a => N(a.user["rank"]?["currentPoint"])).ToList();
				return new JsonObject { ["leagueSetting"] = League(), ["myLeagues"] = LeagueUsers(ladder.Where(a => a == me || me.friends.Contains(Key(a)))), ["topPlayers"] = LeagueUsers(ladder) };
			}
			case "/battle/report":
			case "/battle/log":
			case "/tapjoy/enable":
				return new JsonObject();
			case "/purchase/coin":
			{
				var product = Arr(db["all"]?["purchase"], "coinList").FirstOrDefault(p => N(p["coinId"]) == N(P("coinId")));
				if (product == null)
					return Error(ErrorCode.INVALID_REQUEST);
				Pay("diamonds", N(product["price"]));
				Add(u, "coins", N(product["coins"]));
				var r = UserReply();
				r["coins"] = N(product["coins"]);
				return r;
			}
			case "/purchase/diamond":
			{
				var product = Arr(db["all"]?["purchase"], "diamondList").FirstOrDefault(p => S(p["thirdPartyProductId"]) == P("thirdPartyProductId") || N(P("diamondId")) != 0 && N(p["diamondId"]) == N(P("diamondId")));
				if (product == null || string.IsNullOrEmpty(P("token")))
					return Error(ErrorCode.INVALID_GOOGLE_PAYMENT_RECEIPT);
				if (!claimedTokens.Add(P("token")))
					return Error(ErrorCode.ALREADY_CLAIMED_GOOGLE_PURCHASE);
				return Gain("diamonds", N(product["diamonds"]));
			}
			case "/tapjoy/claim": return Gain("diamonds", N(P("amount")));
			case "/reward/redeem/claim":
			{
				string code = P("key") + P("pass");
				var redeem = Arr(db, "redeemCodes").FirstOrDefault(x => S(x["code"]) == code);
				if (redeem == null || me.redeems.Any(x => S(x["code"]) == code))
					return Error(ErrorCode.INVALID_REDEEM_CODE);
				var reward = redeem["reward"];
				Credit(N(reward["rewardType"]), N(reward["rewardValue"]), N(reward["rewardValue2"]));
				var record = new JsonObject { ["code"] = code, ["claimTime"] = Now(), ["reward"] = reward.DeepClone() };
				me.redeems.Add(record);
				var r = UserReply();
				r["redeemRecord"] = record.DeepClone();
				return r;
			}
			case "/reward/redeem/getRecord": return new JsonObject { ["redeemRecords"] = me.redeems.DeepClone() };
		}
		return null;
	}

	Account NewAccount()
	{
		var a = new Account { uid = (accounts.Count + 1).ToString(), secret = Guid.NewGuid().ToString("N"), user = (JsonObject)db["newUser"]?.DeepClone() ?? new JsonObject() };
		a.user["uid"] = a.uid;
		a.user["searchKey"] = 100000001 + accounts.Count;
		a.user["name"] = "";
		a.user["characters"] = new JsonArray();
		a.user["items"] = new JsonArray();
		a.user["talents"] ??= new JsonObject();
		accounts.Add(a);
		foreach (var preset in Arr(prod, "characterSettingPresets"))
		{
			var d = DefaultOutlook(CharId(preset["characterId"], true));
			var parts = new[] { "defaultUpperPart", "defaultLowerPart", "defaultHeadpeice", "defaultDecoration", "defaultEffect" }.Select(k => N(d?[k])).Where(id => id > 0).ToList();
			a.outlooks.AddRange(parts.Except(a.outlooks).ToList());
			a.user["characters"].AsArray().Add(new JsonObject { ["characterId"] = CharId(preset["characterId"], true), ["level"] = 1, ["unlocked"] = false, ["outlook"] = string.Join(",", parts) });
		}
		foreach (var preset in Arr(prod, "itemPresets"))
			Item(N(preset["id"]), a.user);
		a.user["defaultCharacter"] = N(a.user["characters"].AsArray().FirstOrDefault()?["characterId"]);
		Obj(a.user, "rank")["season"] = N(League()["season"]);
		return a;
	}

	// The pending edits that /user/login, /battle/match and /user/character/edit carry: character, its outlooks, talents
	// ("id:level,...") and item reforges ("itemId:reforgeId,..."), and the fairy.
	void ApplyPending()
	{
		var u = me.user;
		if (P("characterId") != null)
			u["defaultCharacter"] = CharId(P("characterId"));
		if (P("outlook") != null)
			Character(N(u["defaultCharacter"]))["outlook"] = P("outlook");
		if (P("talent") != null)
			u["talents"] = new JsonObject(Pairs(P("talent")).Select(p => new KeyValuePair<string, JsonNode>(p.Key.ToString(), p.Value)));
		foreach (var p in Pairs(P("item")))
			Item(p.Key)["reforgeSelected"] = p.Value;
		if (P("fairyId") != null)
			u["defaultFairy"] = N(P("fairyId"));
	}

	static IEnumerable<KeyValuePair<int, int>> Pairs(string text)
	{
		return (text ?? "").Split(',').Select(p => p.Split(':')).Where(p => p.Length == 2 && int.TryParse(p[0], out _) && int.TryParse(p[1], out _))
			.Select(p => new KeyValuePair<int, int>(int.Parse(p[0]), int.Parse(p[1])));
	}

	bool NameFree(string name)
	{
		return !string.IsNullOrWhiteSpace(name) && !accounts.Any(a => a != me && a.isSetup && S(a.user["name"]) == name);
	}

	JsonObject Character(int id) { return Find(me.user, "characters", "characterId", id, () => new JsonObject { ["characterId"] = id, ["level"] = 1, ["unlocked"] = false, ["outlook"] = "" }); }

	JsonObject Item(int id, JsonObject user = null) { return Find(user ?? me.user, "items", "itemId", id, () => new JsonObject { ["itemId"] = id, ["level"] = 1, ["reforgeSelected"] = 0, ["reforgeUnlocked"] = new JsonArray() }); }

	// The account's slot the request names; a mineType other than -1 starts it over with that type (0 empties it).
	JsonObject MineSlot(int mineType)
	{
		var slot = Arr(me.user, "mineSlots").FirstOrDefault(x => N(x["mineSlotId"]) == N(P("mineSlotId")))?.AsObject() ?? throw Invalid();
		if (mineType >= 0)
		{
			slot["mineType"] = mineType;
			slot["mineStartTime"] = mineType == 0 ? 0 : Now();
			slot["mineFinishTime"] = mineType == 0 ? 0 : Now();
		}
		return slot;
	}

	JsonArray Jewel() { return Arr(me.user, "jewels").FirstOrDefault(j => N(j[0]) == N(P("jewelUid")))?.AsArray() ?? throw Invalid(); }

	static Refusal Invalid() { return new Refusal("1", Error(ErrorCode.INVALID_REQUEST)); }

	JsonNode DefaultOutlook(int characterId) { return Arr(look, "defaultOutlooks").FirstOrDefault(o => CharId(o["characterId"], true) == characterId); }

	JsonNode ItemPreset(int id) { return Arr(prod, "itemPresets").FirstOrDefault(p => N(p["id"]) == id); }

	// A preset's level setting for a level (from 1), the last one past the end, as the client reads them.
	static JsonNode At(JsonArray levelSettings, int level) { return levelSettings.ElementAtOrDefault(Math.Min(level, levelSettings.Count) - 1); }

	// Takes a price from the stored user; too few answers the transport's not-sync result.
	void Pay(string currency, int price)
	{
		if (N(me.user[currency]) < price)
			throw new Refusal("3", "too few " + currency);
		Add(me.user, currency, -price);
	}

	// A level's price: as the client pays it, 1000 or more in coins, less in diamonds.
	void PayLevel(JsonNode price) { Pay(N(price) >= 1000 ? "coins" : "diamonds", N(price)); }

	// Gives the stored user a reward of a Data.Reward type: 0 diamonds, 1 coins, 2 an outlook, 3 a fairy (count times), 4 quality
	// eggs, 5 fairy eggs.
	void Credit(int type, int value, int count = 0)
	{
		if (type == 2 && !me.outlooks.Contains(value))
			me.outlooks.Add(value);
		else if (type == 3)
			Add(Obj(me.user, "fairies"), value.ToString(), Math.Max(1, count));
		else if (type >= 0 && type != 2)
			Add(me.user, new[] { "diamonds", "coins", "", "", "qualityEggs", "fairyEggs" }[type], value);
	}

	// A gift of diamonds waiting for the account's next login.
	void Gift(Account a, int diamonds) { a.gifts.Add(new JsonObject { ["rewardId"] = ++rewardIds, ["rewardType"] = 0, ["rewardValue"] = diamonds }); }

	static JsonObject Find(JsonObject user, string list, string idKey, int id, Func<JsonObject> create)
	{
		var array = Arr(user, list, true);
		var found = array.FirstOrDefault(x => N(x[idKey]) == id)?.AsObject();
		if (found == null)
			array.Add(found = create());
		return found;
	}

	static JsonArray Arr(JsonNode node, string key, bool create = false)
	{
		if (node?[key] is JsonArray array)
			return array;
		array = new JsonArray();
		if (create)
			node[key] = array;
		return array;
	}

	static JsonObject Obj(JsonObject node, string key) { return node[key] as JsonObject ?? (JsonObject)(node[key] = new JsonObject()); }

	// Adds to a count, which does not go below 0.
	static void Add(JsonObject node, string key, int amount) { node[key] = Math.Max(0, N(node[key]) + amount); }

	static int N(object value) { return int.TryParse(value?.ToString(), out int n) ? n : 0; }

	static string S(JsonNode node) { return node?.ToString() ?? ""; }

	int Now() { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() + clockOffset; }

	// A character id as the API sends it (1-4), a number; a value read from the Resources data is a CharacterId (name or
	// enum value).
	static int CharId(object value, bool isEnum = false)
	{
		string text = value?.ToString() ?? "";
		return isEnum ? (Enum.TryParse(text, out CharacterId c) ? CharacterEnum2CharacterId(c) : 0) : int.TryParse(text, out int id) ? id : 0;
	}

	static int Key(Account a) { return N(a.user["searchKey"]); }

	Account ByKey(int key) { return accounts.Find(a => a.isSetup && Key(a) == key); }

	static JsonObject Error(ErrorCode code) { return Error((int)code, code.ToString()); }

	// A code that Common.ErrorCode does not name is the number the client's API class tests.
	static JsonObject Error(int code, string message) { return new JsonObject { ["errorCode"] = code, ["errorMessage"] = message }; }

	static JsonObject Credentials(Account a) { return new JsonObject { ["uid"] = a.uid, ["secret"] = a.secret }; }

	static JsonArray Ints(IEnumerable<int> values) { return new JsonArray(values.Select(v => (JsonNode)v).ToArray()); }

	JsonObject UserReply() { return new JsonObject { ["user"] = me.user.DeepClone() }; }

	JsonObject Gain(string key, int amount)
	{
		Add(me.user, key, amount);
		var r = UserReply();
		r[key] = amount;
		return r;
	}

	JsonArray SimpleUsers(List<int> keys) { return new JsonArray(keys.Select(ByKey).Where(a => a != null).Select(a => (JsonNode)SimpleUser(a)).ToArray()); }

	// ApiJson.GameApi.SimpleUser; the characters, achievements and jewels strings are those BaseUser arrays as JSON text.
	static JsonArray SimpleUser(Account a)
	{
		var u = a.user;
		var rank = u["rank"];
		return new JsonArray(Key(a), S(u["facebookUid"]), S(u["facebookName"]), S(u["name"]), N(u["exp"]), N(rank?["season"]) + "," + N(rank?["currentPoint"]) + "," + N(rank?["peakPoint"]),
			N(u["defaultFairy"]), Arr(u, "characters").ToJsonString(), N(u["defaultCharacter"]), N(u["lastUpdated"]), N(u["eliteSeason"]), Arr(u, "achievements").ToJsonString(), Arr(u, "jewels").ToJsonString());
	}

	static JsonArray LeagueUsers(IEnumerable<Account> list)
	{
		return new JsonArray(list.Select(a =>
		{
			var u = a.user;
			var rank = u["rank"];
			return (JsonNode)new JsonArray(Key(a), S(u["facebookUid"]), S(u["name"]), N(u["exp"]), N(u["eliteSeason"]), N(rank?["currentPoint"]), N(rank?["peakPoint"]), N(rank?["groupRank"]), N(rank?["groupLifting"]));
		}).ToArray());
	}

	// The season from data.json; once its end time has passed, the next season begins, seasonDays long.
	JsonObject League()
	{
		var league = db["leagueSetting"].AsObject();
		while (N(league["seasonEndTime"]) <= Now())
		{
			league["season"] = N(league["season"]) + 1;
			league["seasonEndTime"] = N(league["seasonEndTime"]) + N(league["seasonDays"]) * 86400;
		}
		return (JsonObject)league.DeepClone();
	}

	// The currency of an OutlookData part's cost.
	static string Currency(JsonNode part) { return S(part?["buyType"]) is "" or "COIN" or "1" ? "coins" : "diamonds"; }

	// Every part of OutlookData with the price, availability and event flag it holds there (priceType 1 is coins).
	JsonObject Outlooks()
	{
		return new JsonObject
		{
			["expireTime"] = Now() + 3600,
			["outlookList"] = new JsonArray(Arr(look, "partsDatas").Select(p => (JsonNode)new JsonObject
			{
				["outlookId"] = N(p["id"]), ["priceType"] = Currency(p) == "coins" ? 1 : 2, ["price"] = N(p["cost"]),
				["isAvailable"] = p["isAvailable"]?.DeepClone() ?? false, ["isEventOutlook"] = p["isEventOutlook"]?.DeepClone() ?? false
			}).ToArray())
		};
	}

	JsonObject Purchase()
	{
		var purchase = db["all"]?["purchase"]?.DeepClone().AsObject() ?? new JsonObject();
		purchase["expireTime"] = Now() + 3600;
		return purchase;
	}
}
