/*
 * Boss battle result dialog. OnBeginShow picks win or lose at random: Random.value above 0.5 shows
 * the win dialog, otherwise the lose dialog. ShowBossEscape and ShowGetBoss replace the win dialog
 * with their own, and ReturnMypage resets the navigator before loading Mypage.
 */
using UnityEngine;

public class UIBossBattleResult : GUIBaseDialogHandler
{
    public GameObject winDialog;
    public GameObject loseDialog;
    public GameObject bossEscapeDialog;
    public GameObject getBossDialog;
    public UILabel resultMsg;

    public override void OnBeginShow(object parameter)
    {
        if(Random.value > 0.5f)
            ShowWin();
        else
            ShowLose();
    }

    public void ShowWin()
    {
        resultMsg.text = "勝\nっ\nた";
        winDialog.SetActive(true);
    }

    public void ShowLose()
    {
        resultMsg.text = "負\nけ\nる\nと\n思\nえ\nば\n負\nけ\nる";
        loseDialog.SetActive(true);
    }

    public void ShowBossEscape()
    {
        resultMsg.text = "勝\nっ\nた";
        winDialog.SetActive(false);
        bossEscapeDialog.SetActive(true);
    }

    public void ShowGetBoss()
    {
        resultMsg.text = "勝\nっ\nた";
        winDialog.SetActive(false);
        getBossDialog.SetActive(true);
    }

    public void ReturnMypage()
    {
        Navigator.Reset();
        Navigator.LoadScene(Scene.Mypage);
    }
}
