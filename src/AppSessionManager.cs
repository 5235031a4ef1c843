/*
 * Keeps one process-wide string-to-string parameter store. SetParams and SetParamsDict merge pairs
 * into it, the readers look up, test or remove keys, and ClearParams drops the whole store back to
 * null.
 */
using System.Collections.Generic;

public class AppSessionManager
{
    /// <summary>
    /// Shared by all callers, and null counts as empty. Every method except ClearParams, and
    /// SetParams given fewer than two items, replaces null with a new dictionary.
    /// </summary>
    public static Dictionary<string, string> currentParams = null;

    public static void SetParams(params string[] listParams)
    {
        // Fewer than two items cannot form a pair, so the store is left as it is, not even
        // created.
        if (listParams.Length < 2)
            return;

        if (currentParams == null)
        {
            currentParams = new Dictionary<string, string>();
        }

        // Items are read as key,value pairs. For ("a","1","b") i takes only 0, so the unpaired "b"
        // is dropped. A pair with a null key or null value is skipped, and a repeated key keeps
        // the later value.
        for (int i = 0; i < listParams.Length - 1; i += 2)
        {
            if (listParams[i] != null && listParams[i + 1] != null)
            {
                currentParams[listParams[i]] = listParams[i + 1];
            }
        }
    }

    public static void SetParamsDict(Dictionary<string, string> dict)
    {
        if (currentParams == null)
        {
            currentParams = new Dictionary<string, string>();
        }
        foreach (KeyValuePair<string, string> pair in dict)
        {
            currentParams[pair.Key] = pair.Value;
        }

    }

    /// <summary>
    /// Returns true when every stored key appears in paramsToCompare with an equal value. Extra
    /// keys there are not checked, so an empty store matches anything. With store {a:1}, {a:1,b:2}
    /// gives true and {b:2} gives false.
    /// </summary>
    public static bool ParamsMaching(Dictionary<string, string> paramsToCompare)
    {
        if (currentParams == null)
        {
            currentParams = new Dictionary<string, string>();
        }

        foreach (KeyValuePair<string, string> pair in currentParams)
        {
            if (paramsToCompare.ContainsKey(pair.Key))
            {
                if (paramsToCompare[pair.Key] != pair.Value)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        return true;
    }

    public static void ClearParams()
    {
        currentParams = null;
    }

    /// <summary>
    /// By default the value is removed once read, so a second GetParam(key) returns string.Empty. A
    /// missing key also returns string.Empty, which looks the same as a stored empty value.
    /// </summary>
    public static string GetParam(string key, bool remove = true)
    {

        if (currentParams == null)
        {
            currentParams = new Dictionary<string, string>();
        }

        if (currentParams.ContainsKey(key))
        {
            string value = currentParams[key];

            if (remove)
            {
                currentParams.Remove(key);

            }
            return value;
        }
        else
        {
            return string.Empty;
        }
    }

    public static bool IsParamExist(string param)
    {
        if (currentParams == null)
        {
            currentParams = new Dictionary<string, string>();
        }

        if (currentParams.ContainsKey(param))
            return true;

        return false;

    }

    public static void RemoveParam(string param)
    {
        if (currentParams == null)
        {
            currentParams = new Dictionary<string, string>();
        }

        if (currentParams.ContainsKey(param))
            currentParams.Remove(param);
    }
}
