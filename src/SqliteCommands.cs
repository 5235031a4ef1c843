/*
 * Static SQLite access for the repositories. Every table holds rows with an id column and a value
 * column of JSON text, and each method builds its SQL by formatting the table name and quoted
 * values into a string. All calls share one lazily opened database. Errors are caught inside each
 * method, so callers get an empty string, null or nothing rather than an exception.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Data;

public class SqliteCommands : MonoBehaviour
{
    public const string TABLE_USER_INFO = "USER_INFO";
    public const string AREA_TABLE_NAME = "AREA";
    public const string TABLE_MINE_LEVEL = "MINE_LEVEL";
    public const string TABLE_CASTLE_LEVEL = "CASTLE_LEVEL";
    public const string TABLE_ITEM = "ITEM";
    public const string TABLE_BOSS = "BOSS";
    public const string TABLE_SCENARIO_GROUP = "SCENARIO_GROUP";
    public const string TABLE_SUB_AREA = "SUB_AREA";
    public const string TABLE_USER_PLAY_LOG = "USER_PLAY_LOG";
    public const string TABLE_USER_DATA_CHANGE = "USER_DATA_CHANGE";
    public const string TABLE_BUYCOIN_RECEIPT = "BUY_COIN_DATA";
    public const string TABLE_USER_SUB_AREA = "USER_SUB_AREA";
    public const string TABLE_USER_ITEM = "USER_ITEM";
    public const string RECEIPT_ID = "receipt";

    private static SqliteDatabase sqlDB;
    private static SqliteDatabase sqlDBReplace;

    protected static SqliteDatabase SqlDB()
    {
        // Opened on first use and reused for the rest of the session.
        if (sqlDB == null)
        {
            sqlDB = new SqliteDatabase("database");
        }
        return sqlDB;

    }

    public static void InsertDB(string table, string id, string content)
    {
        try
        {
            // Reads the row first to choose between INSERT and UPDATE. An existing row whose value
            // is empty, or a failed read, goes to the INSERT path, which replaces any row of that id.
            string existing = GetData(table, id);
            if (string.IsNullOrEmpty(existing))
            {
                // The INSERT lists no column names, so it relies on the table having exactly the
                // id and value columns in that order.
                string sql = string.Format("INSERT OR REPLACE INTO {0} VALUES('{1}','{2}');", table, FormatString(id), FormatString(content));
                SqlDB().ExecuteNonQuery(sql);
            }
            else
            {
                string sql = string.Format("UPDATE {0} SET {1}='{2}' WHERE {3}='{4}';", table, "value",
                                 FormatString(content), "id", FormatString(id));
                SqlDB().ExecuteNonQuery(sql);
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
        }
    }
    public static void ReplaceDB(string table, string id, string content)
    {
        try
        {
            // A single statement lets SQLite replace a conflicting row.
            string sql = string.Format("INSERT OR REPLACE INTO {0} VALUES('{1}','{2}');", table, FormatString(id), FormatString(content));
            SqlDB().ExecuteNonQuery(sql);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
        }
    }

    public static void Delete(string table, string id)
    {
        try
        {
            string sql = string.Format("DELETE FROM {0} WHERE {1}='{2}';", table, "id", FormatString(id));
            SqlDB().ExecuteNonQuery(sql);
        }
        catch (System.Exception e)
        {
            Logger.d(e.ToString());
        }
    }

    public static void DeleteAll(string table)
    {
        try
        {
            string sql = string.Format("DELETE FROM {0};", table);
            SqlDB().ExecuteNonQuery(sql);
        }
        catch (System.Exception e)
        {
            Logger.d(e.ToString());
        }
    }

    protected static string FormatString(string input)
    {
        if (input != null)
        {
            // Doubles single quotes so values fit inside the quoted SQL literals, turning O'Neil
            // into O''Neil, and turns null into an empty string. Table names are not passed
            // through this method.
            return input.Replace("'", "''");
        }
        return string.Empty;
    }

    public static string GetData(string table, string id)
    {
        try
        {
            string sql = string.Format("SELECT * FROM {0} WHERE {1}='{2}';", table, "id", FormatString(id));
            DataTable dt = SqlDB().ExecuteQuery(sql);
            if (dt.Rows.Count > 0)
            {
                // Only the first matching row's value column is returned.
                return (string)dt[0]["value"];
            }
            // An empty string signals both a missing row and a failed query, and CRUD treats
            // either as not found.
            return string.Empty;
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString());
            return string.Empty;
        }
    }

    public static List<string> GetAllData(string table)
    {
        try
        {
            string sql = string.Format("SELECT * FROM {0};", table);
            DataTable dt = SqlDB().ExecuteQuery(sql);
            List<String> rs = new List<string>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                String str = (string)dt[i]["value"];
                rs.Add(str);
            }
            return rs;
        }
        catch (System.Exception e)
        {
            Logger.d(e.ToString());
            // Returns null on failure, whereas an empty table yields an empty list.
            return null;
        }
    }
}
