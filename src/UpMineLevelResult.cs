/// <summary>
/// Result of a mine level-up attempt: SUCCESS or ERROR.
/// </summary>
public enum UpMineLevelResult
{
    SUCCESS,
    ERROR 
}
