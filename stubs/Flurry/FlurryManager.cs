// Stand-in for the Flurry analytics plug-in: logEvent records the event in SdkRecord; nothing is sent.
public class FlurryManager
{
	public static readonly FlurryManager Instance = new FlurryManager();

	public void logEvent(string eventName) { SdkRecord.Add("Flurry", "logEvent", eventName); }
}
