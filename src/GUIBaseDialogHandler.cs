/*
 * Base of a dialog's content script: its GUIDialogBase calls OnBeginShow with the show parameter
 * each time the dialog is shown.
 */
using UnityEngine;

public class GUIBaseDialogHandler : MonoBehaviour
{
    public virtual void OnBeginShow(object parameter)
    {
    }
}
