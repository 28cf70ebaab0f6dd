// Stand-in for the Boomlagoon JSON library: JSONObject, JSONValue and JSONArray as the game uses
// them, a thin layer over System.Text.Json. Parse gives null on bad text; a missing key gives null.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Boomlagoon.JSON
{
    public class JSONObject : IEnumerable<KeyValuePair<string, JSONValue>>
    {
        /// <summary>
        /// Unlike Boomlagoon's JSONObject, which keeps its pairs in a dictionary that can be added
        /// to, this one reads a fixed parsed element and offers no way to change it.
        /// </summary>
        private readonly JsonElement _element;

        private JSONObject(JsonElement element)
        {
            _element = element;
        }

        internal static JSONObject From(JsonElement element)
        {
            return element.ValueKind == JsonValueKind.Object ? new JSONObject(element) : null;
        }

        public static JSONObject Parse(string jsonString)
        {
            try
            {
                using (var document = JsonDocument.Parse(jsonString))
                {
                    return From(document.RootElement.Clone());
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public JSONValue this[string key]
        {
            get { return _element.TryGetProperty(key, out var value) ? new JSONValue(value) : null; }
        }

        public bool ContainsKey(string key)
        {
            return _element.TryGetProperty(key, out _);
        }

        public string GetString(string key)
        {
            return this[key]?.Str;
        }

        public JSONObject GetObject(string key)
        {
            return this[key]?.Obj;
        }

        public JSONArray GetArray(string key)
        {
            return this[key]?.Array;
        }

        public IEnumerator<KeyValuePair<string, JSONValue>> GetEnumerator()
        {
            return _element.EnumerateObject()
                .Select(p => new KeyValuePair<string, JSONValue>(p.Name, new JSONValue(p.Value)))
                .GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class JSONValue
    {
        /// <summary>
        /// Numbers and booleans are reported by Type but, unlike Boomlagoon's Number and Boolean
        /// properties, cannot be read from this value.
        /// </summary>
        private readonly JsonElement _element;

        internal JSONValue(JsonElement element)
        {
            _element = element;
        }

        public JSONValueType Type
        {
            get
            {
                switch (_element.ValueKind)
                {
                    case JsonValueKind.String: return JSONValueType.String;
                    case JsonValueKind.Number: return JSONValueType.Number;
                    case JsonValueKind.Object: return JSONValueType.Object;
                    case JsonValueKind.Array: return JSONValueType.Array;
                    case JsonValueKind.True:
                    case JsonValueKind.False: return JSONValueType.Boolean;
                    default: return JSONValueType.Null;
                }
            }
        }

        // Each accessor answers its own kind only: null for a value of another kind.
        public string Str
        {
            get { return Type == JSONValueType.String ? _element.GetString() : null; }
        }

        public JSONObject Obj
        {
            get { return JSONObject.From(_element); }
        }

        public JSONArray Array
        {
            get { return Type == JSONValueType.Array ? new JSONArray(_element) : null; }
        }
    }

    public class JSONArray : IEnumerable<JSONValue>
    {
        private readonly JsonElement _element;

        internal JSONArray(JsonElement element)
        {
            _element = element;
        }

        public IEnumerator<JSONValue> GetEnumerator()
        {
            return _element.EnumerateArray().Select(e => new JSONValue(e)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
