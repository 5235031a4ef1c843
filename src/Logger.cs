using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// Declares a native log_ import; d accepts a message and discards it.
/// </summary>
public class Logger {
	
	[DllImport("__Internal")]
	private static extern void log_(string message);
	
	public static void d(string msg)
	{
	}
}
