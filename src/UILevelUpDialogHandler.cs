/*
 * Drives the castle level-up dialog: on show it fills in the cost and the before and after soldier
 * rates, and enables Yes only when soldiers cover the cost. Outside a tutorial, Update enables Yes
 * once soldiers reach the cost. During the castle-level tutorial the arrow shows, No is disabled,
 * and hiding the dialog advances the tutorial step. LevelUp hides the dialog first, then applies
 * the upgrade.
 */
using UnityEngine;



public class UILevelUpDialogHandler : GUIBaseDialogHandler {

		public UILabel lblMessage;
		public UILabel lblBefore;
		public UILabel lblAfter;
		public UILabel lblCost;
		public GameObject yesButton;

		public GameObject noButton;

		public GameObject tutArrow;


		private long targetSoldierNum;

		private UIButton button;

		
		public override void OnBeginShow (object parameter)
		{

		CastleLevel currentLv = UserInfoService.GetCurrentCastleLv(false);

		CastleLevel nextLv = UserInfoService.GetNextCastleLv();

		lblCost.text = string.Format("[000000]×{0}人消費[000000]", GameUtil.FormatNumber(currentLv.Cost));

		lblBefore.text = string.Format("[000000]{0}／秒[-]", GameUtil.FormatNumber(currentLv.SoldierPerSecond)) + "人";
		
		lblAfter.text = string.Format("[FF0000]{0}／秒[-]", GameUtil.FormatNumber(nextLv.SoldierPerSecond));
		button = yesButton.GetComponent<UIButton>();

		// The cost is remembered so Update can enable Yes once the soldier count reaches it.
		targetSoldierNum = currentLv.Cost;

		if(currentLv.Cost > UserInfoService.GetUserInfo().Soldiers) {
			button.isEnabled = false;
		}else{
			button.isEnabled = true;
		}

		if(TutorialController.CurrentType == TutorialType.UP_CASTLE_LV) {
			tutArrow.SetActive(true);
			
			noButton.GetComponent<UIButton>().isEnabled = false;
		}else {
			tutArrow.SetActive(false);
			noButton.GetComponent<UIButton>().isEnabled = true;
		}
	}


	public void Hide() {
		UIManager.Instance.HideDialog(DialogName.UILevelUpDialog);

		if(TutorialController.CurrentType == TutorialType.UP_CASTLE_LV) {
			TutorialController.CurrentData.MoveNext();
		}

		tutArrow.SetActive(false);
	}


	//レベルアップ
		public void LevelUp() {

				Hide ();


				// A return of 0 is treated as success, playing the level-up sound and refreshing
				// the page; any other value only plays the touch sound.
				if (UserInfoService.UpCastleLevel () == 0) {
						
						AudioManager.Instance.PlaySFX(Audio.LV_UP);
			
						
						// The page refresh is skipped when no MypageManager instance exists.
						if (MypageManager.Instance != null) {
								MypageManager.Instance.UpdateUserInfo (UserInfoService.GetUserInfo ());
								MypageManager.Instance.UpdateCaslteAndTownImage (true, true);
								TimeManager.Instance.UpdateSoldierPerSecond ();

								MypageAnimator.Instance.UpdateGenerateRate ();
						}

				}else{
					AudioManager.Instance.PlaySFX(Audio.TOUCH);
				}
		}

		void Update() {
			if(UserInfoService.GetUserInfo().Soldiers >= targetSoldierNum) {
				if(TutorialController.CurrentType == TutorialType.NONE && button != null) {
					button.isEnabled = true;
				}
			}
		}
}
