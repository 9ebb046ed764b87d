/*
 * Reads level JSON with LitJson and turns the JsonData tree into nested ArrayLists and Hashtables.
 * It also writes such trees back through a JsonWriter. ToPlain and Write each recurse once per
 * nesting level.
 */
using System;
using System.Collections;
using LitJson;

namespace RenriRen.CyanLevelEditor
{
    /// <summary>
    /// Level files as plain collections: a JSON array becomes an ArrayList, an object a Hashtable,
    /// numbers int, long or double.
    /// </summary>
    public static class JsonUtil
    {
        /// <summary>
        /// Null when the text is not JSON or not an array.
        /// </summary>
        public static ArrayList ArrayListFromJson(string json)
        {
            try
            {
                // An object or scalar at the top fails the cast and gives null too.
                return ToPlain(JsonMapper.ToObject(json)) as ArrayList;
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public static string ToJson(ArrayList list)
        {
            JsonWriter writer = new JsonWriter();
            Write(writer, list);
            return writer.ToString();
        }

        static object ToPlain(JsonData data)
        {
            if (data == null) return null;
            if (data.IsArray)
            {
                ArrayList list = new ArrayList();
                for (int i = 0; i < data.Count; i++) list.Add(ToPlain(data[i]));
                return list;
            }
            if (data.IsObject)
            {
                Hashtable table = new Hashtable();
                foreach (string key in data.Keys) table[key] = ToPlain(data[key]);
                return table;
            }
            // Int is tested before long, so any number that fits 32 bits comes back as int.
            if (data.IsInt) return (int)data;
            if (data.IsLong) return (long)data;
            if (data.IsDouble) return (double)data;
            if (data.IsBoolean) return (bool)data;
            // Only strings are left by here.
            return (string)data;
        }

        static void Write(JsonWriter writer, object value)
        {
            if (value is IDictionary)
            {
                writer.WriteObjectStart();
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    // Keys are written through ToString, so non-string keys become their text.
                    writer.WritePropertyName(entry.Key.ToString());
                    Write(writer, entry.Value);
                }
                writer.WriteObjectEnd();
            }
            else if (value is IList)
            {
                writer.WriteArrayStart();
                foreach (object item in (IList)value) Write(writer, item);
                writer.WriteArrayEnd();
            }
            else if (value is string || value == null) writer.Write((string)value);
            else if (value is bool) writer.Write((bool)value);
            else if (value is int || value is long) writer.Write(Convert.ToInt64(value));
            else writer.Write(Convert.ToDouble(value));
        }
    }
}
