// Stand-in for SimpleJSON: JSON.Parse and the JSONNode members this project reads, over System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonElement element;

        public JSONNode(JsonElement element) { this.element = element; }

        public JSONNode this[string key] => new JSONNode(element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement value) ? value : default);

        public JSONNode this[int index] => new JSONNode(element.ValueKind == JsonValueKind.Array && index < element.GetArrayLength() ? element[index] : default);

        /// <summary>
        /// A number held as a string gives 0 here, whereas SimpleJSON parses the string.
        /// </summary>
        public int AsInt => element.ValueKind == JsonValueKind.Number ? (int)element.GetDouble() : 0;
    }

    public static class JSON
    {
        public static JSONNode Parse(string text) => new JSONNode(JsonDocument.Parse(text).RootElement);
    }
}
