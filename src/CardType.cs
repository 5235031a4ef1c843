/// <summary>
/// Card kinds. None is first, so it is the zero default before Card1 to Card3.
/// </summary>
public enum CardType
{
    None,
    Card1,
    Card2,
    Card3,
};
