/// <summary>
/// Result of a castle level-up attempt: SUCCESS or ERROR.
/// </summary>
public enum UpCastleLevelResult
{
    SUCCESS,
    ERROR 
}
