/*
 * Contract for objects that fill themselves from a string-keyed dictionary of values.
 */
using System.Collections.Generic;

public interface JsonDeserializer
{
    void Deserialize(Dictionary<string, object> dict);
}
