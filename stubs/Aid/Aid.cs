// Stand-in for the Aid SDK: showDialog records the call in SdkRecord; no dialog opens.
public class Aid
{
	public static void showDialog() { SdkRecord.Add("Aid", "showDialog"); }
}
