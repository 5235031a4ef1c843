// Part of the stand-ins (no SDK's own): the shared record of what the game asked of the ad,
// analytics and offer-wall SDK stand-ins, one line a call: "Sdk.method(arg, ...)".
using System.Collections.Generic;

public static class SdkRecord
{
	public static readonly List<string> Calls = new List<string>();

	public static void Add(string sdk, string method, params object[] args) { Calls.Add(sdk + "." + method + "(" + string.Join(", ", args) + ")"); }
	public static void Clear() { Calls.Clear(); }
}
