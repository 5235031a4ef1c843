/// <summary>
/// Lookup contract that returns the UserModel for a given string id.
/// </summary>
public interface IUserCRUD
{
    UserModel FindUserModelById(string id);
}
