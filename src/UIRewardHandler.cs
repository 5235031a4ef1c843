/*
 * Fills a reward dialog's message and item count from a UIRewardType passed in boxed as an int.
 * The navigator and win objects are shown only for event wins, boss wins and area clears. Hide
 * closes the dialog and then acts on the current scene: it returns to Mypage from Battle, runs the
 * battle reward callback or closes social sharing in BossBattle, or closes the social dialog in
 * Mypage. Otherwise, for the tutorial reward, it clears the tutorial.
 */
using UnityEngine;

public class UIRewardHandler : GUIBaseDialogHandler {

    public GameObject navigator;
    public GameObject win;
    public UILabel lblMessage, lblNum;
    public BoxCollider col;

    UIRewardType curType;

    public override void OnBeginShow(object parameter)
    {
        // Casting through int means a null parameter throws.
        UIRewardType type = (UIRewardType)(int)parameter;
        curType = type;
        switch (type)
        {
            case UIRewardType.EVENT_WIN:
            case UIRewardType.BOSS_WIN:
            case UIRewardType.CLEAR_AREA:
                navigator.SetActive(true);
                win.SetActive(true);
                break;
            default:
                navigator.SetActive(false);
                win.SetActive(false);
                break;
        }
        switch (type)
        {
            case UIRewardType.EVENT_WIN:
                lblMessage.text = "敵をたおした！\nほら貝を手に入れた！";
                lblNum.text = "x1";
                break;
            case UIRewardType.SHARE_MYPAGE:
                lblMessage.text = "ほら貝を手に入れた！";
                lblNum.text = "x1";
                break;
            case UIRewardType.LV_UP:
                lblMessage.text = "城Lvが上がった！\nほら貝を手に入れた！";
                int castleLv = UserInfoService.GetUserInfo().CastleLv;
                int num = 0;
                // Only levels divisible by 5 give a reward. div = level / 5: level 35 gives 1, 40
                // gives 2, 65 gives 3, 75 gives 5, and 80 or more gives 10. Other levels show
                // "x0".
                if (castleLv % 5 == 0)
                {
                    int div = castleLv / 5;
                    if (div > 0 && div <= 7)
                    {
                        num = 1;
                    }
                    else if (div > 7 && div <= 11)
                    {
                        num = 2;
                    }
                    else if (div > 11 && div <=13)
                    {
                        num = 3;
                    }
                    else if (div > 13 && div <= 15)
                    {
                        num = 5;
                    }
                    else if (div > 15)
                    {
                        num = 10;
                    }
                }
                lblNum.text = "x" + num;
                break;
            case UIRewardType.BOSS_WIN:
                lblMessage.text = "初ステージクリア報酬！";
                lblNum.text = "x1";
                break;
            case UIRewardType.CLEAR_AREA:
                lblMessage.text = "初エリア統一報酬！";
                lblNum.text = "x1";
                break;
            case UIRewardType.SHARE_BOSS:
                lblMessage.text = "ほら貝を手に入れた！";
                lblNum.text = "x1";
                // This case also moves the dialog's first child down to y = -78.
                transform.GetChild(0).localPosition = new Vector3(0, -78, 0);
                break;
            case UIRewardType.INVITE:
                lblMessage.text = "招待コード認証成功！\nほら貝を手に入れた！";
                lblNum.text = "x2";
                break;
            case UIRewardType.TUT_DONE:
                lblMessage.text = "チュートリアル完了！\nほら貝を手に入れた！";
                lblNum.text = "x1";
                break;
            case UIRewardType.RECEIVE_INVITE:
                lblMessage.text = "友達招待に成功しました！ほら貝を手に入れた！";
                lblNum.text = "x2";
                break;
        }
    }

    public void Hide()
    {
        UIManager.Instance.HideDialog(DialogName.UIReward);
        // The scene checks come first, so the TUT_DONE branch is reached only outside Battle,
        // BossBattle and Mypage.
        if (Navigator.CurrentScene == Scene.Battle)
        {
            SingletonMono<TimeManager>.Instance.ScheduleEvent();
            Navigator.LoadScene(Scene.Mypage);
        }
        else if (Navigator.CurrentScene == Scene.BossBattle)
        {
            // When the share UI is open, Hide closes it instead of running the win/lose reward
            // callback.
            if(!SingletonMono<SocialShareManager>.Instance.isShow)
               UIBattleWinOrLoseHandler.Instance.GetRewardCallback();
            else
            {
                SocialShareManager.Instance.Close();
            }
        }
        else if (Navigator.CurrentScene == Scene.Mypage)
        {
            UIManager.Instance.HideDialog(DialogName.UISocial);
        }
        else if (curType == UIRewardType.TUT_DONE)
        {
            SingletonMono<TutorialController>.Instance.Clear();
            Navigator.LoadScene(Scene.Mypage);
        }
    }

    void Update()
    {
        // Re-enables the collider every frame, so anything that disables it elsewhere lasts at
        // most until the next frame.
        col.enabled = true;
    }
}
