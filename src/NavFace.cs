/// <summary>
/// Face choices. NONE is first, so it is the zero default before F1 to F4.
/// </summary>
public enum NavFace
{
    NONE,
    F1,
    F2,
    F3,
    F4,
}
