/*
 * Picks between a full-screen web view and a dialog web view on Android. InitWebView stores the
 * mode in a static flag, and showWebView and hideWebView route to the matching AndroidInterface
 * open or close call.
 */
using System.Runtime.InteropServices;

public class WebviewBinding  {

	private static bool isFullWebview = false;

	[DllImport ("__Internal")]
	private static extern void _initWebView(bool full);

	[DllImport ("__Internal")]
	private static extern void _showWebView(string url);

	[DllImport("__Internal")]
	private static extern void _hideWebView();

	public static void InitWebView(bool full) {
		isFullWebview = full;
	}

	public static void showWebView(string url){
		if(isFullWebview){
			AndroidInterface.Instance.OpenFullWebview(url);
		}else{
			AndroidInterface.Instance.OpenDialogWebview(url);
		}
	}

	public static void hideWebView(){
		if(isFullWebview){
			AndroidInterface.Instance.CloseFullWebview();
		}else{
			AndroidInterface.Instance.CloseDialogWebview();
		}
	}
}
