/// <summary>
/// Stores UserSubArea records through UserBaseCrud without adding members.
/// </summary>
public class UserSubAreaCrud : UserBaseCrud<UserSubArea>
{
	
}
