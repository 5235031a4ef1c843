/*
 * Shows one reusable message box whose content comes from MessageItem records kept in a static
 * list, newest last, with at most three stored. The static Show methods build an item, append it
 * and ask UIManager to show the MessageBox dialog with it. OnPrepareBeginShow then lays out the
 * text, buttons, balloon, navigator face, tutorial arrow and black border from that item. Button
 * presses arrive through OnClick, which pops the newest item, runs its callback with the pressed
 * button's result, and then either shows the next older item or hides the dialog. The
 * child-control fields the other methods use are assigned only in OnInit.
 */
using UnityEngine;
using System.Collections.Generic;
using GameMessageBox;
using System;

public class GUIMessageDialog : GUIDialogBase
{
    private UILabel contentMessage;
    /// <summary>
    /// After OnInit this holds the first child of the Arrow node, so arrow.transform.parent is the
    /// Arrow node itself, which the boss-battle branch rotates and moves.
    /// </summary>
    private GameObject arrow;
    private UILabel noButtonContentMessage;
    private GameObject noButtonContentBG;
    private GameObject blackBorder;
    private UISprite imageTitle;
    private GameObject navigator;
    private GameObject balloon;
    private UILabel lblBalloon;
    /// <summary>
    /// Local positions that SetupDisplayButtons gives the button slots: location1Btn and
    /// location2Btn for the two-button layouts, and location3Btn for the one-button layouts that
    /// use the third slot.
    /// </summary>
    public Vector3 location1Btn;
    public Vector3 location2Btn;
    public Vector3 location3Btn;

    /// <summary>
    /// Optional; when it is assigned, OnPrepareBeginShow shows it only if the item's isBtnClose is
    /// true, and of the Show methods here only ShowCustomDialog sets that field.
    /// </summary>
    public GameObject btnClose;
    public float distance = 125;
    public int defaultMsgWidth = 500;
    public int defaultMsgHeight = 125;

    public int nobtndefaultMsgWidth = 500;
    public int nobtndefaultMsgHeight = 226;

    public int btnDefaultPosY = -6;

    /// <summary>
    /// Three button slots, index 0 to 2, matching the child objects Btn01 to Btn03; OnClick maps a
    /// pressed button's name to its index, and OnBtnClick reads that slot's result.
    /// </summary>
    private DialogBtnControl[] btnDialog = new DialogBtnControl[3];
    /// <summary>
    /// Shared by every instance and by the static Show methods as a stack of pending messages,
    /// newest at the end. Each Show method drops index 0 when three items are already stored, so
    /// with three items a fourth call removes the oldest and appends, leaving three.
    /// </summary>
    private static List<MessageItem> items = new List<MessageItem>();

    /// <summary>
    /// Renderers that OnPrepareBeginShow and OnEndHide switch back on and then forget.
    /// </summary>
    private List<SpriteRenderer> listShow = new List<SpriteRenderer>();

    public void Awake()
    {

    }

    /// <summary>
    /// Loads the dialog prefab under this object, caches its child controls, points each button's
    /// UIForwardEvents at this object so NGUI click messages reach OnClick, and returns the loaded
    /// root.
    /// </summary>
    public override GameObject OnInit()
    {

        //prepare GUI resource
        GameObject resultGameObject = GameObjectUtils.LoadGameObject(gameObject.transform, "Prefabs/Dialogs/UIMessageDialog");            //load control 
        resultGameObject.name = "UIMessageDialog";
        guiControlLocation = resultGameObject.transform.Find("UIContent").gameObject;
        arrow = guiControlLocation.transform.Find("Arrow").gameObject;
        // The Arrow node is replaced by its first child: the child is what gets shown or hidden,
        // while the Arrow node stays reachable as its parent for rotation.
        arrow = arrow.transform.GetChild(0).gameObject;
        
        contentMessage = guiControlLocation.transform.Find("messageText").GetComponent<UILabel>();
        navigator = guiControlLocation.transform.Find("NavBody").gameObject;
        blackBorder = guiControlLocation.transform.Find("BlackBorder").gameObject;
        balloon = guiControlLocation.transform.Find("Balloon").gameObject;
        lblBalloon = balloon.transform.FindChild("Label").GetComponent<UILabel>();
        // Children must be named Btn01, Btn02 and Btn03; Find returns null for a missing name, and
        // the next line would then throw.
        for (int i = 0; i < 3; i++)
        {
            Transform btnTransform = guiControlLocation.transform.Find("Btn0" + (i + 1));
            btnTransform.gameObject.GetComponent<UIForwardEvents>().target = this.gameObject;
            UILabel label = btnTransform.Find("staticText").GetComponent<UILabel>();
            btnDialog[i] = new DialogBtnControl(btnTransform, label);
            // Reset leaves every slot hidden with result None until SetupDisplayButtons fills it.
            btnDialog[i].Reset();
        }
        this.layer = 200;
        var panel = resultGameObject.GetComponent<UIPanel>();
        if(panel != null){
            panel.depth = layer;
            // Sorting order is one above the value GetHighestSortingOrder returns.
            panel.sortingOrder = GetHighestSortingOrder()+1;
            
        }
        // UIManager.CheckShowBorder puts its shared black border at saveLayer - 1, which is depth
        // 199 here, when this dialog is the one chosen for the border.
        this.saveLayer = 200;
        return resultGameObject;
    }

    /// <summary>
    /// Runs for every show request, including the re-show of an older item after a button press, so
    /// each visible part is set again from the item instead of being kept from the previous
    /// message.
    /// </summary>
    protected override void OnPrepareBeginShow(bool showBorder, bool isEffect, object parameter)
    {
        if (listShow.Count>0)
        {
            for (int i = 0; i < listShow.Count; i++)
            {
                listShow[i].enabled = true;
            }
        }
        listShow.Clear();
        for (int i = 0; i < listShow.Count; i++)
        {
            listShow[i].enabled = false;
        }
        guiControlDlg.SetActive(true);
		if(parameter != null){
			// parameter must be a MessageItem; any other type throws InvalidCastException at this
			// cast.
			MessageItem item = (MessageItem)parameter;
            showBorder = item.hasBlackBorder;

            // Buttons are reset and filled first; the tutorial branch further down then disables
            // the second slot, and running this afterwards would undo that.
            SetupDisplayButtons(item);
            // A null or empty balloon message hides the balloon.
            if (string.IsNullOrEmpty(item.balloonMessage))
            {
                balloon.SetActive(false);
            }
            else
            {
                balloon.SetActive(true);
                // The text is wrapped in NGUI colour markup: the hex tag sets the colour and [-]
                // restores the previous one.
                lblBalloon.text = "[000000]" + item.balloonMessage + "[-]";
            }
            // Moves the dialog's parent node to (posX, posY, 1). Items from the parameterless
            // MessageItem constructor keep posX at its field default of -640, while
            // ShowCustomSizeDialog and ShowCustomDialog default posX to 0.
            this.guiControlLocation.transform.parent.localPosition = new Vector3(item.posX, item.posY, 1);
            contentMessage.text = "[000000]" + item.message + "[-]";
            // offset -1 means unset. For example, offset 0 gives a left inset of 0, while offset
            // -1 gives 30 with Left alignment and 25 with any other alignment.
            if (item.offset > -1)
            {
                contentMessage.leftAnchor.absolute = item.offset;
            }
            else if (item.align == NGUIText.Alignment.Left)
                contentMessage.leftAnchor.absolute = 30;
            else
                contentMessage.leftAnchor.absolute = 25;
            contentMessage.alignment = item.align;
            if (btnClose != null)
            {
                btnClose.SetActive(item.isBtnClose);
            }

            // NONE hides the face. Any other value loads the matching sprite from ResManager by
            // its integer value into the first UI2DSprite found under the navigator.
            if (item.navFace != NavFace.NONE)
            {
                navigator.SetActive(true);
                Sprite navSprite = SingletonMono<ResManager>.Instance.LoadSprite(ResourceType.NAV_FACE, (int)item.navFace);
                UI2DSprite spriteNav = navigator.GetComponentInChildren<UI2DSprite>();
                spriteNav.sprite2D = navSprite;
            }
            else
            {
                navigator.SetActive(false);
            }

            // The content node also takes posY and is pushed to z -100, keeping its own x; for
            // example, posY -1 from the short Show overloads gives y -1 for both nodes.
            guiControlLocation.transform.localPosition = new Vector3(guiControlLocation.transform.localPosition.x, item.posY, -100);
            // In a SCENARIO tutorial, or in a BOSS_BATTLE tutorial with Yes/No buttons, the arrow
            // is shown and the second slot is made unclickable by disabling both its collider and
            // its UIButton.
            if (TutorialController.CurrentType == TutorialType.SCENARIO ||
                (TutorialController.CurrentType == TutorialType.BOSS_BATTLE && item.buttons == MessageBoxButtons.YesNo))
            {
                arrow.SetActive(true);
                btnDialog[1].transformBtn.GetComponent<Collider>().enabled = false;
                btnDialog[1].transformBtn.GetComponent<UIButton>().isEnabled = false;
                if (TutorialController.CurrentType == TutorialType.BOSS_BATTLE)
                {
                    Transform arrowTransform = arrow.transform.parent;
                    // For a boss battle the Arrow node is turned 90 degrees about z and moved to y
                    // -110, keeping its x and z.
                    arrowTransform.localRotation = Quaternion.Euler(0, 0, 90);
                    arrowTransform.localPosition = new Vector3(arrowTransform.localPosition.x, -110, arrowTransform.localPosition.z);
                }
            }
            else
            {
                arrow.SetActive(false);
            }

            // The item's hasBlackBorder, true by default, switches this dialog's own border
            // object.
            if (item.hasBlackBorder)
            {
                SetBlackBorderStatus();
            }
            else
            {
                SetBlackBorderStatus(false);
            }
        }
		
    }

    /// <summary>
    /// Bắt dầu hiển thị dialog
    /// </summary>
    protected override float OnBeginShow(bool showBorder, bool isEffect, object parameter)
    {
        // isEffect is forced to true, so the show effect is requested whatever the caller passed.
        return base.OnBeginShow(showBorder, true, parameter);
    }

    protected override float OnBeginHide(object parameter)
    {
        return base.OnBeginHide(parameter);
    }

    /// <summary>
    /// Once hiding completes, the tracked renderers are switched back on and the list is emptied.
    /// </summary>
    protected override void OnEndHide(bool isDestroy)
    {
        for (int i = 0; i < listShow.Count; i++)
        {
            listShow[i].enabled = true;
        }
        listShow.Clear();
    }

    /// <summary>
    /// The pressed object is identified by the name of UICamera.selectedObject. Btn01 to Btn03 map
    /// to slots 0 to 2, Btn04 closes the dialog, and any other name is ignored.
    /// </summary>
    void OnClick()
    {
        string name = UICamera.selectedObject.name;
        switch (name)
        {
            case "Btn01":
                OnBtnClick(0);
                break;
            case "Btn02":
                OnBtnClick(1);
                break;
            case "Btn03":
                OnBtnClick(2);
                break;
            case "Btn04":
                OnBtnClose();
                break;
        }
    }
    /// <summary>
    /// Drops the newest item without running its callback and hides the dialog even when older
    /// items remain; those stay in the list for a later Show, ForceCloseDialog or
    /// CheckShowMessageDialog.
    /// </summary>
    public void OnBtnClose()
    {
        if (items.Count > 0)
        {
            items.RemoveAt(items.Count - 1);
        }
        UIManager.Instance.HideDialog(DialogName.MessageBox);
    }
    /// <summary>
    /// Pops the newest item and passes the pressed slot's result to its callback. The dialog is
    /// hidden only when the callback returns true (or there is no callback) and no older item is
    /// left. If older items remain, CheckShowMessageDialog shows the next one instead. A false
    /// return skips both, because &amp;&amp; stops before CheckShowMessageDialog, so the dialog
    /// stays as it is. With an empty list a click does nothing.
    /// </summary>
    public void OnBtnClick(int i)
    {
        bool lastItemActionResult = true;
        if (items.Count > 0)
        {
            MessageItem item = items[items.Count - 1];
            items.RemoveAt(items.Count - 1);
            if (item.callback != null)
            {
                lastItemActionResult = item.callback(btnDialog[i].result);
                //every callback is last item = > should remove it from ui-manager'list showing item' 
                UIManager.Instance.RemoveDialogInShowList(DialogName.MessageBox);
            }
            if (lastItemActionResult && !CheckShowMessageDialog())
            {
                UIManager.Instance.HideDialog(DialogName.MessageBox);
            }
        }
    }

    /// <summary>
    /// Shows the newest remaining item without removing it; each show goes through
    /// UIManager.ShowDialog, which appends another MessageBox entry to its showing list when the
    /// show succeeds.
    /// </summary>
    public bool CheckShowMessageDialog()
    {
        if (items.Count > 0)
        {
            MessageItem item = items[items.Count - 1];
            UIManager.Instance.ShowDialog(DialogName.MessageBox, item);
            return true;
        }
        return false;
    }

    private void ResetMessageState()
    {
        for (int i = 0; i < 3; i++)
        {
            btnDialog[i].Reset();
        }
    }
    /// <summary>
    /// One-button layouts use the third slot at location3Btn, and two-button layouts use the first
    /// two slots. NoButton leaves all three slots hidden, and an unlisted value shows one close
    /// button in the second slot at location1Btn.
    /// </summary>
    private void SetupDisplayButtons(MessageItem item)
    {
        ResetMessageState();
        switch (item.buttons)
        {
            case MessageBoxButtons.OK:
                // Standard layouts use fixed Japanese labels; the CustomAction cases take their
                // labels from the item's button1Text and button2Text.
                btnDialog[2].SetInformation(DialogResult.Ok, "戻る", location3Btn);
                break;
            case MessageBoxButtons.Retry:
                btnDialog[2].SetInformation(DialogResult.Retry, "リトライ", location3Btn);
                break;
            case MessageBoxButtons.YesNo:
                btnDialog[0].SetInformation(DialogResult.Yes, "はい", location1Btn);
                btnDialog[1].SetInformation(DialogResult.No, "いいえ", new Vector3(location2Btn.x, location2Btn.y, location2Btn.z));
                break;
            case MessageBoxButtons.RetryCancel:
                btnDialog[0].SetInformation(DialogResult.Retry, "リトライ", location1Btn);
                btnDialog[1].SetInformation(DialogResult.Cancel, "キャンセル", new Vector3(location2Btn.x, location2Btn.y, location2Btn.z));
                break;
            case MessageBoxButtons.CustomAction:
                btnDialog[2].SetInformation(DialogResult.CustomAction1, item.button1Text, location3Btn);
                break;
            case MessageBoxButtons.CustomAction_CustomAction:
                btnDialog[0].SetInformation(DialogResult.CustomAction1, item.button1Text, location1Btn);
                btnDialog[1].SetInformation(DialogResult.CustomAction2, item.button2Text, new Vector3(location2Btn.x, location2Btn.y, location2Btn.z));
                break;
            case MessageBoxButtons.NoButton:
                break;
            case MessageBoxButtons.Return:
                btnDialog[2].SetInformation(DialogResult.Ok, "城へ戻る", location3Btn);
                break;
            default:
                btnDialog[1].SetInformation(DialogResult.None, "閉じる", location1Btn);
                break;
        }
    }
    #region static method
    /// <summary>
    /// Use for message box don't need callback
    /// </summary>
    public static void Show(string message,string ballonMsg = "",NavFace navFace = NavFace.NONE)
    {
        // Uses an OK button and no callback; posY stays at the generic overload's -1 and posX at
        // MessageItem's -640.
        Show(null, message, GameMessageBox.MessageBoxButtons.OK, ballonMsg,navFace);
    }

    public static void Show(string message, float posY, string ballonMsg = "", NavFace navFace = NavFace.NONE)
    {
        Show(null, message, GameMessageBox.MessageBoxButtons.OK, ballonMsg, navFace, posY);
    }
    /// <summary>
    /// Generic function display message box
    /// </summary>
    /// <param name="callback"></param>
    /// <param name="message"></param>
    /// <param name="buttons"></param>
    /// <param name="posY"></param>
    public static void Show(MessageCallback callback, string message, MessageBoxButtons buttons, string balloonMsg = "",NavFace navFace = NavFace.NONE,float posY = -1,bool showBlackBorder = true, NGUIText.Alignment align = NGUIText.Alignment.Center, int offset = -1)
    {
        // Builds an item from the arguments; posX is left at MessageItem's default of -640, and
        // offset -1 lets the alignment choose the left inset.
        MessageItem item = new MessageItem();
        item.buttons = buttons;
        item.callback = callback;
        item.balloonMessage = balloonMsg;
        item.message = message;
        item.navFace = navFace;
        item.posY = posY;
        item.hasBlackBorder = showBlackBorder;
        item.align = align;
        item.offset = offset;
        // The list is trimmed before adding, so the new item becomes the top entry that OnBtnClick
        // answers.
        if (items.Count > 2)
            items.RemoveAt(0);
        items.Add(item);
        // Shown at once even if an older item is on screen; the older item stays below it in the
        // list and is shown again once this one is answered.
        UIManager.Instance.ShowDialog(DialogName.MessageBox, item);
    }

    /// <summary>
    /// show custom
    /// </summary>
    /// <param name="callback"></param>
    /// <param name="message"></param>
    public static void ShowCustomSizeDialog(MessageCallback callback, string message, string balloonMsg, MessageBoxButtons buttons, float posX = 0, float posY = 0, int width = -1, int height = -1)
    {
        // Unlike the generic Show, posX and posY default to 0, hasBlackBorder keeps MessageItem's
        // default of true, alignment stays centred and offset stays -1.
        MessageItem item = new MessageItem();
        item.callback = callback;
        item.message = message;
        item.balloonMessage = balloonMsg;
        item.buttons = buttons;
        item.width = width;
        item.height = height;
        item.posX = posX;
        item.posY = posY;
        if (items.Count > 2)
            items.RemoveAt(0);
        items.Add(item);
        UIManager.Instance.ShowDialog(DialogName.MessageBox, item);
    }

    /// <summary>
    /// show custom
    /// </summary>
    /// <param name="callback"></param>
    /// <param name="message"></param>
    public static void ShowCustomSizeDialog(MessageCallback callback, string message, MessageBoxButtons buttons, string btn1 = "", string btn2 = "", float posX = 0, float posY = 0, int width = -1, int height = -1)
    {
        // Works like the other overload, except that the balloon message stays empty and btn1 and
        // btn2 become the labels for the CustomAction layouts.
        MessageItem item = new MessageItem();
        item.callback = callback;
        item.message = message;
        item.buttons = buttons;
        item.width = width;
        item.height = height;
        item.posX = posX;
        item.posY = posY;
        item.button1Text = btn1;
        item.button2Text = btn2;
        if (items.Count > 2)
            items.RemoveAt(0);
        items.Add(item);
        UIManager.Instance.ShowDialog(DialogName.MessageBox, item);
    }

    /// <summary>
    /// Fills more of the item than the other Show methods, including isBtnClose, which decides
    /// whether btnClose is shown.
    /// </summary>
    public static void ShowCustomDialog(MessageCallback callback, string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton, string btn1Text = null, string btn2Text = null, string btn3Text = null, bool isBtnClose = true, bool autoResize = false, bool hasBlackBorder = true, float posX = 0, float posY = 0)
    {
        MessageItem item = new MessageItem();
        item.caption = caption;
        item.buttons = buttons;
        item.defaultButton = defaultButton;
        item.callback = callback;
        item.button1Text = btn1Text;
        item.button2Text = btn2Text;
        item.button3Text = btn3Text;
        item.message = message;
        item.isBtnClose = isBtnClose;
        item.autoResize = autoResize;
        item.hasBlackBorder = hasBlackBorder;
        item.posX = posX;
        item.posY = posY;
        switch (icon)
        {
            case MessageBoxIcon.Hand:
            case MessageBoxIcon.Stop:
            case MessageBoxIcon.Error:
                break;
            case MessageBoxIcon.Exclamation:
            case MessageBoxIcon.Warning:
                break;
            case MessageBoxIcon.Asterisk:
            case MessageBoxIcon.Information:
                break;
            default:
                break;
        }
        if (items.Count > 2)
            items.RemoveAt(0);
        items.Add(item);
        UIManager.Instance.ShowDialog(DialogName.MessageBox, item);
    }
    #endregion

    /// <summary>
    /// Both are overridden with empty bodies, so the base class's collider save and restore steps
    /// don't run for this dialog.
    /// </summary>
    protected override void SaveColliderState()
    {
    }

    protected override void RestoreColliderState()
    {
    }

    /// <summary>
    /// Force close
    /// </summary>
    public static void ForceCloseDialog()
    {
        // Drops the newest item without calling its callback, then shows the next older item if
        // there is one and otherwise hides the dialog; with no items it only hides.
        if(items.Count > 0)
        {
            //Remove custom dialog
            items.RemoveAt(items.Count - 1);
            //Show other default dialog with last config
            bool isShow = false;
            if (items.Count > 0)
            {
                MessageItem itemBefore = items[items.Count - 1];
                UIManager.Instance.ShowDialog(DialogName.MessageBox, itemBefore);
                isShow = true;
            }
            //If not show anything, hide it
            if (!isShow)
                UIManager.Instance.HideDialog(DialogName.MessageBox);
        }
        else
        {
            UIManager.Instance.HideDialog(DialogName.MessageBox);
        }
    }


    /// <summary>
    /// Sethige background if needed
    /// </summary>
    public void SetBlackBorderStatus(bool isActive = true)
    {
        // The border object and its UISprite are switched on or off together.
        blackBorder.SetActive(isActive);
        UISprite uiSprite = blackBorder.GetComponent<UISprite>();
        if (uiSprite != null)
            uiSprite.enabled = isActive;

        
    }
    /// <summary>
    /// UIManager.HideAllDialog calls this, leaving CheckShowMessageDialog and ForceCloseDialog no
    /// queued item to bring back.
    /// </summary>
    public static void ClearAllMessageItem()
    {
        if(items != null)
            items.Clear();
    }
    /// <summary>
    /// UI object
    /// </summary>
    public class DialogBtnControl
    {
        /// <summary>
        /// The button root, its caption label, and the result passed to the callback when this slot
        /// is pressed.
        /// </summary>
        public Transform transformBtn;
        public UILabel text;
        public GameMessageBox.DialogResult result;

        public DialogBtnControl(Transform _tran, UILabel _labelText)
        {
            transformBtn = _tran;
            text = _labelText;
        }
        /// <summary>
        /// Returns the slot to hidden, unlabelled and result None. It also re-enables the collider,
        /// UIButton and event forwarding, which undoes the tutorial branch's disabling from an
        /// earlier show.
        /// </summary>
        public void Reset()
        {
            this.result = GameMessageBox.DialogResult.None;
            this.text.text = String.Empty;
            this.transformBtn.gameObject.SetActive(false);
            this.transformBtn.GetComponent<Collider>().enabled = true;
            this.transformBtn.GetComponent<UIButton>().isEnabled = true;
            this.transformBtn.GetComponent<UIForwardEvents>().enabled = true;
        }
        /// <summary>
        /// Shows the slot with the given result, label and local position; enabled states are not
        /// touched here, so Reset must run first to clear any earlier disabling.
        /// </summary>
        public void SetInformation(GameMessageBox.DialogResult _result, string _text, Vector3 _location)
        {
            this.transformBtn.gameObject.SetActive(true);
            this.result = _result;
            this.text.text = _text;
            this.transformBtn.localPosition = _location;
        }
    }
}

namespace GameMessageBox
{
    /// <summary>
    /// item of message box
    /// </summary>
    public class MessageItem
    {
        /// <summary>
        /// list button on message box
        /// </summary>
        public MessageBoxButtons buttons;
        /// <summary>
        /// callback
        /// </summary>
        public MessageCallback callback;
        /// <summary>
        /// caption message showing on message box
        /// </summary>
        public string caption;
        /// <summary>
        /// result return for dialog
        /// </summary>
        public MessageBoxDefaultButton defaultButton;
        /// <summary>
        /// display message
        /// </summary>
        public string message;

        /// <summary>
        /// ballon message at home
        /// </summary>
        public string balloonMessage;
        /// <summary>
        /// custom button1 text
        /// </summary>
        public string button1Text;
        /// <summary>
        /// custom button2 text
        /// </summary>
        public string button2Text;
        /// <summary>
        /// custom button3 text
        /// </summary>
        public string button3Text;
        
        /// <summary>
        /// using for showing close button on top of dialog
        /// </summary>
        public bool isBtnClose;
        /// <summary>
        /// using for auto resize background follow message
        /// </summary>
        public bool autoResize;
        /// <summary>
        ///icon message box
        /// </summary>
        public NavFace navFace;

        /// <summary>
        /// Vertical position applied to both the dialog's parent node and its content node; the
        /// short Show overloads pass -1.
        /// </summary>
        public float posY;

        /// <summary>
        /// Alignment of the message label; when offset is -1 it also picks the left inset.
        /// </summary>
        public NGUIText.Alignment align;

        /// <summary>
        /// control black border with sp message box
        /// </summary>
        public bool hasBlackBorder = true;

        /// <summary>
        /// custom posX
        /// </summary>
        public float posX = -640;

        /// <summary>
        /// Left anchor inset for the message: 0 or more is used as given, and -1 lets the alignment
        /// choose 30 or 25.
        /// </summary>
        public int offset = -1;

        public int width = -1;

        public int height = -1;

        /// <summary>
        /// Defaults for every static Show method: empty texts, OK buttons, black border on, centred
        /// text and no navigator face; posX keeps its field default of -640 and offset stays -1.
        /// </summary>
        public MessageItem()
        {
            message = string.Empty;
            balloonMessage = string.Empty;
            caption = string.Empty;
            buttons = MessageBoxButtons.OK;
            defaultButton = MessageBoxDefaultButton.Button1;
            hasBlackBorder = true;
            width = -1;
            height = -1;
            navFace = NavFace.NONE;
            align = NGUIText.Alignment.Center;
        }

        /// <summary>
        /// Use for generic  form
        /// </summary>
        /// <param name="call"></param>
        /// <param name="content"></param>
        /// <param name="cap"></param>
        /// <param name="btns"></param>
        /// <param name="btn1Text"></param>
        /// <param name="btn2Text"></param>
        /// <param name="btn3Text"></param>
        /// <param name="autoResize"></param>
        /// <param name="posX"></param>
        /// <param name="posY"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public MessageItem(MessageCallback call, string content,string balloonText,  string cap, MessageBoxButtons btns, MessageBoxDefaultButton defaultBtn,NGUIText.Alignment align, string btn1Text = null, string btn2Text = null, string btn3Text = null, bool autoResize = false, bool hasBlackBorder = false, NavFace navFace = NavFace.NONE, float posX = 0, float posY = 0, int width = -1, int height = -1)
        {
            // Unlike the parameterless constructor, this one defaults hasBlackBorder to false and
            // posX to 0, and leaves offset and isBtnClose at their field defaults.
            callback = call;
            message = content;
            balloonMessage = balloonText;
            caption = cap;
            buttons = btns;
            defaultButton = defaultBtn;
            button1Text = btn1Text;
            button2Text = btn2Text;
            button3Text = btn3Text;
            this.autoResize = autoResize;
            this.hasBlackBorder = hasBlackBorder;
            this.navFace = navFace;
            this.posX = posX;
            this.posY = posY;
            this.width = width;
            this.height = height;
            this.align = align;
        }
    }
}
