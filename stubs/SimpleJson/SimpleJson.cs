// Stands in for SimpleJson (the single-file JSON library bundled with the game; no package registry serves it):
// SimpleJson.SimpleJson.DeserializeObject<T>, JsonObject (string-keyed, ToString() gives the JSON text),
// JsonArray (ToString() gives the JSON text) and the Get accessors the game calls.
// Parsing and writing are handed to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJson
{
    /// <summary>
    /// JSON 文本与 JsonObject / JsonArray 之间的转换
    /// </summary>
    public static class SimpleJson
    {
        /// <summary>
        /// 解析 JSON 文本：对象为 JsonObject，数组为 JsonArray，整数为 long，其余数字为 double
        /// </summary>
        public static T DeserializeObject<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                return (T)FromElement(doc.RootElement);
            }
        }

        internal static object FromElement(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    JsonObject obj = new JsonObject();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        obj[property.Name] = FromElement(property.Value);
                    }
                    return obj;
                case JsonValueKind.Array:
                    JsonArray array = new JsonArray();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        array.Add(FromElement(item));
                    }
                    return array;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long l;
                    if (element.TryGetInt64(out l))
                    {
                        return l;
                    }
                    return element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        /// <summary>
        /// 写出 JSON 文本
        /// </summary>
        internal static string Serialize(object value)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                JsonWriterOptions options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
                {
                    Write(writer, value);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private static void Write(Utf8JsonWriter writer, object value)
        {
            switch (value)
            {
                case null:
                    writer.WriteNullValue();
                    break;
                case string s:
                    writer.WriteStringValue(s);
                    break;
                case bool b:
                    writer.WriteBooleanValue(b);
                    break;
                case float f:
                    if (float.IsNaN(f) || float.IsInfinity(f)) writer.WriteNullValue();
                    else writer.WriteNumberValue(f);
                    break;
                case double d:
                    if (double.IsNaN(d) || double.IsInfinity(d)) writer.WriteNullValue();
                    else writer.WriteNumberValue(d);
                    break;
                case decimal m:
                    writer.WriteNumberValue(m);
                    break;
                case int _:
                case long _:
                case short _:
                case sbyte _:
                case byte _:
                case ushort _:
                case uint _:
                    writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
                    break;
                case ulong ul:
                    writer.WriteNumberValue(ul);
                    break;
                case Enum e:
                    writer.WriteNumberValue(Convert.ToInt64(e, CultureInfo.InvariantCulture));
                    break;
                case IDictionary<string, object> dict:
                    writer.WriteStartObject();
                    foreach (KeyValuePair<string, object> pair in dict)
                    {
                        writer.WritePropertyName(pair.Key);
                        Write(writer, pair.Value);
                    }
                    writer.WriteEndObject();
                    break;
                case IEnumerable list:
                    writer.WriteStartArray();
                    foreach (object item in list)
                    {
                        Write(writer, item);
                    }
                    writer.WriteEndArray();
                    break;
                default:
                    writer.WriteStringValue(Convert.ToString(value, CultureInfo.InvariantCulture));
                    break;
            }
        }
    }

    /// <summary>
    /// JSON 对象：按加入顺序保存的 键 -> 值
    /// </summary>
    public class JsonObject : Dictionary<string, object>
    {
        /// <summary>
        /// 字符串值；数字、布尔按文本给出；没有该键时为 null
        /// </summary>
        public string GetString(string key)
        {
            object value;
            if (!TryGetValue(key, out value) || value == null)
            {
                return null;
            }
            if (value is string s)
            {
                return s;
            }
            if (value is bool b)
            {
                return b ? "true" : "false";
            }
            if (value is JsonObject || value is JsonArray)
            {
                return value.ToString();
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 整数值（数字或数字文本）；没有该键时为 0
        /// </summary>
        public int GetInt(string key)
        {
            return (int)GetLong(key);
        }

        /// <summary>
        /// 长整数值（数字或数字文本）；没有该键时为 0
        /// </summary>
        public long GetLong(string key)
        {
            object value;
            if (!TryGetValue(key, out value) || value == null)
            {
                return 0;
            }
            switch (value)
            {
                case long l: return l;
                case int i: return i;
                case double d: return (long)d;
                case float f: return (long)f;
                case bool b: return b ? 1 : 0;
                case string s:
                    long parsed;
                    if (long.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed))
                    {
                        return parsed;
                    }
                    return (long)double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
                default: return Convert.ToInt64(value, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// 浮点值（数字或数字文本）；没有该键时为 0
        /// </summary>
        public float GetFloat(string key)
        {
            object value;
            if (!TryGetValue(key, out value) || value == null)
            {
                return 0f;
            }
            if (value is string s)
            {
                return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            if (value is bool b)
            {
                return b ? 1f : 0f;
            }
            return Convert.ToSingle(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 布尔值（true/false、"true"/"false" 或数字）；没有该键时为 false
        /// </summary>
        public bool GetBoolean(string key)
        {
            object value;
            if (!TryGetValue(key, out value) || value == null)
            {
                return false;
            }
            switch (value)
            {
                case bool b: return b;
                case string s:
                    s = s.Trim();
                    bool parsed;
                    if (bool.TryParse(s, out parsed))
                    {
                        return parsed;
                    }
                    double number;
                    return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out number) && number != 0;
                default: return Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0;
            }
        }

        /// <summary>
        /// 数组值（也接受数组的 JSON 文本）；没有该键时为 null
        /// </summary>
        public JsonArray GetJsonArray(string key)
        {
            return GetJson<JsonArray>(key);
        }

        /// <summary>
        /// 对象值（也接受对象的 JSON 文本）；没有该键时为 null
        /// </summary>
        public JsonObject GetJsonObject(string key)
        {
            return GetJson<JsonObject>(key);
        }

        private T GetJson<T>(string key) where T : class
        {
            object value;
            if (!TryGetValue(key, out value))
            {
                return null;
            }
            if (value is string s)
            {
                return SimpleJson.DeserializeObject<T>(s);
            }
            return value as T;
        }

        /// <summary>
        /// JSON 文本
        /// </summary>
        public override string ToString()
        {
            return SimpleJson.Serialize(this);
        }
    }

    /// <summary>
    /// JSON 数组
    /// </summary>
    public class JsonArray : List<object>
    {
        /// <summary>
        /// JSON 文本
        /// </summary>
        public override string ToString()
        {
            return SimpleJson.Serialize(this);
        }
    }
}
