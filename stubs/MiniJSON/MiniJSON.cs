/*
 * Stand-in for MiniJSON as the game's Serialization namespace holds it: JSON objects are
 * Hashtables and arrays ArrayLists. The work is handed on to System.Text.Json.
 */
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Json;

namespace Serialization
{
    public static class MiniJSON
    {
        /// <summary>JSON text of a Hashtable, an IList, a string, a number or a bool; null when it is none.</summary>
        public static string jsonEncode(object json)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream)) Write(writer, json);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>A Hashtable, ArrayList, string, double, bool or null; null for text that is not JSON.</summary>
        public static object jsonDecode(string json)
        {
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json)) return Read(doc.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object Read(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var table = new Hashtable();
                    foreach (JsonProperty p in e.EnumerateObject()) table[p.Name] = Read(p.Value);
                    return table;
                case JsonValueKind.Array:
                    var list = new ArrayList();
                    foreach (JsonElement item in e.EnumerateArray()) list.Add(Read(item));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        private static void Write(Utf8JsonWriter w, object value)
        {
            if (value == null) { w.WriteNullValue(); return; }
            if (value is string) { w.WriteStringValue((string)value); return; }
            if (value is bool) { w.WriteBooleanValue((bool)value); return; }
            var table = value as IDictionary;
            if (table != null)
            {
                w.WriteStartObject();
                foreach (DictionaryEntry entry in table) { w.WritePropertyName(entry.Key.ToString()); Write(w, entry.Value); }
                w.WriteEndObject();
                return;
            }
            var list = value as IEnumerable;
            if (list != null)
            {
                w.WriteStartArray();
                foreach (object item in list) Write(w, item);
                w.WriteEndArray();
                return;
            }
            if (value is char) { w.WriteStringValue(value.ToString()); return; }
            w.WriteNumberValue(System.Convert.ToDouble(value, System.Globalization.CultureInfo.InvariantCulture));
        }
    }

    public static class MiniJsonExtensions
    {
        public static string toJson(this Hashtable obj) { return MiniJSON.jsonEncode(obj); }
    }
}
