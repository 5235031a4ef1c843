/*
 * Generic repository that maps one SQLite table of id and JSON value pairs to model objects,
 * keeping every loaded object in an in-memory dictionary keyed by the id string. SetTableName
 * preloads the whole table into that cache, and reads check the cache before SQLite. Inserts and
 * updates change both the cache and the table, then raise onChange for subscribers such as
 * CRUDListener. The table name must be set before use, which CRUDFactory does at registration.
 */
using UnityEngine;
using System.Collections.Generic;


public class CRUD<T> : GotTableName where T : class, JsonSerializer,  new()
{
    private string ALL = "ALL";
    protected string tableName;
    protected bool inited;
    /// <summary>
    /// Cache keyed by GetId().ToString(). FindById returns the cached instances themselves, so
    /// editing a returned object changes the cached copy before any write.
    /// </summary>
    protected Dictionary<string, T> dict = new Dictionary<string, T>();

    public event CRUDOnChange onChange;
	
    public CRUD()
    {

    }

    public virtual T FindById(string id)
    {

        if (dict.ContainsKey(id))
        {
            return dict[id];
        } 
        // On a cache miss, an empty string from SqliteCommands means no row or a failed read, and
        // null is returned without caching anything.
        string json = SqliteCommands.GetData(this.tableName, id);
	
        if (string.IsNullOrEmpty(json))
        {
            return default(T);
        }

        T obj = new T();
        obj.Deserialize(json);
        dict.Add(id, obj);

        return obj;
    }

    public virtual T FindById(long id)
    {
        return FindById(id.ToString());
    }
    /// <summary>
    /// Insert new row into the table, the row must not exist
    /// </summary>
    /// <param name="t">T.</param>
    public virtual void Insert(T t)
    {
        string id = t.GetId ().ToString ();
        string json = t.Serialize();
        // The cache entry is replaced before the database write and stays even if that write
        // fails, because SqliteCommands catches its own errors.
        if (dict.ContainsKey(id)) {
            dict.Remove(id);
        }
        dict.Add(id, t);

        SqliteCommands.InsertDB(this.tableName, id, json);

        //Notify about the change
        if (onChange != null)
        {
            onChange(t);
        }
    }

    public virtual void Insert(string id, string json)
    {
        SqliteCommands.InsertDB(this.tableName, id, json);
        //Notify about the change
        T obj = new T();
        obj.Deserialize(json);
        if (onChange != null)
        {
            onChange(obj);
        }
			
        if (dict.ContainsKey(id))
        {
            dict.Remove(id);
        }

        dict.Add(id, obj);
    }

    /// <summary>
    /// Deletes raise no onChange event.
    /// </summary>
    public virtual void Delete(string id)
    {
        if (dict.ContainsKey(id))
        {
            dict.Remove(id);
        }

        SqliteCommands.Delete(this.tableName, id);
    }

    public virtual void Delete(long id)
    {
        this.Delete(id.ToString());
    }

    public virtual void DeleteList(List<long> list)
    {
        foreach (var id in list)
        {
            this.Delete(id);
        }
    }

    public virtual void Delete(T t)
    {
        this.Delete(t.GetId().ToString());
    }

    /// <summary>
    /// Deletes all.
    /// </summary>

    public void DeleteAll()
    {
        dict.Clear();
        SqliteCommands.DeleteAll(tableName);
    }

    /// <summary>
    /// Update exsiting row, row must exist. Otherwise, another row will be inserted
    /// </summary>
    /// <param name="t">T.</param>
    public virtual void Update(T t)
    {
        string id = t.GetId().ToString();
        string json = t.Serialize();
        // InsertDB itself inserts when no row exists, so Update also works for a new id.
        SqliteCommands.InsertDB(this.tableName, id, json);
        //Notify about the change
        if (onChange != null)
        {
            onChange(t);
        }
        if (dict.ContainsKey(id))
        {
            dict.Remove(id);
        }

        dict.Add(id, t);

    }

    /// <summary>
    /// Insert a row if the row does not exist, update the row is exist
    /// </summary>
    /// <param name="t">T.</param>
    public virtual void InsertOrReplace(T t)
    {
        string id = t.GetId().ToString();
        string json = t.Serialize();
        // Uses SQLite INSERT OR REPLACE instead of the read-then-write path that Insert and Update
        // take.
        SqliteCommands.ReplaceDB(this.tableName, id, json);
        //Notify about the change
        if (onChange != null)
        {
            onChange(t);
        }
        if (dict.ContainsKey(id))
        {
            dict.Remove(id);
        }

        dict.Add(id, t);

    }

    public virtual List<T> GetAll ()
    {
        List<T> result = new List<T>();
        // When SetTableName has already preloaded the table no read is made; then, or when the read
        // fails (null, which does not count as a load), the cache values are returned, covering
        // every row loaded or written so far.
        List<string> list = inited ? null : SqliteCommands.GetAllData(this.tableName);
        if (list != null)
        {
            foreach (string json in list)
            {
                T obj = new T();
                obj.Deserialize(json);
                string id = obj.GetId().ToString();
                if (!dict.ContainsKey(id))
                {
                    dict.Add(id, obj);
                }
                result.Add(dict[id]);
            }
            inited = true;
        }
        else
        {
            foreach (T t in this.dict.Values)
            {
                result.Add(t);
            }
        }
		
        return result;
    }

    /// <summary>
    /// Counts cached objects only, without querying the table.
    /// </summary>
    public int Count()
    {
        return dict.Count;
    }
	
    public CRUD<T>  SetTableName(string tableName)
    {
        // The preload reads the table passed in, before the field is assigned. A null list means
        // the read failed, and inited then stays false.
        if (!inited)
        {
            List<string> list = SqliteCommands.GetAllData(tableName);
            if (list != null)
            {
                foreach (string json in list)
                {
                    T obj = new T();
                    obj.Deserialize(json);
                    string id = obj.GetId().ToString();
                    if (!dict.ContainsKey(id))
                    {
                        dict.Add(id, obj);
                    }
                }
                inited = true;
            }
        }
        this.tableName = tableName;
        return this;
    }

    public string GetTableName()
    {
        return tableName;
    }

    protected void notifyChange(T t)
    {
        if (onChange != null)
        {
            onChange(t);
        }
    }
}
