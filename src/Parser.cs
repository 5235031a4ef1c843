/*
 * Reads typed values out of the dictionaries that MiniJSON.Json.Deserialize returns. Values may
 * arrive as long, double, string or bool and are converted; a missing dictionary or key, a null
 * value or one that does not convert gives the default.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Every getter looks the key up through Get, which turns a null dictionary, null key or absent key
/// into null, then converts the value through ToLong or TryDouble, so numbers, numeric strings and
/// booleans share one path; the list getters apply the same conversion to each item.
/// </summary>
public class Parser
{
    private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    private static object Get(Dictionary<string, object> dict, string key)
    {
        object value;
        if (dict == null || key == null || !dict.TryGetValue(key, out value))
        {
            return null;
        }
        return value;
    }

    private static bool TryDouble(object value, out double result)
    {
        result = 0;
        if (value is string)
        {
            return double.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out result);
        }
        if (!(value is IConvertible))
        {
            return false;
        }
        result = Convert.ToDouble(value, CultureInfo.InvariantCulture);
        return true;
    }

    private static long ToLong(object value, long defaultValue)
    {
        long whole;
        double number;
        if (value is long)
        {
            return (long)value;
        }
        // An integer string is parsed exactly before the double fallback, which keeps digits a
        // double would round; "3.7" fails here, goes through TryDouble and truncates to 3.
        if (value is string && long.TryParse((string)value, NumberStyles.Integer, CultureInfo.InvariantCulture, out whole))
        {
            return whole;
        }
        return TryDouble(value, out number) ? (long)number : defaultValue;
    }

    public static string GetString(Dictionary<string, object> dict, string key, string defaultValue = null)
    {
        object value = Get(dict, key);
        return value == null ? defaultValue : Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    public static int GetInt(Dictionary<string, object> dict, string key)
    {
        return (int)ToLong(Get(dict, key), 0);
    }

    public static long GetLong(Dictionary<string, object> dict, string key, long defaultValue = 0)
    {
        return ToLong(Get(dict, key), defaultValue);
    }

    public static float GetFloat(Dictionary<string, object> dict, string key)
    {
        double number;
        return TryDouble(Get(dict, key), out number) ? (float)number : 0f;
    }

    public static bool GetBool(Dictionary<string, object> dict, string key)
    {
        object value = Get(dict, key);
        bool flag;
        double number;
        // bool.TryParse ignores case; other strings fall through to TryDouble, so "0" gives false,
        // "2" gives true and "yes" gives false.
        if (value is string && bool.TryParse((string)value, out flag))
        {
            return flag;
        }
        return TryDouble(value, out number) && number != 0;
    }

    public static Dictionary<string, object> GetDict(Dictionary<string, object> dict, string key)
    {
        return Get(dict, key) as Dictionary<string, object>;
    }

    public static List<object> GetListDict(Dictionary<string, object> dict, string key)
    {
        // Unlike GetDict, an absent or non-list value gives a new empty list, never null.
        return Get(dict, key) as List<object> ?? new List<object>();
    }

    public static List<long> GetListLong(Dictionary<string, object> dict, string key)
    {
        List<long> result = new List<long>();
        List<object> list = Get(dict, key) as List<object>;
        if (list != null)
        {
            foreach (object item in list)
            {
                // Items that do not convert become 0 instead of being dropped, so the result has
                // as many entries as the source list.
                result.Add(ToLong(item, 0));
            }
        }
        return result;
    }

    public static T ParseEnum<T>(string value) where T : struct
    {
        T result;
        // Matching ignores case; an unknown name gives default(T), the enum's zero value.
        return Enum.TryParse<T>(value, true, out result) ? result : default(T);
    }

    public static long JavaTimestampFromDateTime(DateTime date)
    {
        // A DateTime of Unspecified kind is taken as local time; for example, one second past the
        // epoch in UTC gives 1000.
        return (long)(date.ToUniversalTime() - Epoch).TotalMilliseconds;
    }
}
