/*
 * Clicking this object opens the event dialog through UIManager.
 */
using UnityEngine;

public class TestUISystem : MonoBehaviour {
    void OnClick()
    {
        UIManager.Instance.ShowDialog(DialogName.UIEventDialog, null);
    }
}
