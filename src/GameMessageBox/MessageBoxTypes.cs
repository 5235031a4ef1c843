/*
 * The message box's answers, button sets, icons and callback (GUIMessageDialog, MessageItem).
 */
namespace GameMessageBox
{
    public enum DialogResult
    {
        None,
        Ok,
        Yes,
        No,
        Retry,
        Cancel,
        CustomAction1,
        CustomAction2
    }

    public enum MessageBoxButtons
    {
        OK,
        Retry,
        YesNo,
        RetryCancel,
        CustomAction,
        CustomAction_CustomAction,
        NoButton,
        Return
    }

    public enum MessageBoxIcon
    {
        Hand,
        Stop,
        Error,
        Exclamation,
        Warning,
        Asterisk,
        Information
    }

    public enum MessageBoxDefaultButton
    {
        Button1
    }

    /// <summary>
    /// Called with the pressed button; true lets the dialog close.
    /// </summary>
    public delegate bool MessageCallback(DialogResult result);
}
