/*
 * Copies a string by forwarding it to AndroidInterface.Instance.CopyToClipboard.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class ClipboardHelper
{
    //iPhone用のクリップボードへのコピー
	#region IOS
	[DllImport ("__Internal", EntryPoint = "_copyClipBoard")]
	private static extern void _copyClipBoard (string str);
    #endregion

    //クリップボードへのコピー関数
    public static void copyClipBoard(string str) 
    {
		AndroidInterface.Instance.CopyToClipboard (str);
    }


}
