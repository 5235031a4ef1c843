/*
 * A dialog under the GUIManager. Its content (guiControlDlg) is what OnInit loads, else the
 * dialog's first child, else the dialog's own object; the content is inactive while the dialog is
 * hidden. Showing activates the content and calls OnBeginShow of every GUIBaseDialogHandler on the
 * dialog's object or below it; hiding takes the dialog out of UIManager's showing list and
 * deactivates the content. A show or hide waits the time OnBeginShow / OnBeginHide returns (with an
 * effect); a later show or hide cancels an unfinished one.
 */
using UnityEngine;
using System.Collections;

public class GUIDialogBase : MonoBehaviour
{
    public enum GUIPanelStatus
    {
        Invalid,
        Hidden,
        Showing,
        Showed,
        Hiding
    }

    public DialogName dialogName;
    public GUIPanelStatus status = GUIPanelStatus.Invalid;
    public bool useBlackBolder = true;
    public int layer;
    public int saveLayer;

    public GameObject guiControlLocation { get; set; }
    public GameObject guiControlDlg { get; private set; }

    // Counts shows and hides: a coroutine ending an older one does nothing.
    private int version;

    protected void Start()
    {
        TryLoad();
    }

    /// <summary>
    /// Loads the content once and hides it.
    /// </summary>
    public void TryLoad()
    {
        if (status != GUIPanelStatus.Invalid)
        {
            return;
        }
        guiControlDlg = OnInit();
        if (guiControlDlg == null)
        {
            guiControlDlg = transform.childCount > 0 ? transform.GetChild(0).gameObject : gameObject;
        }
        guiControlDlg.SetActive(false);
        status = GUIPanelStatus.Hidden;
    }

    public bool TryShow(bool showBorder, bool isEffect, object parameter)
    {
        TryLoad();
        int id = ++version;
        status = GUIPanelStatus.Showing;
        SaveColliderState();
        OnPrepareBeginShow(showBorder, isEffect, parameter);
        float time = OnBeginShow(showBorder, isEffect, parameter);
        if (isEffect && time > 0)
        {
            StartCoroutine(EndAfter(id, time, true, false));
        }
        else
        {
            EndShow(id);
        }
        return true;
    }

    /// <summary>
    /// Takes the dialog out of UIManager's showing list and hides it; isDestroy hides it at once.
    /// </summary>
    public void Hide(object parameter, bool isDestroy)
    {
        UIManager manager = UIManager.Instance;
        while (manager != null && manager.ShowingDialogList.Contains(dialogName))
        {
            manager.RemoveDialogInShowList(dialogName);
        }
        if (status != GUIPanelStatus.Showing && status != GUIPanelStatus.Showed)
        {
            return;
        }
        int id = ++version;
        status = GUIPanelStatus.Hiding;
        float time = OnBeginHide(parameter);
        if (!isDestroy && time > 0)
        {
            StartCoroutine(EndAfter(id, time, false, isDestroy));
        }
        else
        {
            EndHide(id, isDestroy);
        }
    }

    IEnumerator EndAfter(int id, float time, bool show, bool isDestroy)
    {
        yield return new WaitForSeconds(time);
        if (show)
        {
            EndShow(id);
        }
        else
        {
            EndHide(id, isDestroy);
        }
    }

    void EndShow(int id)
    {
        if (id == version)
        {
            status = GUIPanelStatus.Showed;
        }
    }

    void EndHide(int id, bool isDestroy)
    {
        if (id != version)
        {
            return;
        }
        guiControlDlg.SetActive(false);
        status = GUIPanelStatus.Hidden;
        RestoreColliderState();
        OnEndHide(isDestroy);
    }

    /// <summary>
    /// The highest sortingOrder of the live UIPanels.
    /// </summary>
    public int GetHighestSortingOrder()
    {
        int highest = 0;
        foreach (UIPanel panel in FindObjectsOfType<UIPanel>())
        {
            if (panel.sortingOrder > highest)
            {
                highest = panel.sortingOrder;
            }
        }
        return highest;
    }

    /// <summary>
    /// Loads the content and returns it; null uses the first child (or the dialog itself).
    /// </summary>
    public virtual GameObject OnInit()
    {
        return null;
    }

    protected virtual void OnPrepareBeginShow(bool showBorder, bool isEffect, object parameter)
    {
        guiControlDlg.SetActive(true);
    }

    /// <summary>
    /// Runs the content's handlers; returns the show effect's time (none here).
    /// </summary>
    protected virtual float OnBeginShow(bool showBorder, bool isEffect, object parameter)
    {
        foreach (GUIBaseDialogHandler handler in gameObject.GetComponentsInChildren<GUIBaseDialogHandler>(true))
        {
            handler.OnBeginShow(parameter);
        }
        return 0f;
    }

    /// <summary>
    /// Returns the hide effect's time (none here).
    /// </summary>
    protected virtual float OnBeginHide(object parameter)
    {
        return 0f;
    }

    protected virtual void OnEndHide(bool isDestroy)
    {
    }

    protected virtual void SaveColliderState()
    {
    }

    protected virtual void RestoreColliderState()
    {
    }
}
