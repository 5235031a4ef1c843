/*
 * User data contract: JSON serialization plus export to a string-keyed dictionary.
 */
using System.Collections.Generic;

public interface UserModel : JsonSerializer
{
    Dictionary<string, object> ToDict();
}
