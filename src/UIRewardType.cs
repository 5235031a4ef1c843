/// <summary>
/// Reward occasions: event or boss wins, level up, shares, invites, area clear and tutorial
/// completion.
/// </summary>
public enum UIRewardType
{
    EVENT_WIN,
    LV_UP,
    SHARE_MYPAGE,
    BOSS_WIN,
    CLEAR_AREA,
    SHARE_BOSS,
	INVITE,
    TUT_DONE,
    RECEIVE_INVITE
}
