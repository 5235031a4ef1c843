/*
 * Shows the result dialog after a soldier, event or boss battle and routes the player onward.
 * OnBeginShow reads a BattleResult, given alone or in a dictionary with optional soldier losses
 * and unlock flags. It then sets up the tutorial or normal navigator, the face, the title sprite
 * and the message, and applies soldier losses. Hide, GetRewardCallback and the coroutines choose
 * the next step: return to Mypage, show a reward dialog, go to the boss scene, or offer the
 * defeated boss to the player. Hide reads the result and flags stored by OnBeginShow, so
 * OnBeginShow must run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIBattleWinOrLoseHandler : GUIBaseDialogHandler
{

   public GameObject cover;
    public UI2DSprite face;
    public GameObject sprWin;
    public GameObject sprLose;
    public UILabel lblMessage;
    public GameObject looseBoss;
    public GameObject buttonClose;
    public GameObject buttonToBoss;
    public BattleResult res;
    public GameObject tutArrow;
    public GameObject tutBalloonBoss;
    public GameObject tutBalloonSoldier;
    public GameObject tutNavigator;
    public GameObject navigator;
    public UILabel tutMessageBoss;
    public UILabel tutMessageSoldier;
    /// <summary>
    /// Set only from the dictionary key num; when that key is absent, it keeps whatever value it
    /// held before.
    /// </summary>
    long deadSoldierNum;
    /// <summary>
    /// Once the event bonus path sets this, Hide skips its event-win branch that schedules the
    /// event and loads Mypage.
    /// </summary>
    bool dontReturnMypage;

    /// <summary>
    /// Points to the dialog shown most recently and is assigned at the start of OnBeginShow.
    /// </summary>
    public static UIBattleWinOrLoseHandler Instance
    {
        get;
        set;
    }

    public override void OnBeginShow(object parameter)
    {
        Instance = this;
        lblMessage.alignment = NGUIText.Alignment.Center;
        looseBoss.SetActive(false);
        // Tutorial steps swap in the tutorial navigator and balloon. The soldier battle step hides
        // the win sprite, which the result branches below can turn back on.
        if (TutorialController.CurrentType == TutorialType.SOLDIER_BATTLE)
        {
            navigator.SetActive(false);
            tutNavigator.SetActive(true);
            tutArrow.SetActive(true);
            tutBalloonSoldier.SetActive(true);
            tutBalloonBoss.SetActive(false);
            sprWin.SetActive(false);
            tutMessageSoldier.text = "やったー！って喜ぶのはまだ\n早いわ！\n敵武将のおでましよ！";
        }
        else if (TutorialController.CurrentType == TutorialType.BOSS_BATTLE)
        {
            navigator.SetActive(false);
            tutNavigator.SetActive(true);
            tutBalloonBoss.SetActive(true);
            tutBalloonSoldier.SetActive(false);
            sprWin.SetActive(true);
            tutMessageBoss.text = "やったわね！\nこれでステージクリアよ！";
        }
        else
        {
            tutNavigator.SetActive(false);
            navigator.SetActive(true);
            tutBalloonBoss.SetActive(false);
            tutBalloonSoldier.SetActive(false);
            tutArrow.SetActive(false);
        }
        // The parameter is either a boxed BattleResult or a string-keyed dictionary that must hold
        // res. A null parameter throws at GetType, and any other type leaves data null, so the
        // lookup throws.
        if ((typeof(BattleResult)) == parameter.GetType())
        {
            res = (BattleResult)parameter;

        }
        else
        {
            Dictionary<string, object> data = parameter as Dictionary<string, object>;
            res = (BattleResult)data["res"];

            if (data.ContainsKey("num"))
            {
                deadSoldierNum = (long)data["num"];
            }

            // Like deadSoldierNum, the unlock flags keep their earlier values when their keys are
            // missing.
            if (data.ContainsKey("unlock_area"))
            {
                unlockArea = (bool)data["unlock_area"];
            }

            if (data.ContainsKey("unlock_item"))
            {
                unlockItem = (bool)data["unlock_item"];

            }
        }
        // WIN and WIN_EVENT share this path; a live BossBattleManager marks a boss battle win, and
        // otherwise the event bonus roll applies.
        if (res == BattleResult.WIN || res == BattleResult.WIN_EVENT)
        {
            face.sprite2D = SingletonMono<ResManager>.Instance.LoadSprite(ResourceType.NAV_FACE, 2L);
            sprWin.SetActive(true);
            sprLose.SetActive(false);
            if (ManualSingletonMono<BossBattleManager>.Instance != null )
			{
				Boss boss = ScenarioService.GetBossInfo(ManualSingletonMono<BossBattleManager>.Instance.subAreaInfo.BossId);
			   	long unlockItemId = ManualSingletonMono<BossBattleManager>.Instance.subAreaInfo.UnlockItemId;

				string unlockMsg = string.Empty;
				string unlockItemMsg = string.Empty;

				if(unlockArea)
				{
					unlockMsg = "\n[000000]新しいステージが開放された！[-]";
				}
				if(unlockItem)
				{
					unlockItemMsg = "\n[000000]店に装備品が追加された！[-]";
				}


				// The message is the defeated boss's name followed by zero, one or two unlock
				// lines.
				if(string.IsNullOrEmpty(unlockMsg) && string.IsNullOrEmpty(unlockItemMsg))
				{
					lblMessage.alignment = NGUIText.Alignment.Center;
					lblMessage.text = string.Format("[000000]{0}をたおした!![-]{1}{2}", boss.Name, string.Empty, string.Empty);
				}
				else
				{
					lblMessage.text = string.Format("[000000]{0}をたおした!![-]{1}{2}", boss.Name, unlockMsg, unlockItemMsg);
				}

			}
			else
			{
                // The roll is true for a draw below 0.2, e.g. 0.15, and false for e.g. 0.6, so
                // about one win in five grants the bonus.
                ProportionValue<bool>[] bonusChoices = new ProportionValue<bool>[] { ProportionValue.Create<bool>(0.2f, true), ProportionValue.Create<bool>(0.8f, false) };
                bool getBonus = bonusChoices.ChooseByRandom();
                // Outside Mypage, a bonus adds a boost item, closes this dialog through Hide and
                // shows the event reward instead of a message.
                if (getBonus && Navigator.CurrentScene != Scene.Mypage)
                {
                    UserInfoService.IncreaseBoostItem();
                    dontReturnMypage = true;
                    Hide();
                    UIManager.Instance.ShowDialog(DialogName.UIReward, UIRewardType.EVENT_WIN);
                }
                else
                {
                    lblMessage.text = "[000000]敵を撃破した！[-]";
                }
			}

			buttonClose.SetActive(true);
			buttonToBoss.SetActive(false);
        }
        else if (res == BattleResult.LOOSE)
        {
            face.sprite2D = SingletonMono<ResManager>.Instance.LoadSprite(ResourceType.NAV_FACE, 4L);
            // In the boss battle scene, the boss loss art replaces the normal lose sprite.
            if (Navigator.CurrentScene == Scene.BossBattle)
            {
                looseBoss.SetActive(true);
                sprLose.SetActive(false);
            }
            sprWin.SetActive(false);
            // The message and the deduction use the same count, which is removed from stored user
            // data and then from the Mypage animation.
            lblMessage.text = string.Format("[000000][003CFF]{0}人[-]の\n兵士が犠牲になった…[-]", GameUtil.FormatNumber(deadSoldierNum));
            buttonClose.SetActive(true);
            buttonToBoss.SetActive(false);
            UserInfoService.DescreaseSoldier(deadSoldierNum);
            SingletonMono<MypageAnimator>.Instance.DescreaseSoldier();
        }
        else if (res == BattleResult.WIN_GOTO_BOSS)
        {
            face.sprite2D = SingletonMono<ResManager>.Instance.LoadSprite(ResourceType.NAV_FACE, 2L);
            sprWin.SetActive(true);
            sprLose.SetActive(false);
            Boss boss = ScenarioService.GetBossInfo(ManualSingletonMono<BattleManager>.Instance.subAreaData.BossId);
            lblMessage.text = string.Format("[000000]{0}が現れた！！[-]", boss.Name);
            buttonClose.SetActive(false);
            buttonToBoss.SetActive(true);
        }

    }

    public void Hide()
    {

        UIManager.Instance.HideDialog(DialogName.UIBattleWinOrLose);
		// After a loss the player returns to Mypage, and the event is rescheduled when the
		// navigator's event parameter reads true.
		if(res == BattleResult.LOOSE)
        {
            if (Navigator.CurrentScene != Scene.Mypage)
                Navigator.LoadScene(Scene.Mypage);
			
			if (Navigator.GetParams("event", true) == "true")
                SingletonMono<TimeManager>.Instance.ScheduleEvent();
		}
		else if(res == BattleResult.WIN)
		{
            // Once the tutorial is finished, an area unlock grants one castle boost item and shows
            // the area clear reward instead of calling GetRewardCallback here. Every other WIN
            // case runs the callback at once.
            if (SingletonMono<GameConfig>.Instance.isFinishTut)
			{
                cover.SetActive(false);
                if (unlockArea)
                {
                    UserInfoService.UpdateBoostItemCastle(1);
                    UIManager.Instance.ShowDialog(DialogName.UIReward, UIRewardType.CLEAR_AREA);
                }
                else
                    GetRewardCallback();
			}
			else
				GetRewardCallback();
		}
        else if (res == BattleResult.WIN_EVENT && !dontReturnMypage)
        {
            SingletonMono<TimeManager>.Instance.ScheduleEvent();
            if (Navigator.CurrentScene != Scene.Mypage)
                Navigator.LoadScene(Scene.Mypage);
        }
    }
    bool unlockArea;
    bool unlockItem;
    /// <summary>
    /// Fades the boss scene, then decides whether to offer the defeated boss. The boss tutorial
    /// always offers it. Otherwise Probabillity is a percentage: e.g. 30 gives true with weight 0.3
    /// and false with 0.7. The offer appears only if the roll is true and the boss is still locked;
    /// otherwise Mypage loads after 1.5 seconds.
    /// </summary>
    public void GetRewardCallback()
    {
        Navigator.SetParams(new object[] { "fadeanim", "true" });
        ManualSingletonMono<BossBattleManager>.Instance.FadeAnim();
        if (TutorialController.CurrentType == TutorialType.BOSS_BATTLE)
        {
            Boss boss = ScenarioService.GetBossInfo(ManualSingletonMono<BossBattleManager>.Instance.subAreaInfo.BossId);
            StartCoroutine(DelayShowConfirmGetBossTutorial(boss.Name));
        }
        else
        {
            bool bossUnlocked = ScenarioService.IsBossUnlocked(ManualSingletonMono<BossBattleManager>.Instance.subAreaInfo.BossId);
            float probability = ManualSingletonMono<BossBattleManager>.Instance.subAreaInfo.Probabillity / 100f;
            ProportionValue<bool>[] choices = new ProportionValue<bool>[] { ProportionValue.Create<bool>(probability, true), ProportionValue.Create<bool>(1f - probability, false) };
            bool getBoss = choices.ChooseByRandom();
            if (getBoss && !bossUnlocked)
            {
                Boss boss = ScenarioService.GetBossInfo(ManualSingletonMono<BossBattleManager>.Instance.subAreaInfo.BossId);
                StartCoroutine(DelayShowConfirmGetBoss(boss.Name));
            }
            else
            {
                StartCoroutine(DelayLoadScene());
            }
        }
    }

    /// <summary>
    /// Closes this dialog and opens the boss battle, passing the current sub-area data and the dead
    /// soldier count as scene parameters.
    /// </summary>
    public void ToBoss()
    {
        UIManager.Instance.HideDialog(DialogName.UIBattleWinOrLose);
        Navigator.LoadScene(Scene.BossBattle, new object[] { "sub_area_data", ManualSingletonMono<BattleManager>.Instance.subAreaData, "dead_soldier_num", ManualSingletonMono<BattleManager>.Instance.GetDeadSoldier() });

    }

    IEnumerator DelayLoadScene()
    {
        yield return new WaitForSeconds(1.5f);
        Navigator.LoadScene(Scene.Mypage);
    }

    /// <summary>
    /// Hides the cover and waits 1.2 seconds, shows the boss and waits 0.3 seconds more, then asks
    /// a yes/no question answered through ConfirmGetBoss.
    /// </summary>
    IEnumerator DelayShowConfirmGetBoss(string bossName)
    {
        cover.SetActive(false);
        yield return new WaitForSeconds(1.2f);
        ManualSingletonMono<BossBattleManager>.Instance.ShowBoss();
        yield return new WaitForSeconds(0.3f);
        GUIMessageDialog.Show(ConfirmGetBoss, GameUtil.FormatText(string.Format("なんと！{0}がおきあがり家来になりたそうにこちらをみている！\n家来にしますか？", bossName)), GameMessageBox.MessageBoxButtons.YesNo, string.Empty, NavFace.NONE, -80f, false, NGUIText.Alignment.Left, 84);

    }

    /// <summary>
    /// Same timing, with a navigator hint added. Afterwards the object named Btn02 is looked up and
    /// its button and forwarded events are disabled; nothing is disabled if no object has that
    /// name.
    /// </summary>
    IEnumerator DelayShowConfirmGetBossTutorial(string bossName)
    {
        cover.SetActive(false);
        yield return new WaitForSeconds(1.2f);
        ManualSingletonMono<BossBattleManager>.Instance.ShowBoss();
        yield return new WaitForSeconds(0.3f);
        GUIMessageDialog.Show(ConfirmGetBoss, GameUtil.FormatText(string.Format("なんと！{0}がおきあがり家来になりたそうにこちらをみている！\n家来にしますか？", bossName)), GameMessageBox.MessageBoxButtons.YesNo, "倒した武将は運がよければ\n[FF0000]家来[-]にできるわ！", NavFace.F1, -80f, false, NGUIText.Alignment.Left, 84);
        GameObject btnNo = GameObject.Find("Btn02");
        if (btnNo != null)
        {
            btnNo.GetComponent<UIForwardEvents>().enabled = false;
            btnNo.GetComponent<UIButton>().isEnabled = false;
        }
    }

    /// <summary>
    /// Yes unlocks the boss, then either ends the tutorial by setting finish_tutorial and showing
    /// the closing popup, or opens the social dialog. Any other answer shows a farewell message
    /// whose Return button calls ToMypage.
    /// </summary>
    public bool ConfirmGetBoss(GameMessageBox.DialogResult res)
    {
        Boss boss = ScenarioService.GetBossInfo(ManualSingletonMono<BossBattleManager>.Instance.subAreaInfo.BossId);
        if (res == GameMessageBox.DialogResult.Yes)
        {
            ScenarioService.UnlockBoss(ManualSingletonMono<BossBattleManager>.Instance.subAreaInfo.BossId);
            if (TutorialController.CurrentType == TutorialType.BOSS_BATTLE)
            {
                Navigator.SetParams(new object[] { "finish_tutorial", "true" });
                SingletonMono<TutorialPopup>.Instance.Show(TutorialPopup.Position.BOTTOM, "この調子で[FF0000]天下統一[-]を目指\nしてがんばってね！", 1, true, true);
            }
            else
            {
                UIManager.Instance.ShowDialog(DialogName.UISocial);
            }
        }
        else
        {
            GUIMessageDialog.Show(ToMypage, GameUtil.FormatText(boss.Name + "はさびしそうに去って行った・・"), GameMessageBox.MessageBoxButtons.Return, string.Empty, NavFace.NONE, 0f, true, NGUIText.Alignment.Left, 90);
        }
        return true;
    }


    public bool ToMypage(GameMessageBox.DialogResult res)
    {
        Navigator.LoadScene(Scene.Mypage);
        return true;
    }
}
