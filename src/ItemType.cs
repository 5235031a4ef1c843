/// <summary>
/// item  type  (Card lock type)
/// </summary>
public enum ItemType
{
   	None,
	Type1,
	Type2,
	Type3,
	Type4,
	Type5,
	Type6
}
