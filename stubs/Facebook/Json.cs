// Stand-in for the Facebook SDK's JSON helper (Facebook.MiniJSON.Json), written for this project's host on System.Text.Json; not the SDK's code.
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		internal static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		public static object Deserialize(string json) => ToObject(Parse(json));

		public static string Serialize(object obj) => JsonSerializer.Serialize(obj, options);

		internal static JsonNode Parse(string json)
		{
			try { return json == null ? null : JsonNode.Parse(json); }
			catch (JsonException) { return null; }
		}

		static object ToObject(JsonNode node)
		{
			switch (node)
			{
				case JsonObject o: return o.ToDictionary(p => p.Key, p => ToObject(p.Value));
				case JsonArray a: return a.Select(ToObject).ToList();
				case JsonValue v:
					switch (v.GetValueKind())
					{
						case JsonValueKind.String: return v.GetValue<string>();
						case JsonValueKind.True: return true;
						case JsonValueKind.False: return false;
						case JsonValueKind.Number: return v.TryGetValue(out long l) ? l : (object)v.GetValue<double>();
					}
					break;
			}
			return null;
		}
	}
}
