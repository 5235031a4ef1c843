/*
 * Runs SQL against a key-protected SQLite database through native functions linked into the app
 * binary ("__Internal"). The one-argument constructor puts a working copy in persistentDataPath on
 * first run, copying or downloading it from StreamingAssets, and disables querying when no copy
 * can be made. ExecuteNonQuery and ExecuteQuery each open the connection lazily through Open, set
 * the key again, then prepare, step and finalize one statement. ExecuteQuery turns each row into
 * an object array typed by each cell's SQLite storage type and adds it to a DataTable.
 */
using System;

using System.Runtime.InteropServices;
using System.IO;

/// <summary>

/// SQLite 数据库借口

/// </summary>

public class SqliteDatabaseEncrypted
{
    #region SQLite 库函数定义
    /// <summary>
    /// Passphrase given to _sqlite3_key right after opening and again before each statement.
    /// </summary>
    private const string KEY = "YOUR_DATABASE_KEY";

    const int SQLITE_OK = 0;//Successful result

    const int SQLITE_ROW = 100;//Step has another row ready

    const int SQLITE_DONE = 101;//Step has finished executing

    const int SQLITE_INTEGER = 1; //The datatype code for integer

    const int SQLITE_FLOAT = 2; //The datatype code for float

    const int SQLITE_TEXT = 3; //The datatype code for text

    const int SQLITE_BLOB = 4; //The datatype code for blob

    const int SQLITE_NULL = 5; //The datatype code for null

    /// <summary>
    /// Filled by a successful Open and reused for every later statement.
    /// </summary>
    IntPtr _connection = IntPtr.Zero;//数据库连接描述符


    //打开数据库

    #region IOS
    [DllImport("__Internal", EntryPoint = "_sqlite3_open")]
    private static extern int _sqlite3_open(string filename, out IntPtr db);
    #endregion

    //关闭数据库

    #region IOS
    [DllImport("__Internal", EntryPoint = "_sqlite3_close")]
    private static extern int _sqlite3_close(IntPtr db);
    #endregion

    //SQLite预处理(查询)

    #region IOS
    [DllImport("__Internal", EntryPoint = "_sqlite3_prepare_v2")]
    private static extern int _sqlite3_prepare_v2(IntPtr db,// Database handle
                                              [MarshalAs(UnmanagedType.LPStr)] string zSql,//SQL statement, UTF-8 encoded

                                              int nByte, //Maximum length of zSql in bytes.
                                              out IntPtr ppStmpt,  //OUT: Statement handle
                                              IntPtr pzTail); //OUT: Pointer to unused portion of zSql
    #endregion

    //执行SQL语句

    #region IOS
    [DllImport("__Internal", EntryPoint = "_sqlite3_step")]
    private static extern int _sqlite3_step(IntPtr stmHandle);
    #endregion

    //结束查询操作

    #region IOS
    [DllImport("__Internal", EntryPoint = "_sqlite3_finalize")]
    private static extern int _sqlite3_finalize(IntPtr stmHandle);
    #endregion

    //返回错误信息

    #region IOS
    [DllImport("__Internal", EntryPoint = "_sqlite3_errmsg")]
    private static extern IntPtr _sqlite3_errmsg(IntPtr db);
    #endregion

    //返回结果的列数

    #region IOS
    [DllImport("__Internal", EntryPoint = "_sqlite3_column_count")]
    private static extern int _sqlite3_column_count(IntPtr stmHandle);
    #endregion

    //返回指定列的名字

    #region IOS
    [DllImport("__Internal", EntryPoint = "_sqlite3_column_name")]
    private static extern IntPtr _sqlite3_column_name(IntPtr stmHandle, int iCol);
    #endregion

    //返回指定列的类型

    #region IOS
    [DllImport("__Internal", EntryPoint = "_sqlite3_column_type")]
    private static extern int _sqlite3_column_type(IntPtr stmHandle, int iCol);
    #endregion

    //返回整形

    #region IOS
    [DllImport("__Internal", EntryPoint = "_sqlite3_column_int")]
    private static extern int _sqlite3_column_int(IntPtr stmHandle, int iCol);
    #endregion

    //返回文本

    #region IOS
    [DllImport("__Internal", EntryPoint = "_sqlite3_column_text")]
    private static extern IntPtr _sqlite3_column_text(IntPtr stmHandle, int iCol);
    #endregion

    //返回浮点型

    #region IOS
    [DllImport("__Internal", EntryPoint = "_sqlite3_column_double")]
    private static extern double _sqlite3_column_double(IntPtr stmHandle, int iCol);
    #endregion

    //返回BLOB

    #region IOS
    [DllImport("__Internal", EntryPoint = "_sqlite3_column_blob")]
    private static extern IntPtr _sqlite3_column_blob(IntPtr stmHandle, int iCol);
    #endregion

    //返回对应的BLOB字段的长度

    #region IOS
    [DllImport("__Internal", EntryPoint = "_sqlite3_column_bytes")]
    private static extern int _sqlite3_column_bytes(IntPtr stmHandle, int iCol);
    #endregion

    [DllImport("__Internal", EntryPoint = "_sqlite3_key")]
    private static extern int _sqlite3_key(IntPtr db, string key, int len);

    #endregion

    string pathDB;

    /// <summary>

    /// 构造：直接使用指定路径的数据库

    /// </summary>

    /// <param name="path">Database path.</param>

    public SqliteDatabaseEncrypted(string path, int i)
    {
        // Uses the path exactly as given, with no copy step, and CanExQuery keeps its initial
        // true.
        pathDB = path;
    }


    /// <summary>
    /// Set false by the constructor when no database file could be put in place. ExecuteNonQuery
    /// then returns silently and ExecuteQuery returns null.
    /// </summary>
    private bool CanExQuery = true;
    public SqliteDatabaseEncrypted(string dbName)
    {
        // The working copy lives in writable storage. Once it exists, later constructions skip
        // copying, so saved data is not replaced from StreamingAssets.
        pathDB = Path.Combine(UnityEngine.Application.persistentDataPath, dbName);

        Logger.d("[PATH] " + pathDB);

        if (!File.Exists(pathDB))

        {
            //指定数据库源文件路径（iOS设备上，StreamingAssetsPath的路径是”Application.dataPath +"/Raw/"”）

            string sourcePath = Path.Combine(UnityEngine.Application.streamingAssetsPath, dbName);
            Logger.d("[SOURCE PATH] " + sourcePath);


            //复制数据库文件到当前数据库
            if (sourcePath.Contains("://"))
            {
                UnityEngine.WWW www = new UnityEngine.WWW(sourcePath);
                while (!www.isDone) { };
                if (String.IsNullOrEmpty(www.error))
                {
                    System.IO.File.WriteAllBytes(pathDB, www.bytes);
                }
                else
                {
                    CanExQuery = false;
                }
            }
            else if (File.Exists(sourcePath))
            {
                // A plain path, as in the editor or on iOS, is copied directly.
                File.Copy(sourcePath, pathDB, true);
            }
            else
            {
                CanExQuery = false;
            }
        }

    }

    /// <summary>
    /// Becomes true after the first successful Open. From then on Open returns at once and the same
    /// _connection is reused.
    /// </summary>
    private bool IsConnectionOpen
    {
        get;
        set;
    }

    public string GetDBPath()
    {
        return pathDB;
    }

    /// <summary>

    /// 打开默认数据库

    /// </summary>

    public void Open()

    {

        this.Open(pathDB);

    }

    /// <summary>

    /// 打开指定数据库

    /// </summary>

    /// <param name="path">Path.</param>

    private void Open(string path)

    {

        if (IsConnectionOpen)

        {

            return;

        }
        Logger.d("[SQLCIPHER] Reading key ....");
        // A failed open throws before the key is set and before IsConnectionOpen changes, so the
        // next call tries again.
        if (_sqlite3_open(path, out _connection) != SQLITE_OK)

        {

            throw new SqliteException("Could not open database file: " + path);

        }
        // The key must be set on the fresh handle before any statement reads the encrypted file.
        _sqlite3_key(_connection, KEY, KEY.Length);
        Logger.d("[SQLCIPHER] End key ....");
        IsConnectionOpen = true;

    }

    /// <summary>

    /// 关闭数据库

    /// </summary>

    private void Close()

    {

    }

    /// <summary>

    /// 执行查询并且返回执行结果，适用于非结果性的操作

    /// </summary>

    /// <param name="query">Query.</param>

    public void ExecuteNonQuery(string query)
    {

        if (!CanExQuery) return;

        Open();

        if (!IsConnectionOpen)

        {

            throw new SqliteException("SQLite database is not open.");

        }
        _sqlite3_key(_connection, KEY, KEY.Length);

        IntPtr stmHandle = Prepare(query);

        // A non-query must finish in one step. A SELECT that yields SQLITE_ROW (100) instead of
        // SQLITE_DONE (101) is treated as a failure too.
        int result = _sqlite3_step(stmHandle);

        if (result != SQLITE_DONE)

        {

            // The message is read before finalizing so that the finalize call cannot replace it.
            string errMsg = Marshal.PtrToStringAnsi(_sqlite3_errmsg(_connection));

            // Calls _sqlite3_finalize directly rather than Finalize, so a second exception cannot
            // mask the statement's own error.
            _sqlite3_finalize(stmHandle);

            throw new SqliteException("Could not execute SQL statement. error_code :" + result + ". error_message :" + errMsg);

        }

        Finalize(stmHandle);

        Close();

    }

    /// <summary>

    /// Executes the query.

    /// </summary>

    /// <returns>The query.</returns>

    /// <param name="query">Query.</param>

    public DataTable ExecuteQuery(string query)
    {
        // Callers get null here, not an empty table.
        if (!CanExQuery)
        {
            UnityEngine.Debug.Log("ERROR: Can't execute the query, verify DB origin file");
            return null;
        }

        Open();

        if (!IsConnectionOpen)

        {

            throw new SqliteException("SQLite database is not open.");

        }

        _sqlite3_key(_connection, KEY, KEY.Length);

        IntPtr stmHandle = Prepare(query);

        // The column count is known right after prepare, so the table gets its headers even when
        // no row comes back.
        int columns = _sqlite3_column_count(stmHandle);

        DataTable results = new DataTable();

        for (int i = 0; i < columns; i++)

        {

            IntPtr headerptr = _sqlite3_column_name(stmHandle, i);

            string header = Marshal.PtrToStringAnsi(headerptr);

            results.Columns.Add(header);

        }

        // Any result other than SQLITE_ROW, whether SQLITE_DONE or an error, ends the loop, and
        // the rows read so far are returned.
        while (_sqlite3_step(stmHandle) == SQLITE_ROW)

        {

            object[] values = new object[columns];

            for (int i = 0; i < columns; i++)

            {

                // The type is checked per cell, because SQLite stores types per value, so one
                // column can give an int in one row and a string in another.
                int columnType = _sqlite3_column_type(stmHandle, i);

                switch (columnType)

                {

                    case SQLITE_INTEGER:

                        // sqlite3_column_int returns 32 bits, so INTEGER values beyond the int
                        // range do not come back whole.
                        values[i] = _sqlite3_column_int(stmHandle, i);

                        break;

                    case SQLITE_TEXT:

                        IntPtr valueptr = _sqlite3_column_text(stmHandle, i);

                        values[i] = Marshal.PtrToStringAnsi(valueptr);

                        break;

                    case SQLITE_FLOAT:

                        values[i] = _sqlite3_column_double(stmHandle, i);

                        break;

                    case SQLITE_BLOB:

                        IntPtr blobPtr = _sqlite3_column_blob(stmHandle, i);

                        int blobSize = _sqlite3_column_bytes(stmHandle, i);

                        // The bytes are copied into a managed array because the native blob
                        // pointer stays valid only until the next step or finalize.
                        byte[] arrBlob = new byte[blobSize];

                        Marshal.Copy(blobPtr, arrBlob, 0, blobSize);

                        values[i] = arrBlob;

                        break;
                    case SQLITE_NULL:

                        values[i] = null;

                        break;

                }

            }

            // values has one entry per column, in header order.
            results.AddRow(values);

        }

        Finalize(stmHandle);

        Close();

        return results;

    }

    /// <summary>

    /// 执行SQL语句

    /// </summary>

    /// <returns>The prepare.</returns>

    /// <param name="query">Query.</param>

    IntPtr Prepare(string query)

    {

        IntPtr stmHandle;

        //nByte为-1时读取到结尾的'\0'为止（多字节字符的字节数大于字符数）
        if (_sqlite3_prepare_v2(_connection, query, -1, out stmHandle, IntPtr.Zero) != SQLITE_OK)

        {
            // A failed prepare, such as a syntax error, throws with SQLite's own message and
            // leaves no statement to finalize.
            IntPtr errMsg = _sqlite3_errmsg(_connection);

            throw new SqliteException(Marshal.PtrToStringAnsi(errMsg));

        }

        return stmHandle;

    }

    /// <summary>

    /// 结束查询

    /// </summary>

    /// <param name="stmHandle">Stm handle.</param>

    void Finalize(IntPtr stmHandle)

    {

        // sqlite3_finalize releases the statement even when it reports an error, so the exception
        // here does not leave a handle behind.
        if (_sqlite3_finalize(stmHandle) != SQLITE_OK)

        {

            throw new SqliteException("Could not finalize SQL statement.");

        }

    }

}
