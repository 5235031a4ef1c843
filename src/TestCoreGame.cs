/*
 * A manual test screen. OnGUI draws immediate-mode buttons, and each one fires a single
 * integration when pressed. They cover social sharing, an in-app purchase, the ad and promotion
 * managers, a tween, and creating or updating user info records through CRUDFactory. Update keeps
 * isPlay in step with the stored BGM preference on every frame. The inspector fields are used only
 * by their own buttons, except nendManager.
 */
using UnityEngine;
using System.Collections;

public class TestCoreGame : MonoBehaviour {

    /// <summary>
    /// source and target are the two objects that the Options button hands to GameUtil.DoTween.
    /// </summary>
    public GameObject source;
    public GameObject target;
    public AudioManager audioManager;
    public iMobileManager iMobile;
    /// <summary>
    /// OnGUI reads nendManager on every call, so it must be assigned even if no button is ever
    /// pressed.
    /// </summary>
    public NendAdManager nendManager;
    public GameFeatManager gameFeatManager;
    public AppliPromotionManager appliPromotion;
    public GoogleAdmobManager GADManager;

    /// <summary>
    /// True while the stored BGM setting is on. It is set when the setting turns on and cleared
    /// when it turns off.
    /// </summary>
    private bool isPlay = false;

    void Update()
    {
        bool playMusic = false;
        // The preference is stored as an int, and Convert.ToBoolean treats zero as false. A
        // missing key reads as 0, so an unset preference counts as off.
        playMusic = System.Convert.ToBoolean(PlayerPrefs.GetInt("bgm_value_key"));
        if (playMusic == true && !isPlay)
        {
            isPlay = true;
        }

        if (playMusic == false)
        {
            isPlay = false;
        }
    }

    void OnGUI()
    {
        // Buttons sit on a fixed pixel grid of mostly 200x200 cells. The AID, NEND, GameFeat and
        // Appli row uses 128-wide cells starting at x=128.
        if (GUI.Button(new Rect(0, 0, 200, 200), "FB"))
        {
            SocialShare.ShareFacebook("test core game", "http://img.gamefaqs.net/box/1/6/9/94169_front.jpg");
        }

        if (GUI.Button(new Rect(200, 0, 200, 200), "TW"))
        {
            SocialShare.ShareTwitter("test core game", "http://img.gamefaqs.net/box/1/6/9/94169_front.jpg");
        }

        if (GUI.Button(new Rect(0, 200, 200, 200), "IAP"))
        {
            Logger.d("BuyCoin.CanMakePurchase() => " + BuyCoin.CanMakePurchase());
            UIIndicator.Show();
            // The indicator is shown on every press, but the purchase is attempted only when
            // CanMakePurchase returns true.
            if (BuyCoin.CanMakePurchase())
            {
                BuyCoin.InAppPurchase("ayakashi.85");
                
            }

        }

        if (GUI.Button(new Rect(200, 200, 200, 200), "USER INF"))
        {
            CreateUserInfoData();
        }

        if (GUI.Button(new Rect(400, 200, 200, 200), "update USER INF"))
        {
            // Fetches record 0, sets its ATK to 100 and writes it back. Record 0 is one of the
            // records that CreateUserInfoData inserts. If the factory result is not a
            // UserInfoCrud, the as-cast yields null and the next call throws.
            UserInfoCrud crudObj = CRUDFactory.GetCRUD("USER_INFO") as UserInfoCrud;
            UserInfo userInfo = crudObj.FindById(0);
            userInfo.ATK = 100;
            crudObj.Update(userInfo);
        }

        if (GUI.Button(new Rect(128, 400, 128, 200), "AID"))
        {
                Aid.showDialog();
        }

        // The NEND button is drawn only after the manager reports that its banner has finished
        // loading.
        if (nendManager.IsFinsishLoadBanner)
        {
            if (GUI.Button(new Rect(256, 400, 128, 200), "NEND"))
            {
                nendManager.ShowAd();
            }
        }

        if (GUI.Button(new Rect(384, 400, 128, 200), "GameFeat"))
        {
            gameFeatManager.LoadGameFeat();
        }

        if (GUI.Button(new Rect(512, 400, 128, 200), "Appli"))
        {
            appliPromotion.ShowAppliPromotionWall();
        }

        if (GUI.Button(new Rect(0, 600, 200, 200), "Options"))
        {
            GameUtil.DoTween("Show",source,target);
           
        }

        if (GUI.Button(new Rect(0, 800, 200, 200), "GAD show"))
        {
           GADManager.ShowBanner();
        }

        if (GUI.Button(new Rect(200, 800, 200, 200), "GAD hide"))
        {
            GADManager.HideBanner();
        }

        if (GUI.Button(new Rect(400, 800, 200, 200), "GAD show Inters"))
        {
            GADManager.ShowInterstitial();
        }

        
    }
    private void CreateUserInfoData()
    {
        // Inserts five records with ids 0 to 4, and every field of record i holds i, so record 2
        // has coin 2 and hp 2.
        for (int i = 0; i < 5; i++)
        {
            System.Collections.Generic.IDictionary<string, object> jsonDict = new System.Collections.Generic.Dictionary<string, object>();
            jsonDict.Add("id", i);
            jsonDict.Add("coin", i);
            jsonDict.Add("soldiers", i);
            jsonDict.Add("atk", i);
            jsonDict.Add("def", i);
            jsonDict.Add("hp", i);
            jsonDict.Add("castlelv", i);
            jsonDict.Add("mimelv", i);
            jsonDict.Add("katana", i);
            jsonDict.Add("yoroi", i);
            jsonDict.Add("soldiersboostitems", i);
            jsonDict.Add("coinboostitems", i);
            jsonDict.Add("uma", i);

            string jsonStr = MiniJSON.Json.Serialize(jsonDict);

            UserInfoCrud userInfoCRUD = CRUDFactory.GetCRUD("USER_INFO") as UserInfoCrud;

            // Each record's JSON is stored under its id in string form.
            userInfoCRUD.Insert(i.ToString(), jsonStr);
        }


        
    }

   
}
