/*
 * Shows a review request through AndroidInterface and handles its three button callbacks. The
 * first action unlocks item 7 and updates the shop badge only if no review was recorded before. It
 * then records the review and opens the store pages. The second action only logs, and the third
 * saves false through SaveStatusReviewApp.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class UIReviewAppHandller : MonoBehaviour
{
    [DllImport("__Internal")]
    extern static private void _showReviewPopup(string title, string message, string action1, string action2, string action3);

    public static void ShowReviewPopup()
    {
        AndroidInterface.Instance.ShowReviewPopup("レビューのお願い",
                                                  "いまレビューすると、伝説の武器が出現！今後のアップデートや開発のはげみになるため、☆5でレビューをいただけると嬉しいです。",
                                                  "レビューする",
                                                  "しない",
                                                  "今後表示しない");
    }

    public void GotoAppstore(string msg)
    {
        Logger.d("Alert callback action 1");
        // IsReviewAppBefore is checked before ReviewedApp records the review, so repeated reviews
        // do not unlock the item again.
        if(!UserInfoService.IsReviewAppBefore())
        {
            ItemService.UnlockItem(7L);
            ShopController.Instance.UpdateBadge();
        }

        UserInfoService.ReviewedApp();
        SocialShare.ReviewOnStore("https://itunes.apple.com/jp/app/fang-zhi-chonmagewasawasa/id950187263");
        AndroidInterface.Instance.RateApp();
    }

    public void CancelClicked(string msg)
    {
        Logger.d("Alert callback action 2");

    }

    public void DisableClicked(string msg)
    {
        Logger.d("Alert callback action 3");
        UserInfoService.SaveStatusReviewApp(false);
    }
}
