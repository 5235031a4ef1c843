/*
 * Query result holder made of a list of column names plus rows that map those names to values.
 * SqliteCommands reads it through the integer indexer, as in dt[0]["value"].
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

/// <summary>
/// Respresents a table of data.
/// </summary>
public class DataTable
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DataTable"/> class.
    /// </summary>
    public DataTable()
    {
        Columns = new List<string>();
        Rows = new List<DataRow>();
    }

    /// <summary>
    /// Gets the columns in the database.
    /// </summary>
    /// <value>The list of columns in the database.</value>
    public List<string> Columns
    {
        get;
        set;
    }

    /// <summary>
    /// Gets the rows in the database.
    /// </summary>
    /// <value>The list of rows in the database.</value>
    public List<DataRow> Rows
    {
        get;
        set;
    }

    /// <summary>
    /// Gets the row at the specified index.
    /// </summary>
    /// <param name="row">The index of the row.</param>
    /// <returns></returns>
    public DataRow this[int row]
    {
        get
        {
            // An index outside Rows throws ArgumentOutOfRangeException from the list.
            return Rows[row];
        }
    }

    /// <summary>
    /// Adds a row to the data.
    /// </summary>
    /// <param name="values">The values to add to the row.</param>
    public void AddRow(object[] values)
    {
        // Values are matched to columns by position, so with Columns [id, value] the array ["5",
        // "{}"] gives row["id"] = "5" and row["value"] = "{}". A length mismatch throws before any
        // row is added.
        if (values.Length != Columns.Count)
        {
            throw new IndexOutOfRangeException("The number of values in the row must match the number of column");
        }
        var row = new DataRow();
        for (int i = 0; i < values.Length; i++)
        {
            row[Columns[i]] = values[i];
        }
        Rows.Add(row);
    }
}
