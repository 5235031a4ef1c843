/// <summary>
/// Identifies UI panels: header, missions, sub-missions and collection.
/// </summary>
public enum GamePanel
{
    HEADER , 
    MISSIONS , 
    SUB_MISSIONS , 
    COLLECTION
}
