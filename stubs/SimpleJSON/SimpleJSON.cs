// Stand-in for the SimpleJSON library (not served by NuGet): JSON.Parse and the node members the
// game calls, over System.Text.Json.
using System.Linq;
using System.Text.Json;

namespace SimpleJSON {
	public class JSONNode {
		readonly JsonElement element;

		internal JSONNode(JsonElement element) { this.element = element; }

		public JSONNode this[int index] {
			get { return element.ValueKind == JsonValueKind.Array && index < element.GetArrayLength() ? new JSONNode(element[index]) : new JSONNode(default(JsonElement)); }
		}
		public JSONNode this[string key] {
			get { return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out var v) ? new JSONNode(v) : new JSONNode(default(JsonElement)); }
		}
		public int Count {
			get { return element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : element.ValueKind == JsonValueKind.Object ? element.EnumerateObject().Count() : 0; }
		}
		public string Value {
			get { return element.ValueKind == JsonValueKind.String ? element.GetString() : element.ValueKind == JsonValueKind.Undefined || element.ValueKind == JsonValueKind.Null ? "" : element.GetRawText(); }
		}
		public int AsInt { get { return double.TryParse(Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double d) ? (int)d : 0; } }
	}

	public static class JSON {
		public static JSONNode Parse(string json) {
			using (var document = JsonDocument.Parse(json)) return new JSONNode(document.RootElement.Clone());
		}
	}
}
