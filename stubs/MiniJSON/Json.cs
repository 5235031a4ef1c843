/*
 * Stand-in for the MiniJSON plug-in's Json class, through System.Text.Json. It reads and writes
 * MiniJSON's shapes: Dictionary<string, object> for objects, List<object> for arrays, long for
 * whole numbers, double for other numbers, string, bool and null. Invalid text reads as null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            try
            {
                using (JsonDocument document = JsonDocument.Parse(json))
                {
                    return Read(document.RootElement);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static object Read(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        dict[property.Name] = Read(property.Value);
                    }
                    return dict;
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        list.Add(Read(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long whole;
                    // A whole number too large for a long reads here as a double, while MiniJSON
                    // parses any number without a '.' as a long and gives 0 when that parse fails.
                    return element.TryGetInt64(out whole) ? (object)whole : element.GetDouble();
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
            MemoryStream stream = new MemoryStream();
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                Write(writer, obj);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        private static void Write(Utf8JsonWriter writer, object value)
        {
            // Enums and chars fall through to the last case and are written as their text.
            switch (value is Enum ? TypeCode.Object : Convert.GetTypeCode(value))
            {
                case TypeCode.Empty:
                case TypeCode.DBNull:
                    writer.WriteNullValue();
                    return;
                case TypeCode.Boolean:
                    writer.WriteBooleanValue((bool)value);
                    return;
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                    writer.WriteNumberValue(Convert.ToInt64(value));
                    return;
                case TypeCode.UInt64:
                    writer.WriteNumberValue((ulong)value);
                    return;
                case TypeCode.Single:
                    writer.WriteNumberValue((float)value);
                    return;
                case TypeCode.Double:
                    writer.WriteNumberValue((double)value);
                    return;
                case TypeCode.Decimal:
                    writer.WriteNumberValue((decimal)value);
                    return;
            }
            if (value is IDictionary)
            {
                writer.WriteStartObject();
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    writer.WritePropertyName(entry.Key.ToString());
                    Write(writer, entry.Value);
                }
                writer.WriteEndObject();
            }
            else if (value is IEnumerable && !(value is string))
            {
                writer.WriteStartArray();
                foreach (object item in (IEnumerable)value)
                {
                    Write(writer, item);
                }
                writer.WriteEndArray();
            }
            else
            {
                writer.WriteStringValue(value.ToString());
            }
        }
    }
}
