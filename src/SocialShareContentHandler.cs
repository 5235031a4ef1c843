/*
 * Builds the text used when the player shares from a screen by picking one of several fixed
 * messages according to which screen flag is set. The flags are set first, and then
 * initContentShare writes messageShare. Two of the messages include soldier counts read from the
 * user info and play-log services.
 */
using UnityEngine;

public class SocialShareContentHandler : MonoBehaviour {

    string messageShareMypage;
    string messageShareBossCollection;
    string messageShareWeaponCollection;
    string messageShareBattle;
    string messageShareHistory;
    string messageShareInvite;

    public string messageShare;

    public bool mypage = false;
    public bool bossCollection = false;
    public bool weaponCollection = false;
    public bool battle = false;
    public bool history = false;

    public void initContentShare()
    {
        // Both services are read on every call, so the counts reflect the data at the moment the
        // share text is built.
        UserInfo user = UserInfoService.GetUserInfo();
        UserPlayLog userPlayLog = UserPlayLogService.GetUserPlayLog();

        // The mypage message starts with the current Soldiers count, while the history message
        // uses the play log's TotalSoldiers.
        messageShareMypage = user.Soldiers + "人のちょんまげがワサワサ中 笑。日本中をちょんまげで埋め尽くすのも時間の問題かも‥【ちょんまげワサワサ】 http://studio.example/chonmage/ #ちょんまげ";
        messageShareBossCollection = "ちょんまげ増やしてたら、あの武将が家来になった 笑。【ちょんまげワサワサ】 http://studio.example/chonmage/ #ちょんまげ";
        messageShareWeaponCollection = "ちょんまげ増やしてたら、こんなモノが手に入った 笑。【ちょんまげワサワサ】 http://studio.example/chonmage/ #ちょんまげ";
        messageShareHistory = userPlayLog.TotalSoldiers + "人のちょんまげがワサワサ中 笑。日本中をちょんまげで埋め尽くすのも時間の問題かも‥【ちょんまげワサワサ】 http://studio.example/chonmage/ #ちょんまげ";
        messageShareBattle = "ちょんまげ増やしてたら、あの武将が家来になった 笑。【ちょんまげワサワサ】 http://studio.example/chonmage/ #ちょんまげ";
        

        // Flags are checked in a fixed order and the first true one wins, so with bossCollection
        // and weaponCollection both true the boss collection text is chosen. The battle flag is
        // never checked, so the battle text is used whenever none of the other four flags is set.
        if (mypage)
        {
            messageShare = this.messageShareMypage;
        }
        else if (bossCollection)
        {
            messageShare = this.messageShareBossCollection;
        }
        else if (weaponCollection)
        {
            messageShare = this.messageShareWeaponCollection;
        }
        else if (history)
        {
            messageShare = this.messageShareHistory;
        }
        else
        {
            messageShare = this.messageShareBattle;
        }


    }
}
