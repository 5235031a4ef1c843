using System.Runtime.InteropServices;
using UnityEngine;

public class SocialShare
{
    [DllImport("__Internal")]
    private static extern void ShareOnFacebook(string message, string imageUrl);

    [DllImport("__Internal")]
    private static extern void ShareOnTwitter(string message, string imageUrl);

    [DllImport("__Internal")]
    private static extern void ShareOnLine(string message, string imageUrl);

    [DllImport("__Internal")]
    private static extern void ShareEmail(string message, string subject);

    [DllImport("__Internal")]
    private static extern void ReviewAppOnStore(string url);

    public static void ShareFacebook(string msg, string imgUrl)
    {
#if UNITY_IOS && !UNITY_EDITOR
	ShareOnFacebook(msg, imgUrl);
#endif
    }

    public static void ShareTwitter(string msg, string imgUrl)
    {
#if UNITY_IOS && !UNITY_EDITOR
	ShareOnTwitter(msg, imgUrl);
#endif
    }

    public static void ShareLine(string msg, string imgUrl)
    {
#if UNITY_IOS && !UNITY_EDITOR
        ShareOnLine(msg, imgUrl);
#endif
    }

    public static void ShareOnEmail(string msg, string subject)
    {
#if UNITY_IOS && !UNITY_EDITOR
        ShareEmail(msg, subject);
#endif
    }

    public static void ReviewOnStore(string url)
    {
#if UNITY_IOS && !UNITY_EDITOR
        ReviewAppOnStore(url);
#endif
    }
}
