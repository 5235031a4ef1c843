/*
 * Adds change recording to the generic CRUD. The Insert, Update and Delete overloads without a
 * record flag pass true, so by default each write also stores a UserDataChange, which
 * SyncDataMananger later uploads. The object and long Delete overloads both end in the string-id
 * overload.
 */
using System;

public class UserBaseCrud<T>  : CRUD<T>,IUserCRUD where T : class, JsonSerializer,UserModel, new ()
{

	public UserModel FindUserModelById (string id){
		return base.FindById (id);
	}

	public void Delete (T obj, bool record)
	{
		Delete (obj.GetId(), record);
	}

	public override void Delete (T obj)
	{
		Delete (obj, true);
	}

	public void Delete (long id, bool record)
	{
		Delete (id.ToString(), record);
	}

	public override void Delete (long id)
	{
		Delete (id, true);
	}

	/// <summary>
	/// The change is stored before the base delete. An exception in either step is logged and
	/// swallowed, so callers see no error.
	/// </summary>
	public void Delete (string id, bool record)
	{
		try {
			if (record) {
				UserDataChange dataChange = new UserDataChange ();
				dataChange.AppendDelete (id,typeof(T).ToString());
				UserDataChangeCrud datachangecrud = CRUDFactory.GetCRUDByType<UserDataChangeCrud> ();
				datachangecrud.Insert (dataChange);
			}
			base.Delete(id);

		} catch (Exception e) {

			UnityEngine.Debug.LogError (e.ToString ());
		}
	}
	public override void Delete (string id)
	{
		Delete (id, true);
	}

	public void Insert (T obj, bool record){
		try {
			if (record) {
				UserDataChange dataChange = new UserDataChange ();
				dataChange.AppendOverwrite(obj);
				UserDataChangeCrud datachangecrud = CRUDFactory.GetCRUDByType<UserDataChangeCrud> ();
				datachangecrud.Insert (dataChange);
			}
			base.Insert(obj);

		} catch (Exception e) {
			
			UnityEngine.Debug.LogError (e.ToString ());
		}
	}

	public override void Insert (T obj){
		Insert (obj, true);
	}

	/// <summary>
	/// An update is an insert, recorded as an overwrite of the whole object.
	/// </summary>
	public void Update (T obj, bool record){
		this.Insert (obj,record);
	}

	public override void Update (T obj){
		Update (obj, true);
	}
}
