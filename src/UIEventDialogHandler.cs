/*
 * Handles the three choices of the event dialog: lose, fight or trap. Each choice hides the dialog
 * and clears MypageAnimator's busy flag. Lose and Trap also schedule the next event, while Fight
 * hands over to the battle scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System;



public class UIEventDialogHandler : GUIBaseDialogHandler {
	public UIButton btnTrap;


	public override void OnBeginShow (object parameter)
	{
		// Trap is only usable while at least one soldier boost item is held.
		if(UserInfoService.GetUserInfo().SoldiersBoostItemNum == 0) {
			this.btnTrap.isEnabled = false;
		} else {
			this.btnTrap.isEnabled = true;
		}

		
	}



	public void Lose() {
		UIManager.Instance.HideDialog(DialogName.UIEventDialog);
		Dictionary<string, object> param = new Dictionary<string, object>();
		
		
		//勝負の結果
		param.Add("res", BattleResult.LOOSE);

		// Losses are 1 to 50 percent of soldiers, floored; for example, a rate of 0.237 on 1,000
		// soldiers gives 237.
		float lossRate = UnityEngine.Random.Range(1f,50f)/100f;
		long deadNum = (long)Math.Floor(lossRate * UserInfoService.GetUserInfo().Soldiers);
		param.Add("num",deadNum);
		UIManager.Instance.ShowDialog(DialogName.UIBattleWinOrLose,param);
		TimeManager.Instance.ScheduleEvent();
		MypageAnimator.Instance.Busy = false;

	}



	public void Fight() {
		UIManager.Instance.HideDialog(DialogName.UIEventDialog);
		Navigator.LoadScene(Scene.Battle, new object[]{"sub_area_data", ScenarioService.GetDefaultSubArea(), "event", "true"});
		MypageAnimator.Instance.Busy = false;
	}



	public void Trap() {
		UIManager.Instance.HideDialog(DialogName.UIEventDialog);
		UIManager.Instance.ShowDialog(DialogName.UIBattleWinOrLose,BattleResult.WIN_EVENT);
		UserInfoService.DescreaseBoostItem();
		TimeManager.Instance.ScheduleEvent();
		MypageAnimator.Instance.Busy = false;
	}
}
