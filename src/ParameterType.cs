/// <summary>
/// Stat kinds a value can apply to: ATK, DEF, HP and DRUM.
/// </summary>
public enum ParameterType
{
    ATK,
    DEF,
    HP,
    DRUM
}
