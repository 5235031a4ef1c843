/*
 * Shows the play history panel. Show marks it as showing, activates the frame, cover and content,
 * loads the play log into each label, and captures history.png, the file SocialShareManager
 * attaches for a history share. Hide turns the panel off, hides the footer, and shows the drum and
 * the collection view. The share classes read the showing flag to decide what to restore after
 * sharing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UserplayLogHandler : SingletonMono<UserplayLogHandler> {

	public GameObject frame;
	public GameObject content;
	public GameObject cover;
	public UILabel labelTotalSoldiers;
	public UILabel labelMaxSoldiers;
	public UILabel labelSoldiersTapDrum;
	public UILabel labelTapTimes;
	public UILabel labelBattleWinTimes;
	public UILabel labelBattleLoseTimes;
	public UILabel labelBattleEscapeTimes;

	public UILabel labelBossBattleWintimes;
	public UILabel labelBossBattleLoseTime;
	public UILabel labelBossBattleEscapeTimes;
	public UILabel lblCardWinTimes;
	public UILabel lblCardLooseTimes;
	public UILabel lblCardDrawTimes;
	public UILabel lblHighestCombo;
	public UILabel lblHighestComboBoss;

	private UserPlayLog userPlayLog;
	public bool showing;

	public void Show(){
		showing=true;
		frame.SetActive(true);
		cover.SetActive(true);
		content.SetActive(true);
		userPlayLog = UserPlayLogService.GetUserPlayLog ();
		UpdatePlayLog ();
		StartCoroutine (Capture ());
	}

	public void Hide(){
		showing=false;
		frame.SetActive(false);
		cover.SetActive(false);
		content.SetActive(false);
		PanelManager.Instance.HideFooter();
		PanelManager.Instance.ShowDrum();
		CollectionHandler.Instance.Show();
	}

	IEnumerator Capture(){
		// The screenshot is taken half a second after Show, not in the same frame that the labels
		// are set.
		yield return new WaitForSeconds(0.5f);
		Application.CaptureScreenshot("history.png");
	}

	void UpdatePlayLog(){
		// userPlayLog must already be loaded, which Show does before calling this; each count is
		// formatted through GameUtil.FormatNumber.
		labelTotalSoldiers.text = GameUtil.FormatNumber (userPlayLog.TotalSoldiers);
		labelMaxSoldiers.text = GameUtil.FormatNumber (userPlayLog.MaxSoldiers);
		labelSoldiersTapDrum.text = GameUtil.FormatNumber (userPlayLog.TapSoldiers);
		labelTapTimes.text = GameUtil.FormatNumber (userPlayLog.TapTimes);
		labelBattleWinTimes.text = GameUtil.FormatNumber (userPlayLog.Battle_WinTimes);
		labelBattleLoseTimes.text = GameUtil.FormatNumber (userPlayLog.Battle_LoseTimes);
		labelBattleEscapeTimes.text = GameUtil.FormatNumber (userPlayLog.Battle_EscapeTimes);
		labelBossBattleWintimes.text = GameUtil.FormatNumber (userPlayLog.Boss_WinTimes);
		labelBossBattleLoseTime.text = GameUtil.FormatNumber (userPlayLog.Boss_LoseTimes);
		labelBossBattleEscapeTimes.text = GameUtil.FormatNumber (userPlayLog.Boss_EscapeTimes);
		lblCardWinTimes.text = GameUtil.FormatNumber (userPlayLog.CardWinTimes);
		lblCardLooseTimes.text = GameUtil.FormatNumber (userPlayLog.CardLooseTimes);
		lblCardDrawTimes.text = GameUtil.FormatNumber (userPlayLog.CardDrawTimes);
		lblHighestCombo.text = GameUtil.FormatNumber(userPlayLog.HighestCombo);
		lblHighestComboBoss.text= GameUtil.FormatNumber(userPlayLog.HighestComboBoss);
	}
}
