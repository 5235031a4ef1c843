/*
 * A dialog with no setup on show, whose Hide closes the level-max dialog.
 */
using UnityEngine;


public class UIMaxLevelHandler : GUIBaseDialogHandler
{ 

public UIMaxLevelHandler ()
{
}

public override void OnBeginShow (object parameter)
{

}



public void Hide() {
				UIManager.Instance.HideDialog (DialogName.UILevelMax);

				
		}
}
