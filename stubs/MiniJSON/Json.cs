// Stand-in for the MiniJSON helper (Json.Serialize/Deserialize), which is not in the repository.
// It hands the work on to System.Text.Json and gives back the same plain shapes: objects as
// Dictionary<string, object>, arrays as List<object>, integers as long, other numbers as double,
// strings, bools and null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
    /// <summary>
    /// Deserialize parses the text into a JsonDocument, and FromElement walks it recursively into
    /// the plain shapes. Serialize drives a Utf8JsonWriter through WriteValue, which recurses into
    /// dictionaries and lists and writes any other type it does not know as its ToString text.
    /// Dictionary keys become invariant-culture strings. The relaxed encoder leaves non-ASCII and
    /// HTML-sensitive characters unescaped.
    /// </summary>
    public static class Json
    {
        // Returns null when json is null or not valid JSON.
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    return FromElement(doc.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        private static object FromElement(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject())
                        dict[p.Name] = FromElement(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray())
                        list.Add(FromElement(item));
                    return list;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    if (e.TryGetInt64(out l)) return l;
                    return e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        public static string Serialize(object obj)
        {
            JsonWriterOptions options = new JsonWriterOptions();
            options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
                {
                    WriteValue(writer, obj);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private static void WriteValue(Utf8JsonWriter w, object value)
        {
            if (value == null) { w.WriteNullValue(); return; }

            string s = value as string;
            if (s != null) { w.WriteStringValue(s); return; }

            if (value is bool) { w.WriteBooleanValue((bool)value); return; }
            if (value is char) { w.WriteStringValue(value.ToString()); return; }

            // This stub writes an enum as its underlying number, whereas MiniJSON writes an enum
            // as a string holding its name.
            if (value is Enum)
            {
                Type under = Enum.GetUnderlyingType(value.GetType());
                if (under == typeof(ulong)) w.WriteNumberValue(Convert.ToUInt64(value, CultureInfo.InvariantCulture));
                else w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
                return;
            }

            if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint || value is long)
            {
                w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
                return;
            }
            if (value is ulong) { w.WriteNumberValue((ulong)value); return; }
            if (value is decimal) { w.WriteNumberValue((decimal)value); return; }
            if (value is float)
            {
                float f = (float)value;
                // JSON has no NaN or infinity; they are written as null.
                if (float.IsNaN(f) || float.IsInfinity(f)) w.WriteNullValue();
                else w.WriteNumberValue(f);
                return;
            }
            if (value is double)
            {
                double d = (double)value;
                if (double.IsNaN(d) || double.IsInfinity(d)) w.WriteNullValue();
                else w.WriteNumberValue(d);
                return;
            }

            IDictionary dict = value as IDictionary;
            if (dict != null)
            {
                w.WriteStartObject();
                foreach (DictionaryEntry entry in dict)
                {
                    w.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
                    WriteValue(w, entry.Value);
                }
                w.WriteEndObject();
                return;
            }

            IList list = value as IList;
            if (list != null)
            {
                w.WriteStartArray();
                foreach (object item in list)
                    WriteValue(w, item);
                w.WriteEndArray();
                return;
            }

            w.WriteStringValue(value.ToString());
        }
    }
}
