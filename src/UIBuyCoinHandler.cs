/*
 * Buy-coin dialog handler that prepares nothing on show and closes itself through UIManager.
 */
using UnityEngine;


public class UIBuyCoinHandler : GUIBaseDialogHandler
{
    public override void OnBeginShow(object parameter)
    {   
    }

    public void Hide()
    {
        UIManager.Instance.HideDialog(DialogName.UIBuyCoin);
    }

}
