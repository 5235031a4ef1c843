/*
 * Draws a developer test panel on every GUI pass, choosing controls by Navigator's current scene.
 * In battles, Win and Lose buttons zero the relevant side and open the result dialog. On the top
 * scene, three text fields overwrite the saved castle level, soldiers and boost items.
 */
using UnityEngine;

public class GameCheat : MonoBehaviour {
	private string soldier = string.Empty;
	private string castle = string.Empty;
	private string boost = string.Empty;
	void OnGUI() {
		if(Navigator.CurrentScene == Scene.BossBattle) {
			if(GUI.Button(new Rect(10, 200, 100, 50), "Win")) {
				// A boss win records the win, unlocks the sub-area and its item and removes dead
				// soldiers before zeroing boss HP and opening the dialog.
				UserPlayLogService.UpdateBossBattleWinTimes(1);
				//have new sub area
				ScenarioService.UnlockSubArea(BossBattleManager.Instance.subAreaInfo.Id);
				
				//have new item
				ItemService.UnlockItem(BossBattleManager.Instance.subAreaInfo.UnlockItemId);
				
				//boss battle more soldier die
				long deadSoldiers = (long)Navigator.GetParams("dead_soldier_num");
				UserInfoService.DescreaseSoldier(deadSoldiers);
				
				BossBattleManager.Instance.CurBossHP = 0;
				UIManager.Instance.ShowDialog(DialogName.UIBattleWinOrLose, BattleResult.WIN);
			}
			if(GUI.Button(new Rect(150, 200, 100, 50), "Lose")) {
				BossBattleManager.Instance.CurUserHP = 0;
				UIManager.Instance.ShowDialog(DialogName.UIBattleWinOrLose, BattleResult.LOOSE);
			}
		}
		
		if(Navigator.CurrentScene == Scene.Battle) {
			if(GUI.Button(new Rect(10, 200, 100, 50), "Win")) {
				BattleManager.Instance.CurEnemySoldier = 0;
				UIManager.Instance.ShowDialog(DialogName.UIBattleWinOrLose, BattleResult.WIN_GOTO_BOSS);
			}
			if(GUI.Button(new Rect(150, 200, 100, 50), "Lose")) {
				BattleManager.Instance.CurUserSoldier = 0;
				UIManager.Instance.ShowDialog(DialogName.UIBattleWinOrLose, BattleResult.LOOSE);
			}
		}
		
		if(Navigator.CurrentScene == Scene.Top) {		
			// These GUILayout groups place nothing, because the fixed Rects position every
			// control, but each Begin still needs its matching End.
			GUILayout.BeginVertical();
			GUILayout.BeginHorizontal();
			GUI.Label(new Rect(30, Screen.height - 50, 60, 50), "<color=red>Castle Level</color>");
			castle = GUI.TextField(new Rect(100, Screen.height - 50, 100, 50), castle);
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUI.Label(new Rect(30, Screen.height - 100, 60, 50), "<color=red>Soldier</color>");
			soldier = GUI.TextField(new Rect(100, Screen.height - 100, 100, 50), soldier);
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUI.Label(new Rect(30, Screen.height - 150, 60, 50), "<color=red>Boost item num</color>");
			boost = GUI.TextField(new Rect(100, Screen.height - 150, 100, 50), boost);
			GUILayout.EndHorizontal();
			
			if(GUI.Button(new Rect(300, Screen.height - 50, 100, 50), "Save")) {
				UserInfo info = UserInfoService.GetUserInfo();
				// int.Parse and long.Parse throw on empty or non-numeric text; the catch then
				// skips SaveUserInfo, yet last_time_login has already been set to 0.
				try {
					PlayerPrefs.SetInt("last_time_login", 0);
					PlayerPrefs.Save();
					info.CastleLv = int.Parse(castle);
					info.Soldiers =  long.Parse(soldier);
					info.SoldiersBoostItemNum =  long.Parse(boost);
					UserInfoService.SaveUserInfo(info, false);
				} catch {
				}
			}
			
			GUILayout.EndVertical();
		}
	}
}
