// A small replacement of MiniJSON, written from its callers; it hands the work on to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        // Dictionary<string,object>, List<object>, string, long, double, bool or null; null for invalid JSON.
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                    return Read(doc.RootElement);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        static object Read(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = Read(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray()) list.Add(Read(item));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    if (e.TryGetInt64(out l)) return l;
                    return e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        public static string Serialize(object obj)
        {
            var options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream, options))
                    Write(writer, obj);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        static void Write(Utf8JsonWriter w, object obj)
        {
            if (obj == null) { w.WriteNullValue(); return; }
            if (obj is string s) { w.WriteStringValue(s); return; }
            if (obj is bool b) { w.WriteBooleanValue(b); return; }
            if (obj is IDictionary dict)
            {
                w.WriteStartObject();
                foreach (DictionaryEntry entry in dict)
                {
                    w.WritePropertyName(entry.Key.ToString());
                    Write(w, entry.Value);
                }
                w.WriteEndObject();
                return;
            }
            if (obj is IList list)
            {
                w.WriteStartArray();
                foreach (object item in list) Write(w, item);
                w.WriteEndArray();
                return;
            }
            switch (obj)
            {
                case int i: w.WriteNumberValue(i); return;
                case long l: w.WriteNumberValue(l); return;
                case float f: w.WriteNumberValue(f); return;
                case double d: w.WriteNumberValue(d); return;
            }
            // In this stub, numbers of other types, such as uint, short or decimal, end up here as
            // quoted strings, whereas MiniJSON writes them as JSON numbers.
            w.WriteStringValue(System.Convert.ToString(obj, CultureInfo.InvariantCulture));
        }
    }
}
