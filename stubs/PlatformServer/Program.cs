// Stand-in for the web game platform's API server that the dr* client calls (profiles, leaderboards, data store,
// achievements, host name lookup): HTTPS on 127.0.0.1 with a self-signed certificate, state in memory from seed.json.
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json.Nodes;

namespace PlatformServer;

public static class Server
{
	// Port 0 picks a free one; app.Urls holds the bound URL.
	public static WebApplication Start(int port)
	{
		var b = WebApplication.CreateBuilder();
		b.Logging.ClearProviders();
		using var key = ECDsa.Create();
		var req = new CertificateRequest("CN=127.0.0.1", key, HashAlgorithmName.SHA256);
		var san = new SubjectAlternativeNameBuilder();
		san.AddIpAddress(IPAddress.Loopback);
		req.CertificateExtensions.Add(san.Build());
		using var made = req.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
		var cert = X509CertificateLoader.LoadPkcs12(made.Export(X509ContentType.Pfx), null);
		b.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, port, l => l.UseHttps(cert)));
		var app = b.Build();
		var api = new Api(JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json"))).AsObject());
		app.MapGet("/api/ip/resolve/hostname/{name}", (string name) => "127.0.0.1");
		app.MapPost("/api/{group}/{name}", async (HttpContext c, string group, string name) =>
		{
			var form = c.Request.HasFormContentType ? await c.Request.ReadFormAsync() : FormCollection.Empty;
			lock (api) return Results.Text(api.Call(group + "/" + name, c.Request.Headers.Authorization, form), "application/json");
		});
		app.StartAsync().GetAwaiter().GetResult();
		Console.WriteLine("Platform API stand-in at " + app.Urls.First() + "/api/");
		return app;
	}

	static void Main(string[] args)
	{
		int i = Array.IndexOf(args, "--port");
		Start(i >= 0 ? int.Parse(args[i + 1]) : args.Length > 0 ? int.Parse(args[0]) : 5443).WaitForShutdown();
	}
}

class Api
{
	readonly JsonObject s;
	readonly Dictionary<int, string> saved = new();

	public Api(JsonObject seed)
	{
		s = seed;
		foreach (var p in s["saved"].AsObject()) saved[int.Parse(p.Key)] = p.Value.ToJsonString();
	}

	JsonArray A(string list) => s[list].AsArray();
	JsonObject Find(string list, int id) => A(list).FirstOrDefault(o => (int)o["id"] == id)?.AsObject();
	static string Error(string m) => new JsonObject { ["dRError"] = new JsonObject { ["message"] = m } }.ToJsonString();
	static string Sha1(string t) => Convert.ToHexStringLower(SHA1.HashData(Encoding.UTF8.GetBytes(t)));

	// An achievement the user holds, with the date it was awarded.
	JsonArray Awarded(int uid) => new JsonArray(A("awards").Where(w => (int)w["userId"] == uid).Select(w =>
	{
		var a = Find("achievements", (int)w["achievementId"]).DeepClone();
		a["date"] = (string)w["date"];
		return a;
	}).ToArray());

	JsonObject Profile(JsonObject u, string platform)
	{
		int id = (int)u["id"];
		var p = new JsonObject { ["id"] = id, ["username"] = (string)u["username"], ["email"] = (string)u["email"],
			["regDate"] = (string)u["regDate"], ["gamerScore"] = Awarded(id).Sum(a => (int)a["points"]) };
		var pp = u["platformProfiles"]?[platform];
		if (pp != null) p["platform_profile"] = new JsonArray(pp.DeepClone());
		return new JsonObject { ["profile"] = p };
	}

	List<JsonObject> Ranked(JsonObject lb) => lb["scores"].AsArray().OrderByDescending(e => (int)e["score"]).Select((e, i) =>
	{
		var x = e.DeepClone().AsObject();
		x["rank"] = i + 1;
		x["username"] = (string)Find("users", (int)e["userId"])["username"];
		return x;
	}).ToList();

	public string Call(string path, string auth, IFormCollection f)
	{
		string Get(string k) => f[k].ToString();
		int Int(string k) => int.TryParse(f[k], out int v) ? v : 0;
		JsonObject me = null;
		if (auth != null && auth.StartsWith("Basic "))
		{
			string[] up = Encoding.UTF8.GetString(Convert.FromBase64String(auth[6..])).Split(':', 2);
			me = A("users").FirstOrDefault(u => (string)u["username"] == up[0] && (string)u["password"] == up[^1])?.AsObject();
		}
		if (me == null) return Error("Unknown user or wrong password.");
		// Each request signs secret + version + its other fields' values, ordered by field name.
		string secret = (string)s["versions"][Get("_versionId")];
		string signed = secret + Get("_versionId") + string.Concat(f.Keys.Where(k => k[0] != '_').OrderBy(k => k, StringComparer.Ordinal).Select(Get));
		if (secret == null || Sha1(signed) != Get("_sig")) return Error("Invalid version id or signature.");
		int myId = (int)me["id"], uid = Int("userId"), achId = Int("achievementId");
		JsonObject user = Find("users", uid), lb = Find("leaderboards", Int("id")), ach = Find("achievements", achId);
		string noUser = Error("No user with id " + uid + "."), noAch = Error("No achievement with id " + achId + ".");
		switch (path)
		{
			case "profiles/get-my-profile": return Profile(me, Get("platform")).ToJsonString();
			case "profiles/get-profile": return user == null ? noUser : Profile(user, Get("platform")).ToJsonString();
			case "leaderboard/get-leaderboard-info":
				if (lb == null) return "false";
				var info = lb.DeepClone().AsObject();
				info.Remove("scores");
				return info.ToJsonString();
			case "leaderboard/get-top-page":
				return lb == null ? Error("No leaderboard with id " + Int("id") + ".") : new JsonArray(Ranked(lb).Take(Int("pageSize")).ToArray()).ToJsonString();
			case "leaderboard/post-score":
				if (lb == null) return "false";
				if (uid < 1) uid = myId;
				if (Find("users", uid) == null) return JsonValue.Create("No user with id " + uid + ".").ToJsonString();
				var scores = lb["scores"].AsArray();
				scores.Remove(scores.FirstOrDefault(e => (int)e["userId"] == uid));
				scores.Add(new JsonObject { ["userId"] = uid, ["score"] = Int("score"), ["val1"] = Get("val1"), ["val2"] = Get("val2"), ["val3"] = Get("val3") });
				var ranked = Ranked(lb);
				int at = ranked.FindIndex(e => (int)e["userId"] == uid), from = Math.Max(0, at - Int("pageUp"));
				return new JsonObject { ["rank"] = at + 1, ["pagedRank"] = new JsonArray(ranked.Skip(from).Take(at - from + Int("pageDown") + 1).ToArray()) }.ToJsonString();
			case "datastore/save": saved[myId] = Get("data"); return "1";
			case "datastore/get": return saved.GetValueOrDefault(myId, "");
			case "datastore/save-by-id":
				if (user == null) return noUser;
				saved[uid] = Get("data");
				return "1";
			case "datastore/get-by-id": return user == null ? noUser : saved.GetValueOrDefault(uid, "");
			case "achievements/award":
				if (ach == null) return noAch;
				if (!Awarded(myId).Any(a => (int)a["id"] == achId))
					A("awards").Add(new JsonObject { ["userId"] = myId, ["achievementId"] = achId, ["date"] = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss") });
				return Awarded(myId).First(a => (int)a["id"] == achId).ToJsonString();
			case "achievements/get-my-achievements": return Awarded(myId).ToJsonString();
			case "achievements/get-achievements": return user == null ? noUser : Awarded(uid).ToJsonString();
			case "achievements/get-achievement": return ach == null ? noAch : ach.ToJsonString();
		}
		return Error("Unknown call " + path + ".");
	}
}
