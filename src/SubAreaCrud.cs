/// <summary>
/// Binds SubArea to the generic CRUD storage without adding or overriding any members.
/// </summary>
public class SubAreaCrud : CRUD<SubArea>
{
}
