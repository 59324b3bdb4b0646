/*
 * Converts JSON text to and from plain .NET values. Deserialize parses with System.Text.Json, then
 * ToObject walks the element tree recursively into dictionaries, lists, strings, numbers and
 * booleans, so callers never hold the parsed document.
 */
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace LMiniJSON
{
    /// <summary>
    /// MiniJSON风格的JSON工具: objects become Dictionary&lt;string,object&gt;, arrays List&lt;object&gt;,
    /// whole numbers long, other numbers double. Invalid text gives null.
    /// </summary>
    public static class Json
    {
        /// <summary>
        /// Shared by every Serialize call; relaxed escaping also leaves HTML-sensitive characters
        /// such as &lt; &gt; &amp; unescaped.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static object Deserialize(string json)
        {
            // Null is answered here because JsonDocument.Parse throws on a null string.
            if (json == null)
            {
                return null;
            }
            try
            {
                // Trailing commas such as [1,2,] are accepted. The document is disposed on leaving
                // the block, after ToObject has already copied every value out.
                using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true }))
                {
                    return ToObject(doc.RootElement);
                }
            }
            catch (JsonException)
            {
                // Only malformed JSON is turned into null; any other exception still reaches the
                // caller.
                return null;
            }
        }

        static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        // A repeated key keeps its last value, e.g. {"a":1,"a":2} gives a = 2.
                        dict[p.Name] = ToObject(p.Value);
                    }
                    return dict;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        list.Add(ToObject(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    // Example: 42 becomes long 42, while 4.5 or a whole number beyond long's range
                    // fails here and becomes a double.
                    if (e.TryGetInt64(out l))
                    {
                        return l;
                    }
                    return e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                // JSON null gives null, so a key whose value is null is present in the dictionary
                // with a null value.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Dictionaries become objects and other collections arrays; Chinese text is written as is.
        /// </summary>
        public static string Serialize(object obj)
        {
            return JsonSerializer.Serialize(obj, options);
        }
    }
}
