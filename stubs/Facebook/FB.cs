// Stand-in for the Facebook SDK (FB, FBResult, FbDebug, its delegates, Facebook.HttpMethod) answering from a graph held in memory, written for this project's host; not the SDK's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod { GET, POST, DELETE }
}

public delegate void FacebookDelegate(FBResult result);
public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);

public class FBResult
{
	public FBResult(string text, string error = null)
	{
		Text = text;
		Error = error;
	}

	public string Text { get; }
	public string Error { get; }
	public Texture2D Texture { get; set; }
}

public static class FbDebug
{
	public static void Log(string msg) => Debug.Log(msg);
	public static void Warn(string msg) => Debug.LogWarning(msg);
}

public static class FB
{
	static JsonObject graph;
	static string user;
	static int nextId = 100000;
	static readonly List<Action> pending = new List<Action>();
	static Answers answers;

	// The service answers on a later frame, as its requests and dialogs do.
	class Answers : MonoBehaviour
	{
		void Update()
		{
			Action[] due = pending.ToArray();
			pending.Clear();
			foreach (Action a in due) a();
		}
	}

	static void Later(Action answer)
	{
		if (answers == null)
		{
			answers = new GameObject("FB").AddComponent<Answers>();
			UnityEngine.Object.DontDestroyOnLoad(answers.gameObject);
		}
		pending.Add(answer);
	}

	public static JsonObject Graph => graph ??= JsonNode.Parse(File.ReadAllText(Environment.GetEnvironmentVariable("FB_GRAPH") ?? Path.Combine(AppContext.BaseDirectory, "Facebook", "graph.json"))).AsObject();
	public static string AppId => (string)Graph["appId"];
	public static bool IsLoggedIn => user != null;

	public static void Reset()
	{
		graph = null;
		user = null;
		pending.Clear();
	}

	/// <summary>
	/// onHideUnity is never called in this stub, while the SDK calls it when the player is hidden
	/// or shown around a dialog.
	/// </summary>
	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
	{
		_ = Graph;
		Later(() => onInitComplete?.Invoke());
	}

	/// <summary>
	/// The scope is ignored and no dialog shows: the graph's "me" user is logged in on the next
	/// frame, while the SDK asks the person to log in and grant the scope's permissions.
	/// </summary>
	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		Later(() =>
		{
			user = (string)Graph["me"];
			callback?.Invoke(new FBResult(new JsonObject { ["is_logged_in"] = true, ["user_id"] = user, ["access_token"] = "token-" + user }.ToJsonString(Json.options)));
		});
	}

	public static void Logout() => user = null;

	public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
	{
		Later(() => callback?.Invoke(user == null ? new FBResult(null, "An active access token must be used to query information about the current user.") : Answer(query, method, formData)));
	}

	/// <summary>
	/// No dialog shows: recipients are to, or else the user's friends kept by filters and
	/// excludeIds up to maxRecipients, while the SDK lets the person pick them and cancel.
	/// </summary>
	public static void AppRequest(string message, string[] to = null, string filters = "", string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null) => Later(() =>
	{
		if (user == null) { callback?.Invoke(new FBResult(null, "Not logged in")); return; }
		string[] recipients = to ?? Friends(user).Where(f => (filters == null || !filters.Contains("app_users") || Installed(f)) && (excludeIds == null || !excludeIds.Contains(f))).Take(maxRecipients ?? int.MaxValue).ToArray();
		if (recipients.Length == 0) { callback?.Invoke(new FBResult("{\"cancelled\":true}")); return; }
		string id = (nextId++).ToString();
		foreach (string r in recipients)
			List("apprequests").Add(new JsonObject { ["id"] = id + "_" + r, ["from"] = user, ["to"] = r, ["message"] = message, ["title"] = title, ["data"] = data });
		callback?.Invoke(new FBResult(new JsonObject { ["request"] = id, ["to"] = new JsonArray(recipients.Select(r => (JsonNode)r).ToArray()) }.ToJsonString(Json.options)));
	});

	/// <summary>
	/// The post is stored at once with no dialog, and mediaSource, the action arguments, reference
	/// and properties are ignored, while the SDK shows a feed dialog the person can cancel.
	/// </summary>
	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null, FacebookDelegate callback = null) => Later(() =>
	{
		if (user == null) { callback?.Invoke(new FBResult(null, "Not logged in")); return; }
		string id = user + "_" + nextId++;
		List("feed").Add(new JsonObject { ["id"] = id, ["from"] = user, ["to"] = string.IsNullOrEmpty(toId) ? user : toId, ["link"] = link, ["name"] = linkName, ["caption"] = linkCaption, ["description"] = linkDescription, ["picture"] = picture });
		callback?.Invoke(new FBResult(new JsonObject { ["id"] = id }.ToJsonString(Json.options)));
	});

	static JsonArray List(string name) => Graph[name].AsArray();
	static JsonObject Find(string list, string id) => List(list).OfType<JsonObject>().FirstOrDefault(o => (string)o["id"] == id);
	static IEnumerable<string> Friends(string id) => Find("users", id)?["friends"]?.AsArray().Select(f => (string)f) ?? Enumerable.Empty<string>();
	static bool Installed(string id) => (bool?)Find("users", id)?["installed"] == true;
	static FBResult Ok(JsonNode node) => new FBResult(node.ToJsonString(Json.options));
	static JsonObject Data(IEnumerable<JsonNode> items) => new JsonObject { ["data"] = new JsonArray(items.ToArray()) };
	static JsonObject Ref(string id) => new JsonObject { ["id"] = id, ["name"] = (string)Find("users", id)?["name"] };

	static JsonObject User(string id, bool withFriends)
	{
		JsonObject u = new JsonObject { ["id"] = id, ["name"] = (string)Find("users", id)["name"] };
		if (Installed(id)) u["installed"] = true;
		if (withFriends) u["friends"] = Data(Friends(id).Select(f => User(f, false)));
		return u;
	}

	static FBResult Answer(string query, HttpMethod method, Dictionary<string, string> form)
	{
		string[] parts = query.TrimStart('/').Split('?');
		string[] path = parts[0].Split('/');
		string args = parts.Length > 1 ? parts[1] : "";
		string id = path[0] == "me" ? user : path[0];
		string action = path.Length > 1 && path[1].Contains(':') ? path[1].Substring(path[1].IndexOf(':') + 1) : null;
		IEnumerable<JsonObject> owned = List("objects").OfType<JsonObject>().Where(o => (string)o["owner"] == id);

		if (path.Length == 1)
		{
			JsonObject obj = Find("objects", id);
			JsonObject node = obj ?? Find("apprequests", id);
			if (method == HttpMethod.DELETE && node != null)
			{
				List(obj != null ? "objects" : "apprequests").Remove(node);
				return new FBResult("true");
			}
			if (method == HttpMethod.POST && obj != null)
			{
				JsonNode posted = Json.Parse(form?.GetValueOrDefault("object"));
				obj["title"] = posted?["title"]?.DeepClone();
				obj["data"] = posted?["data"]?.DeepClone() ?? new JsonObject();
				return new FBResult("true");
			}
			if (method == HttpMethod.GET && Find("users", id) != null) return Ok(User(id, args.Contains("friends")));
			if (method == HttpMethod.GET && obj != null) return Ok(new JsonObject { ["id"] = id, ["data"] = obj["data"]?.DeepClone() });
		}
		else if (method == HttpMethod.GET && path[1] == "permissions")
			return Ok(Data(new[] { Graph["permissions"].DeepClone() }));
		else if (method == HttpMethod.GET && path[1] == "picture")
		{
			if (args.Contains("redirect=0")) return Ok(new JsonObject { ["data"] = new JsonObject { ["url"] = "https://graph.facebook.com/" + id + "/picture", ["is_silhouette"] = false } });
			// A blank 64 by 64 texture takes the picture's place, where the SDK returns the real
			// profile image.
			return new FBResult(null) { Texture = new Texture2D(64, 64) { name = id + "/picture" } };
		}
		else if (method == HttpMethod.GET && path[1] == "apprequests")
			return Ok(Data(List("apprequests").OfType<JsonObject>().Where(r => (string)r["to"] == id).Select(r =>
			{
				JsonObject o = r.DeepClone().AsObject();
				o["from"] = Ref((string)r["from"]);
				o["to"] = Ref(id);
				return o;
			})));
		else if (method == HttpMethod.GET && path[1] == "objects" && path.Length > 2)
		{
			string type = path[2].Substring(path[2].IndexOf(':') + 1);
			return Ok(Data(owned.Where(o => (string)o["type"] == type).Select(o => new JsonObject { ["id"] = o["id"].DeepClone(), ["data"] = o["data"]?.DeepClone() })));
		}
		else if (method == HttpMethod.GET && action != null)
			return Ok(Data(owned.Where(o => (string)o["action"] == action).Select(o => new JsonObject
			{
				["id"] = "action_" + (string)o["id"],
				["data"] = new JsonObject { [(string)o["type"]] = new JsonObject { ["id"] = o["id"].DeepClone() } }
			})));
		else if (method == HttpMethod.POST && action != null && form != null)
		{
			string type = form.Keys.First(k => k != "privacy" && k != "fb:explicitly_shared");
			JsonNode posted = Json.Parse(form[type]);
			string newId = (nextId++).ToString();
			List("objects").Add(new JsonObject
			{
				["id"] = newId, ["owner"] = id, ["type"] = type, ["action"] = action,
				["title"] = posted?["title"]?.DeepClone(), ["data"] = posted?["data"]?.DeepClone() ?? new JsonObject()
			});
			return Ok(new JsonObject { ["id"] = newId });
		}
		return new FBResult(null, "(#803) Unsupported " + method + " request: " + query);
	}
}
