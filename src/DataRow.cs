/*
 * Dictionary-backed row whose indexer tolerates missing columns. Reading one gives null instead of
 * throwing, and writing one adds it.
 */
using System.Collections.Generic;

/// <summary>
/// Represents a row of data.
/// </summary>
public class DataRow : Dictionary<string, object>
{
    /// <summary>
    /// The value stored in the specified column.
    /// </summary>
    /// <param name="column">The name of the column.</param>
    /// <returns>The value stored in the column.</returns>
    public new object this[string column]
    {
        get
        {
            return ContainsKey(column) ? base[column] : null;
        }
        set
        {
            if (ContainsKey(column))
            {
                base[column] = value;
            }
            else
            {
                Add(column, value);
            }
        }
    }
}
