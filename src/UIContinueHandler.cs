/*
 * Continue dialog for a boss battle. It shows the soldier boost item count, and its two buttons
 * tell BossBattleManager to continue or lose the battle before closing.
 */
using UnityEngine;

public class UIContinueHandler : GUIBaseDialogHandler
{
    public UILabel lblBoostItemNum;
    public UIButton btnContinue;

    public override void OnBeginShow(object parameter)
    {
        lblBoostItemNum.text = "x" + UserInfoService.GetUserInfo().SoldiersBoostItemNum;
        // With zero boost items the continue button is disabled; any other count enables it.
        if (UserInfoService.GetUserInfo().SoldiersBoostItemNum == 0)
        {
            btnContinue.isEnabled = false;
        }
        else
        {
            btnContinue.isEnabled = true;
        }
    }

    public void Continue()
    {
        ManualSingletonMono<BossBattleManager>.Instance.ContinueBattle();
        UIManager.Instance.HideDialog(DialogName.UIContinue);
    }

    public void Hide()
    {
        ManualSingletonMono<BossBattleManager>.Instance.LooseBattle();
        UIManager.Instance.HideDialog(DialogName.UIContinue);
    }
}
