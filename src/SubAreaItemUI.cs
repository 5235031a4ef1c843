/*
 * Shows one sub-area row in the scenario list and, after a yes/no confirmation, starts the battle
 * for it. Show must run before a click, since ConfirmPlayBattle reads the stored sub-area.
 */
using UnityEngine;

public class SubAreaItemUI : MonoBehaviour
{
	private SubArea subAreaData = null;

	private int index;

	public UILabel lblName;
	public UILabel lblNum;
	public UILabel lblEnemy;

	public GameObject badgeNewArea;
	public GameObject badgeWin;
	public GameObject badgeClear;

    public void Show(SubArea subArea, int index)
    {
        subAreaData = subArea;
		this.index = index;

		lblName.text = subArea.Name;

		// index is the position in UIScenarioHandler's unlocked list, so area 3 at index 0 reads
		// "3-1".
		lblNum.text = subArea.AreaId.ToString()+"-"+(index+1).ToString();
		// Sub-area 1 shows a fixed enemy count of 10 rather than its EnemyNum.
		if(subAreaData.Id == 1)
		{
			lblEnemy.text = string.Format("敵兵数： {0}", "10");
		}
		else
		{
			lblEnemy.text = string.Format("敵兵数： {0}", GameUtil.FormatNumber(subArea.EnemyNum));
		}
		
		UserSubArea userSubArea = ScenarioService.GetUserSubArea(subArea.Id);
		if(userSubArea.PlayTimes == 0)
		{
			badgeNewArea.SetActive(true);
		}
		else
		{
			badgeNewArea.SetActive(false);
		}
		// A cleared sub-area with its boss unlocked shows the clear badge, and a cleared one with
		// the boss still locked shows the win badge; otherwise neither badge shows.
		if (userSubArea.ClearTimes > 0 && ScenarioService.IsBossUnlocked(subArea.BossId))
		{
			badgeClear.SetActive(true);
			badgeWin.SetActive(false);
		}
		else if (userSubArea.ClearTimes > 0 && !ScenarioService.IsBossUnlocked(subArea.BossId))
		{
			badgeWin.SetActive(true);
			badgeClear.SetActive(false);
		}
		else
		{
			badgeWin.SetActive(false);
			badgeClear.SetActive(false);
		}
    }

    void OnClick()
    {
		if (TutorialController.CurrentType == TutorialType.SCENARIO)
		{
			// During the scenario tutorial the tutorial advances before the dialog opens.
			TutorialController.CurrentData.MoveNext(true);
			GUIMessageDialog.Show(ConfirmPlayBattle, "出陣します。\nよろしいですか？", GameMessageBox.MessageBoxButtons.YesNo, "さっそく出陣してみましょう！", NavFace.F1, -1f, true, NGUIText.Alignment.Center, -1);
		}
		else
		{
			GUIMessageDialog.Show(ConfirmPlayBattle, "出陣します。\nよろしいですか？", GameMessageBox.MessageBoxButtons.YesNo, "いざ出陣だ！", NavFace.F1, -1f, true, NGUIText.Alignment.Center, -1);
		}
    }

    public bool ConfirmPlayBattle(GameMessageBox.DialogResult res)
    {
		if (res == GameMessageBox.DialogResult.Yes)
		{
			ScenarioService.UpdateSubAreaPlayTimes(subAreaData.Id);
			Navigator.LoadScene(Scene.Battle, new object[] { "sub_area_data", subAreaData });
		}
		else
		{
			// Declining returns to the sub-area list.
			UIScenarioHandler.Instance.ShowSubAreaList();
		}

        return true;
    }
}
