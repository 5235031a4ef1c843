/*
 * Stand-in for the SQLite plug-in's SqliteDatabase class. The game's SQL runs through
 * Microsoft.Data.Sqlite on the file Application.persistentDataPath/<name>. When that file is
 * missing it is made by running the shipped StreamingAssets/<name>.sql, as the plug-in copies the
 * shipped database on first run. Results come back in the game's DataTable, failures as the
 * game's SqliteException. Each call opens and closes its own connection.
 */
using System;
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

public class SqliteDatabase
{
    private readonly string connectionString;

    public SqliteDatabase(string dbName)
    {
        string path = Application.persistentDataPath + "/" + dbName;
        string source = Application.streamingAssetsPath + "/" + dbName + ".sql";
        if (!File.Exists(path) && File.Exists(source))
        {
            // Built beside the target and moved into place, so a failed build leaves no file.
            string temp = path + ".tmp";
            File.Delete(temp);
            connectionString = new SqliteConnectionStringBuilder { DataSource = temp, Pooling = false }.ToString();
            Run(File.ReadAllText(source), command =>
            {
                using (SqliteTransaction transaction = command.Connection.BeginTransaction())
                {
                    command.Transaction = transaction;
                    command.ExecuteNonQuery();
                    transaction.Commit();
                }
                return null;
            });
            File.Move(temp, path);
        }
        connectionString = new SqliteConnectionStringBuilder { DataSource = path, Mode = SqliteOpenMode.ReadWrite, Pooling = false }.ToString();
    }

    public void ExecuteNonQuery(string query)
    {
        Run(query, command => { command.ExecuteNonQuery(); return null; });
    }

    public DataTable ExecuteQuery(string query)
    {
        return Run(query, command =>
        {
            DataTable table = new DataTable();
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    table.Columns.Add(reader.GetName(i));
                }
                while (reader.Read())
                {
                    object[] values = new object[reader.FieldCount];
                    for (int i = 0; i < values.Length; i++)
                    {
                        values[i] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                    }
                    table.AddRow(values);
                }
            }
            return table;
        });
    }

    private DataTable Run(string query, Func<SqliteCommand, DataTable> work)
    {
        try
        {
            using (SqliteConnection connection = new SqliteConnection(connectionString))
            {
                connection.Open();
                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = query;
                    return work(command);
                }
            }
        }
        catch (Microsoft.Data.Sqlite.SqliteException e)
        {
            throw new SqliteException(e.Message);
        }
    }
}
