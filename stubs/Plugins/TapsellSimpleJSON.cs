// Stand-in for the ad SDK's small JSON reader, handing on to System.Text.Json.
using System.Text.Json;

namespace TapsellSimpleJSON
{
    public class JSONNode
    {
        readonly JsonElement element;
        public JSONNode(JsonElement element) { this.element = element; }

        public JSONNode this[string key] =>
            new JSONNode(element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement v) ? v : default);

        public bool AsBool => element.ValueKind == JsonValueKind.True
            || (element.ValueKind == JsonValueKind.String && bool.TryParse(element.GetString(), out bool b) && b);
    }

    public static class JSON
    {
        public static JSONNode Parse(string text) => new JSONNode(JsonDocument.Parse(text).RootElement.Clone());
    }
}
