/*
 * Both level-up actions only open the same level-up dialog; neither one changes a level here.
 */
using UnityEngine;

public class UserStatusManager : MonoBehaviour {


	public void IncreaseGoldStorageLV()
	{
		UIManager.Instance.ShowDialog (DialogName.UILevelUpDialog);
	}

	public void IncreaseBarracksLv()
	{
		UIManager.Instance.ShowDialog (DialogName.UILevelUpDialog);
	}


}
