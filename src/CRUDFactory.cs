/*
 * Registry that builds one CRUD per table on first use and hands out the same instance on every
 * later lookup. Init runs only once, and each SetTableName call inside it preloads that table's
 * rows, so the first lookup of any kind loads every listed table.
 */
using UnityEngine;
using System.Collections.Generic;

public class CRUDFactory
{
    private static Dictionary<string, object> dic = new Dictionary<string, object>();
    private static bool hasInitialized = false;
    private static List<object> listAppDataTable = new List<object>();

    public static object GetCRUD(string name)
    {
        Init();
        // An unregistered name throws KeyNotFoundException.
        return dic[name];
    }

    public static object GetCRUDByModelName(string name)
    {
        Init();
        return dic["TYPE_" + name];
    }

    public static CRUD<T> GetCRUDByModel<T>()  where T : class, JsonSerializer,  new()
    {
        Init();
        return (CRUD<T>)dic["TYPE_" + typeof(T)];
    }

    public static T GetCRUDByType<T>() where T : class
    {
        Init();
        return (T)dic["IMPL_" + typeof(T)];
    }

    public static void Init() {
        if (hasInitialized == false) {
            Register<Area>(new AreaCrud().SetTableName("AREA"));
            Register<UserInfo>(new UserInfoCrud().SetTableName("USER_INFO"));
            Register<CastleLevel>(new CastleLevelCrud().SetTableName("CASTLE_LEVEL"));
            Register<Item>(new ItemCrud().SetTableName("ITEM"));
            Register<Boss>(new BossCrud().SetTableName("BOSS"));
            Register<ScenarioGroup>(new ScenarioGroupCrud().SetTableName("SCENARIO_GROUP"));
            Register<SubArea>(new SubAreaCrud().SetTableName("SUB_AREA"));
            Register<UserPlayLog>(new UserPlayLogCrud().SetTableName("USER_PLAY_LOG"));
            Register<UserDataChange>(new UserDataChangeCrud().SetTableName("USER_DATA_CHANGE"));
            Register<UserSubArea>(new UserSubAreaCrud().SetTableName("USER_SUB_AREA"));
            Register<UserItem>(new UserItemCrud().SetTableName("USER_ITEM"));
            hasInitialized = true;
        }
    }

    private static void Register<T>(GotTableName crudImplement) where T : class, JsonSerializer
    {
        // Each repository is stored under three keys: its table name, "TYPE_" plus the model type
        // name, and "IMPL_" plus the concrete CRUD class name. Dictionary.Add throws on a
        // duplicate key, so each table, model and CRUD class may be registered only once.
        dic.Add(crudImplement.GetTableName(), crudImplement);
        dic.Add("TYPE_" + typeof(T), crudImplement);
        dic.Add("IMPL_" + crudImplement.GetType(), crudImplement);
    }
	
}
