using System;

/// <summary>
/// Occurs when a query operation encounters a problem.
/// </summary>
public class SqliteException : Exception
{
  /// <summary>
  /// Initializes a new instance of the <see cref="SqliteException"/> class.
  /// </summary>
  /// <param name="message">The message wrapped by the exception.</param>
  public SqliteException(string message) : base(message)
  {
  }
}
