/*
 * Finds, shows and hides dialogs by DialogName among the GUIDialogBase components under the
 * GUIManager object, and keeps a list of shown dialog names that back-key closing reads. The
 * lookups by name build the dialog list from child components on first use if Start has not yet
 * done so. A show records the name and fires openDialogEvent, and a hide fires hideDialogEvent
 * once no dialog is Showing or Showed. It also places a shared black border under the
 * highest-layer dialog that asks for one, rescales UIAnchors when the screen size changes, and
 * frees unused assets after a scene load.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class UIManager : MonoBehaviour
{
    public bool isTest = false;
    /// <summary>
    /// Static hooks: openDialogEvent fires with true after each successful show, and
    /// hideDialogEvent fires with true after a hide leaves no dialog Showing or Showed.
    /// </summary>
    public static Action<bool> openDialogEvent;
    public static Action<bool> hideDialogEvent;
    public UIManagerLayerEditor layerEditor;
    public GameObject[] specialDialogs;
    /// <summary>
    /// GetComponentsInChildren without includeInactive skips components on objects that are
    /// inactive when the list is built.
    /// </summary>
    List<GUIDialogBase> listDialogs;
    public GameObject blackBorder;
    Camera uiCamera;
    /// <summary>
    /// Names that the back key may close; shared by all instances.
    /// </summary>
    public static List<DialogName> backKeyDialog = new List<DialogName>();
    /// <summary>
    /// Last applied screen size; Reset sets both values to 1 so the next UpdateScreen sees a change
    /// and applies the scales again.
    /// </summary>
    int screenWidth = 0;
    int screenHeight = 0;
    /// <summary>
    /// Names in show order, newest last; a name can appear more than once, for example once for
    /// each message GUIMessageDialog shows.
    /// </summary>
    private List<DialogName> showingDialogList = new List<DialogName>();
    public List<DialogName> ShowingDialogList
    {
        get { return showingDialogList; }
    }
    public int sortOrder = 1000;

    /// <summary>
    /// Looks up the GUIManager object by name on every access, twice when it is found, and returns
    /// null when it is missing; nothing is cached.
    /// </summary>
    public static UIManager Instance
    {
        get
        {
            if (GameObject.Find("GUIManager") == null)
            {
                return null;
            }
            return GameObject.Find("GUIManager").GetComponent<UIManager>();
        }
    }
    /// <summary>
    /// Finds the camera for layer 9 once and caches it; a destroyed camera compares equal to null
    /// in Unity, so the lookup then runs again.
    /// </summary>
    public Camera GetUICamera()
    {
        if (uiCamera == null)
        {
            uiCamera = NGUITools.FindCameraForLayer(9);
        }
        return uiCamera;
    }
    void Awake()
    {
    }

    /// <summary>
    /// Builds the dialog list; methods called before Start build it themselves.
    /// </summary>
    void Start()
    {
        Reset();
        listDialogs = new List<GUIDialogBase>(GetComponentsInChildren<GUIDialogBase>());
    }

    void Update()
    {
    }
    /// <summary>
    /// After a scene load, waits until the end of the frame, then unloads unused assets and
    /// releases inactive NGUI draw calls.
    /// </summary>
    void OnLevelWasLoaded()
    {
        StartCoroutine(DelayReleaseMemory());
    }

    /// <summary>
    /// Returns true if a special dialog is active itself and either has no parent or has an active
    /// direct parent; ancestors above the parent are not checked.
    /// </summary>
    public bool IsAnySpecialDialogActive()
    {
        for (int i = 0; i < specialDialogs.Length; i++)
        {
            if (specialDialogs[i].activeSelf)
            {
                if (specialDialogs[i].transform.parent != null)
                {
                    if (specialDialogs[i].transform.parent.gameObject.activeSelf)
                        return true;
                }
                else
                {
                    return true;
                }
            }
        }
        return false;
    }

    IEnumerator DelayReleaseMemory()
    {
        yield return new WaitForEndOfFrame();
        Resources.UnloadUnusedAssets();
        UIDrawCall.ReleaseInactive();
    }

    /// <summary>
    /// reset
    /// </summary>
    public void Reset()
    {
        screenWidth = screenHeight = 1;
    }

    /// <summary>
    /// Update screen if require
    /// </summary>
    public void UpdateScreen()
    {
        // Acts only when the size differs from the last one applied. An aspect below 1.4 uses each
        // UIAnchor's autoScaleSmall and any other aspect uses autoScaleNormal; for example,
        // 1024x768 gives 1.33 (small) and 1920x1080 gives 1.78 (normal).
        if (screenWidth != Screen.width || screenHeight != Screen.height)
        {
            screenWidth = Screen.width;
            screenHeight = Screen.height;
            // The float cast avoids integer division, which would give 1 for both examples.
            if (((float)screenWidth / screenHeight) < 1.4f)
            {
                UIAnchor[] anchors = FindObjectsOfType(typeof(UIAnchor)) as UIAnchor[];
                for (int i = 0; i < anchors.Length; i++)
                {
                    Vector3 containerAScale = anchors[i].autoScaleSmall;
                    anchors[i].gameObject.transform.localScale = containerAScale;
                }
            }
            else
            {
                UIAnchor[] anchors = FindObjectsOfType(typeof(UIAnchor)) as UIAnchor[];
                for (int i = 0; i < anchors.Length; i++)
                {
                    Vector3 containerAScale = anchors[i].autoScaleNormal;
                    anchors[i].gameObject.transform.localScale = containerAScale;
                }
            }
        }
    }

    public void LoadDialog(DialogName dlgName)
    {
        if (listDialogs == null)
        {
            listDialogs = new List<GUIDialogBase>(GetComponentsInChildren<GUIDialogBase>());
        }

        // Unknown names are ignored.
        var dlg = listDialogs.Find(d => d.dialogName == dlgName);
        if (dlg == null)
        {
            return;
        }
        dlg.TryLoad();
    }

    public void ShowDialog(DialogName dlgName, object param = null)
    {
        // The border and the show effect are always requested.
        ShowDialogCustomEffect(dlgName, true, true, param);
    }

    public void ShowDialogCustomEffect(DialogName dlgName, bool showBorder, bool isEffect, object param = null)
    {
        if (listDialogs == null)
        {
            listDialogs = new List<GUIDialogBase>(GetComponentsInChildren<GUIDialogBase>());
        }

        var dlg = listDialogs.Find(d => d.dialogName == dlgName);
        if (dlg == null)
        {
            return;
        }

        // When TryShow refuses, nothing is recorded and no event fires.
        if (!dlg.TryShow(showBorder, isEffect, param))
        {
            return;
        }
        // Appended even if the name is already in the list, so repeated shows leave repeated
        // entries.
        AddShowDialog(dlgName);
        if (openDialogEvent != null)
        {
            openDialogEvent(true);
        }
        if (layerEditor != null)
        {
            layerEditor.SetLayer(dlg.gameObject, dlgName);
        }
    }

    public void HideDialog(DialogName dlgName, object param = null)
    {
        if (listDialogs == null)
        {
            listDialogs = new List<GUIDialogBase>(GetComponentsInChildren<GUIDialogBase>());
        }

        var dlg = listDialogs.Find(d => d.dialogName == dlgName);
        if (dlg == null)
        {
            return;
        }
        // Passes false here; HideDialogImediate passes true instead.
        dlg.Hide(param, false);
        // The event fires only if, right after this hide, no dialog reports Showing or Showed.
        if (!HasShowingDialog())
        {
            if (hideDialogEvent != null)
            {
                hideDialogEvent(true);
            }
        }
    }

    public void HideDialogImediate(DialogName dlgName, object param = null)
    {
        if (listDialogs == null)
        {
            listDialogs = new List<GUIDialogBase>(GetComponentsInChildren<GUIDialogBase>());
        }

        if (listDialogs == null)
        {
            return;
        }
        var dlg = listDialogs.Find(d => d.dialogName == dlgName);
        if (dlg == null)
        {
            return;
        }
        dlg.Hide(param, true);
        if (!HasShowingDialog())
        {
            if (hideDialogEvent != null)
            {
                hideDialogEvent(true);
            }
        }
    }

    public void HideDialogAfterTime(DialogName dlgName, float delayTime)
    {
        StartCoroutine(CoroutineHideDialog(dlgName, delayTime));
    }

    IEnumerator CoroutineHideDialog(DialogName dlgName, float delayTime)
    {
        // WaitForSeconds uses scaled time, so a time scale of 0 holds the hide back.
        yield return new WaitForSeconds(delayTime);
        HideDialog(dlgName, null);
    }

    public GUIDialogBase.GUIPanelStatus CheckDialogStatus(DialogName dlgName)
    {
        if (listDialogs == null)
        {
            listDialogs = new List<GUIDialogBase>(GetComponentsInChildren<GUIDialogBase>());
        }
        var dlg = listDialogs.Find(d => d.dialogName == dlgName);
        if (dlg == null)
        {
            // Invalid stands for a name with no matching dialog.
            return GUIDialogBase.GUIPanelStatus.Invalid;
        }
        return dlg.status;
    }

    public void SetDialogLayer(DialogName dlgName, int layer)
    {
        if (listDialogs == null)
        {
            listDialogs = new List<GUIDialogBase>(GetComponentsInChildren<GUIDialogBase>());
        }

        var dlg = listDialogs.Find(d => d.dialogName == dlgName);
        if (dlg != null)
        {
            // Passes the dialog object and layer to GameObjectUtils.SetLayerRecursively; the
            // dialog's own layer field, which CheckShowBorder compares, is not changed here.
            GameObjectUtils.SetLayerRecursively(dlg.gameObject, layer);
        }
    }

    public void HideAllDialog()
    {
        // Message items are cleared first, even when no dialog list exists yet.
        GUIMessageDialog.ClearAllMessageItem();
        if (listDialogs == null)
        {
            return;
        }

        foreach (GUIDialogBase dlg in listDialogs)
        {
            if (dlg != null)
            {
                // Every dialog is hidden with the immediate flag.
                dlg.Hide(null, true);
            }
        }

        if (!HasShowingDialog())
        {
            if (hideDialogEvent != null)
            {
                hideDialogEvent(true);
            }
        }
    }

    /// <summary>
    /// Unlike the name lookups, this method doesn't build listDialogs, so it has to run after the
    /// list exists.
    /// </summary>
    public void CheckShowBorder()
    {
        GUIDialogBase currentDialogThatNeedShowBG = null;
        for (int i = 0; i < listDialogs.Count; i++)
        {
            if (listDialogs[i].useBlackBolder)
            {
                if (listDialogs[i].status == GUIDialogBase.GUIPanelStatus.Showed ||
                    listDialogs[i].status == GUIDialogBase.GUIPanelStatus.Showing)
                {
                    // Among visible dialogs that ask for the border, the highest layer wins. A
                    // later dialog replaces the current choice only if both have a
                    // guiControlLocation and its layer is strictly higher, so a tie keeps the
                    // earlier dialog.
                    if (currentDialogThatNeedShowBG == null)
                    {
                        currentDialogThatNeedShowBG = listDialogs[i];
                    }
                    else
                      if (currentDialogThatNeedShowBG.guiControlLocation != null &&
                        listDialogs[i].guiControlLocation != null &&
                        currentDialogThatNeedShowBG.layer < listDialogs[i].layer)
                    {
                        currentDialogThatNeedShowBG = listDialogs[i];
                    }
                }
            }
        }
        if (currentDialogThatNeedShowBG != null && currentDialogThatNeedShowBG.guiControlLocation != null)
        {
            blackBorder.SetActive(true);
            // Depth is one below the chosen dialog's saveLayer, for example 199 for
            // GUIMessageDialog's 200, so the border sits just behind it.
            blackBorder.GetComponent<UIPanel>().depth = currentDialogThatNeedShowBG.saveLayer - 1;
        }
        else
        {
            blackBorder.SetActive(false);
        }
    }

    public bool HasShowingDialog()
    {
        if (listDialogs == null)
        {
            listDialogs = new List<GUIDialogBase>(GetComponentsInChildren<GUIDialogBase>());
        }

        // Dialogs in either Showing or Showed count as shown.
        for (int i = 0; i < listDialogs.Count; i++)
        {
            if (listDialogs[i].status == GUIDialogBase.GUIPanelStatus.Showed ||
                listDialogs[i].status == GUIDialogBase.GUIPanelStatus.Showing)
            {
                return true;
            }
        }

        return false;
    }
    
    
    public void OnTest(int id)
    {
    }

    /// <summary>
    /// Sethige background if needed
    /// </summary>
    public void SetBlackBorderStatus(bool isActive = true)
    {
        // If the border is already active, the argument becomes false, so a call with true on an
        // active border switches it off; on an inactive border the argument is applied as given.
        if (Instance.blackBorder.activeSelf)
        {
            isActive = false;
        }
        blackBorder.SetActive(isActive);
        UISprite uiSprite = blackBorder.GetComponent<UISprite>();
        if (uiSprite != null)
            uiSprite.enabled = isActive;
    }
    /// <summary>
    /// add show dialog
    /// </summary>
    public void AddShowDialog(DialogName dialogName)
    {
        if (showingDialogList == null)
        {
            showingDialogList = new List<DialogName>();
        }
        showingDialogList.Add(dialogName);
    }
    /// <summary>
    /// close last dialog on press backkey
    /// </summary>
    public void CloseLastShowingDialogOnBackkey()
    {
        // Only the newest entry is considered, and only when its name is in backKeyDialog; with an
        // empty list CanCloseDialogByBackkey returns false before any index is read.
        int numberDialog = showingDialogList.Count;
        if (CanCloseDialogByBackkey())
        {
            HideDialog(showingDialogList[numberDialog - 1]);            
        }

    }
    /// <summary>
    /// check can close dialog by backkey or not
    /// </summary>
    public bool CanCloseDialogByBackkey()
    {
        if (showingDialogList == null || showingDialogList.Count <= 0)
        {
            return false;
        }
        return backKeyDialog.Contains(showingDialogList[showingDialogList.Count - 1]);
    }

    /// <summary>
    /// Scans from the end and removes only the newest matching entry; GUIMessageDialog calls this
    /// after each callback it runs.
    /// </summary>
    public void RemoveDialogInShowList(DialogName dlgName)
    {

        if (showingDialogList == null || showingDialogList.Count <= 0)
        {
            return;
        }
        for (int i = showingDialogList.Count - 1; i >= 0; i--)
        {
            if (showingDialogList[i] == dlgName)
            {
                showingDialogList.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Starts the platform activity indicator in the small Android style when busy is true, and
    /// stops it otherwise.
    /// </summary>
    public static void Busy(bool busy)
    {
        if (busy)
        {
            Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
            Handheld.StartActivityIndicator();
        }
        else
        {
            Handheld.StopActivityIndicator();
        }
    }
}
