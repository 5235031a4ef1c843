/*
 * Static text helpers that share no state, so each can be used alone. Two of them build a JSON
 * object through MiniJSON from alternating key and value arguments. One serializes a Hashtable to
 * JSON by hand, and one builds a URL query string from the same alternating layout. The rest mask
 * a string, pull the first integer out of text, and rewrite path separators.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using System.Collections;
using System.Text.RegularExpressions;
namespace StringUtil;
/**
 * 文字操作のUtilityクラス
 **/
public class String : MonoBehaviour {
    /**
     * 配列の紐でJSON文字列を作成する
     * パラメータ配列を作成して、JSONフォーマットの文字列を作成する
     * @param jsonArray パラメータの必要分の引数が設定されている配列
     **/
    public static string arrayToJSON(object[] jsonArray)
    {
        Dictionary<string, object> jsonDict = new Dictionary<string, object>();
        // Keys sit at even indexes and each value at the next index. With an odd length the last
        // key is dropped, so {"a",1,"b"} gives {"a":1}.
        for (int i = 0; i < jsonArray.Length - 1; i+=2)
        {
            // A repeated key makes Dictionary.Add throw, and a null key fails on ToString.
            jsonDict.Add(jsonArray[i].ToString(), jsonArray[i + 1]);
        }
        string jsonStr = Json.Serialize(jsonDict);

        return jsonStr;
    }
    /**
     * パラメータの紐でJSON文字列を作成する
     * 引数の数とカンマ数が同じ場合はパラメータ配列に、その都度配列を作り渡す必要がある。
     * 引数の数はパラメータ数にプラス(カンマ数+1)個を渡す。
     * @param jsonParams パラメータの必要な分の引数を持たすパラメータカンマ数+1の引数で渡す
     **/
    public static string paramsToJSON(params object[] jsonParams)
    {
        Dictionary<string, object> jsonDict = new Dictionary<string, object>();
        for (int i = 0; i < jsonParams.Length - 1; i += 2)
        {
            // Pairs with a null key or a null value are skipped, so ("a",null,"b",2) gives
            // {"b":2}.
            if (jsonParams[i] != null && jsonParams[i + 1] != null)
                jsonDict.Add(jsonParams[i].ToString(), jsonParams[i + 1]);
        }
        string jsonStr = Json.Serialize(jsonDict);


        return jsonStr;
    }

    /**
     * 文字列を描画時の指定する文字でマスクする
    **/
    public static string encodeStringByMaskChar(string strToEncode, char maskChar)
    {
        int strLength = strToEncode.Length;

        string encodeStr = string.Empty;
        // Adds one mask character per input character, so "abc" with '*' gives "***" and empty
        // input gives empty output.
        for (int i = 0; i < strLength; i++)
        {
            encodeStr = encodeStr + maskChar;
        }

        return encodeStr;
    }

    /// <summary>
    /// Returns the first run of digits as an int, so "Lv12 x3" gives 12 and "-5" gives 5. With no
    /// digits, or digits too large for an int, int.Parse throws.
    /// </summary>
    public static int getIntVal(string text)
    {
        text = Regex.Match(text, @"\d+").Value;
        int val = int.Parse(text);
        return val;
    }

   
    /**
     * getの引数用の文字列を作る
     **/
    public static string paramsToURL(params object[] getParams)
    {
        string url = string.Empty;
        for (int i = 0; i < getParams.Length - 1; i += 2)
        {
            if (getParams[i] != null && getParams[i+1] != null)
                url = url + (url.Length == 0 ? "?" : "&") + getParams[i] + "=" + getParams[i + 1];
        }

        return url;
    }

    /**
     * JSON形式にする
     **/
    public static string hastableToJson(Hashtable table)
    {
        string json = string.Empty;

        foreach (DictionaryEntry entry in table)
        {
            // Each key is turned into a JSON string and each value is serialized by MiniJSON. The
            // first entry opens the brace and later entries are joined with ", ".
            json = json + (json.Length == 0 ? "{" : ", ") + Json.Serialize(entry.Key.ToString()) + ": " + Json.Serialize(entry.Value);
        }

        // An empty table gives "{}". Otherwise only the closing brace still needs to be added.
        return json.Length == 0 ? "{}" : json + "}";
    }

    /**
     * 環境によってファイルパスを変換する
     * ローカル用にする場合はfileを付与する
    **/
    public static string normalizePath(string path, bool local)
    {
        string  normalizePath = string.Empty;
        if (local)
        {
            normalizePath = "file://" + path.Replace("\\", "/");
        }
        else
        {
            // Other paths swap forward slashes for backslashes and get no prefix.
            normalizePath = path.Replace("/", "\\");
        }

        return normalizePath;
    }
     
}
