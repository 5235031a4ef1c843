/// <summary>
/// Declares an internal class that has no members and no behaviour.
/// </summary>
internal class en
{
}
