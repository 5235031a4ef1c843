/// <summary>
/// Ways a GUI panel can be put away: disabled, destroyed or hidden.
/// </summary>
public enum GUIPanelHideAction
{
    Disable,
    Destroy,
    Hide
}
