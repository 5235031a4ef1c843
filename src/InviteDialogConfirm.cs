/*
 * Holds a dialog's message label and title object, so callers can replace the message text and
 * show or hide the title.
 */
using UnityEngine;

public class InviteDialogConfirm : GUIBaseDialogHandler {

    public UILabel messageDilogConfirm, close;

    public GameObject title;
 
    public void HideDialogConfirm()
    {
    }

    public void SetMessage(string msg)
    {
        messageDilogConfirm.text = msg;
    }

    public void SetVisiableTitle(bool active)
    {
        title.SetActive(active);
    }
}
