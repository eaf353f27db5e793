// Stand-in for NiceJson (JSON pretty printer): parse a JSON string and print it indented; handed to System.Text.Json.
using System.IO;
using System.Text;
using System.Text.Json;

namespace NiceJson
{
    public class JsonNode
    {
        private readonly JsonElement m_Root;

        private JsonNode(JsonElement root) { m_Root = root; }

        public static JsonNode ParseJsonString(string jsonString)
        {
            using (var doc = JsonDocument.Parse(jsonString))
                return new JsonNode(doc.RootElement.Clone());
        }

        private string Write(bool indented)
        {
            using (var ms = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = indented, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                    m_Root.WriteTo(w);
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        public string ToJsonPrettyPrintString() { return Write(true); }
        public override string ToString() { return Write(false); }
    }
}
