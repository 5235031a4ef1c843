/// <summary>
/// Contract for types that report a table name as a string.
/// </summary>
public interface GotTableName
{
        string GetTableName();
}
