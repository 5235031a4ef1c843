/// <summary>
/// Hands out ad view ids in sequence, starting at 100000, one new id per call.
/// </summary>
internal static class IMobileAdViewIdManager
{
    private static int adViewIdCounter = 100000;

    internal static int createId()
    {
        return adViewIdCounter++;
    }
}
