// Stand-in for SimpleJSON, handing on to System.Text.Json: a missing key or index reads as an
// empty node, which is "" as a string and 0 through AsInt and AsFloat.
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		readonly JsonElement? element;

		JSONNode(JsonElement? element) { this.element = element; }

		public static JSONNode Parse(string json) { return new JSONNode(JsonDocument.Parse(json).RootElement.Clone()); }

		JsonValueKind Kind { get { return element?.ValueKind ?? JsonValueKind.Undefined; } }

		public JSONNode this[string key] {
			get { return new JSONNode(Kind == JsonValueKind.Object && element.Value.TryGetProperty(key, out JsonElement v) ? v : (JsonElement?)null); }
		}

		public JSONNode this[int index] {
			get { return new JSONNode(index >= 0 && index < Count && Kind == JsonValueKind.Array ? element.Value[index] : (JsonElement?)null); }
		}

		public int Count {
			get { return Kind == JsonValueKind.Array ? element.Value.GetArrayLength() : Kind == JsonValueKind.Object ? element.Value.EnumerateObject().Count() : 0; }
		}

		public string Value {
			get { return Kind == JsonValueKind.String ? element.Value.GetString() : Kind == JsonValueKind.Undefined ? "" : element.Value.GetRawText(); }
		}

		public float AsFloat { get { return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0; } }
		public int AsInt { get { return (int)AsFloat; } }

		public static implicit operator string(JSONNode node) { return node?.Value; }
		public override string ToString() { return Value; }
	}

	public static class JSON
	{
		public static JSONNode Parse(string json) { return JSONNode.Parse(json); }
	}
}
