// Stand-in for the SimpleJSON library: JSON.Parse and the JSONNode members the game reads.
// System.Text.Json.Nodes does the parsing; a missing key or index reads as an empty node.
using System.Globalization;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
	public class JSONNode
	{
		private readonly JsonNode node;

		internal JSONNode (JsonNode node) { this.node = node; }

		public JSONNode this [string key] => new JSONNode (node is JsonObject o && o.TryGetPropertyValue (key, out JsonNode value) ? value : null);
		public JSONNode this [int index] => new JSONNode (node is JsonArray a && index >= 0 && index < a.Count ? a [index] : null);

		public int Count => node is JsonArray a ? a.Count : node is JsonObject o ? o.Count : 0;

		public string Value => node is JsonValue v ? (v.TryGetValue (out string text) ? text : v.ToJsonString ()) : "";

		public float AsFloat => float.TryParse (Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0f;
		public int AsInt => (int)AsFloat;

		public static implicit operator string (JSONNode n) => n?.Value;
		public override string ToString () => Value;
	}

	public static class JSON
	{
		public static JSONNode Parse (string text) => new JSONNode (JsonNode.Parse (text));
	}
}
