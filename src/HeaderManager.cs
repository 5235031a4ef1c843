/*
 * Refreshes the header's labels from the current user info every frame and handles the castle
 * boost purchase flow. Each label is optional and is skipped when unassigned. The boost meter is
 * shown only while a castle boost runs. ConfirmBuyBoostCastle chooses between a shop prompt and a
 * use prompt, and the dialog calls back into ToShopCallback or ConfirmUseBoostCastle with the
 * player's answer.
 */
using UnityEngine;

public class HeaderManager : MonoBehaviour
{
		public UILabel lblSoldiers;
		public UILabel lblAttack;
		public UILabel lblDefense;
		public UILabel lblHitPoin;
		public UILabel lblCastleStatus;
		public UILabel lblDrumSoldier;
		public UILabel lblCastleLv;
		public UIProgressBar castleBoostMeter;
		public UILabel lblSoldierBoostItemNum;

		private CastleLevel curCastleLv;
		
		
		void Update ()
		{
				UpdateHeaderInfo (UserInfoService.GetUserInfo ());
		}

		public void UpdateHeaderInfo (UserInfo userInfo)
		{
				if (lblSoldiers != null) {
						lblSoldiers.text = GameUtil.FormatNumber (userInfo.Soldiers) + "人";
				}

		if (lblAttack != null) {
			lblAttack.text = GameUtil.FormatNumber(userInfo.ATK);
		}
		
		if (lblDefense != null) {
			lblDefense.text = GameUtil.FormatNumber(userInfo.DEF);
		}
		if (lblHitPoin != null) {
			lblHitPoin.text = GameUtil.FormatNumber(userInfo.HP);
		}

		if (lblDrumSoldier != null) {
						lblDrumSoldier.text = GameUtil.FormatNumber (ItemService.GetItemById (userInfo.Taiko).Soldiers);
		}

			if (lblCastleStatus != null) {
				// NGUI colour tags wrap the rate: red while a castle boost or cat time is active,
				// black otherwise, with [-] ending the colour.
				if ((UserInfoService.IsBoostingCastle()) || TimeManager.Instance.isCatTime) {
					lblCastleStatus.text = string.Format ("[FF0000]{0}／秒[-]", GameUtil.FormatNumber (TimeManager.Instance.soldierPerSecond));
				} else {
					lblCastleStatus.text = string.Format ("[000000]{0}／秒[-]", GameUtil.FormatNumber (TimeManager.Instance.soldierPerSecond));
				}
		}

		if (lblCastleLv != null) {
			lblCastleLv.text = string.Format("Lv:{0}", userInfo.CastleLv);
		}
		if(UserInfoService.IsBoostingCastle()) {
			castleBoostMeter.gameObject.SetActive(true);

			// The fill is the remaining boost time divided by the BoostSeconds of item 105.
			castleBoostMeter.value = (UserInfoService.GetUserInfo().BoostCastleRemainTime / ItemService.GetItemById(105).BoostSeconds);

		}else {
			castleBoostMeter.gameObject.SetActive(false);
		}

		if (lblSoldierBoostItemNum != null) {
			lblSoldierBoostItemNum.text = "x" + userInfo.SoldiersBoostItemNum;
		}
}

public void ConfirmBuyBoostCastle() {

		// Nothing happens while a boost is already running, so a second boost cannot be started
		// from here.
		if(UserInfoService.IsBoostingCastle()) {
			return;
		}
		//持っていない場合は確認ダイアログ
		if (UserInfoService.GetNumOfBoostItems(ItemType.Type5) <= 0) {
				
				GUIMessageDialog.Show(ToShopCallback,
					"アイテムがありません。\n購入しますか？",
					GameMessageBox.MessageBoxButtons.YesNo);
		}else{
			GUIMessageDialog.Show(ConfirmUseBoostCastle,
				"ほら貝を使いますか？\n[FF0000]" + "3分間[-]兵士の増加速度が[FF0000]" + "2倍[-]に！",
				GameMessageBox.MessageBoxButtons.YesNo);
		}
}

	public bool ConfirmUseBoostCastle(GameMessageBox.DialogResult res){
		if(res == GameMessageBox.DialogResult.Yes) {
			Item item = UserInfoService.GetCurrentItem(ItemType.Type5);

			// Only a Yes answer starts the boost; any answer returns true.
			TimeManager.Instance.UseBoost(false);
		}
		return true;
	}


	public bool ToShopCallback(GameMessageBox.DialogResult res) {
		if(res == GameMessageBox.DialogResult.Yes) {
			// The parameters are stored before Show, so they are already set when the shop opens.
			Navigator.SetParams(new object[]{"buy_boost_item","true"});
			ShopController.Instance.Show();
		}
		return true;
	}
}
