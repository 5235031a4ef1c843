using UnityEngine;

/// <summary>
/// Static wrapper that records whether the busy indicator is shown and forwards show and hide to
/// AndroidInterface.
/// </summary>
public class UIIndicator {
	
	private static bool status = false;

	private static AndroidJavaClass progressDialog = new AndroidJavaClass("android.app.ProgressDialog");
	
	
	public static void Init()
	{
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
	}
	
	public static void Show()
	{
		// Show always forwards, even when the indicator is already shown; status only records the
		// last call.
		if(status == false)
		{
			status = true;
		}
		ViewIndicator();
	}
	
	public static void Hide()
	{
		status = false;
		StopIndicator();
	}
		
	static void ViewIndicator()
	{
		AndroidInterface.Instance.ViewIndicator();
	}
	static void StopIndicator()
	{
		AndroidInterface.Instance.StopIndicator();
	}
}
