/*
 * Stores UserDataChange entries in SQLite as JSON text keyed by each entry's uid, and rebuilds
 * them by deserializing each stored string.
 */
using System.Collections.Generic;

public class UserDataChangeCrud : CRUD<UserDataChange> {
	public override void Insert (UserDataChange t) {
		var id = t.uid;
		var data = t.Serialize ();
		SqliteCommands.InsertDB (tableName, id, data);
	}

	/// <summary>
	/// Replacing is delegated to Insert, so both calls end up in SqliteCommands.InsertDB.
	/// </summary>
	public override void InsertOrReplace (UserDataChange t) {
		Insert (t);
	}

	public override List<UserDataChange> GetAll () {
		var all = new List<UserDataChange> ();
		List<string> list = SqliteCommands.GetAllData(tableName);
		foreach (var json in list)
		{
			UserDataChange data = new UserDataChange();
			data.Deserialize(json);
			all.Add(data);
		}
		
		return all;
	}

	public void DeleteAll (List<UserDataChange> userDataChanges) {
		SqliteCommands.DeleteAll(tableName);
	}
}
