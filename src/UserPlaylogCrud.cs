/// <summary>
/// Binds UserPlayLog to the generic CRUD storage with no extra members.
/// </summary>
public class UserPlayLogCrud : CRUD<UserPlayLog>
{
	
}
