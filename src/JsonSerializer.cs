/// <summary>
/// Contract for objects that have a long id and convert to and from a JSON string.
/// </summary>
public interface JsonSerializer
{
    long GetId();

    string Serialize();

    void Deserialize(string json);
    
}
