/// <summary>
/// Soldier pool identifiers: a general pool plus left and right pools.
/// </summary>
public enum PoolType
{
    SOLDIER,
    SOLDIER_LEFT,
    SOLDIER_RIGHT
}
