/*
 * Drives the collection screen. Start fills the progress labels from stored boss and item unlock
 * counts. Navigation methods then switch between a top menu, three boss lists, an item list and
 * boss or item detail views by toggling GameObjects. Show and Hide open and close the whole screen
 * and swap the Mypage ad icon for this screen's own ad icon, and Hide also frees cached images.
 * Back and the Escape key step up one level, using the remembered boss list to leave a boss
 * detail. CollectionService has no members.
 */
using UnityEngine;
using System.Collections.Generic;


public class CollectionService
{

}

public class CollectionHandler : SingletonMono<CollectionHandler>
{

	public UILabel lblTotalProgress;
	public UILabel lblItemProgress;
	public UILabel lblBossProgress1;
    public UILabel lblBossProgress2;
    public UILabel lblBossProgress3;

    public GameObject cover;
    public GameObject frame;
	public GameObject top;
	public GameObject bossCollection1;
    public GameObject bossCollection2;
    public GameObject bossCollection3; 
    public GameObject itemCollection;
	public GameObject bossDetail;
	public GameObject itemDetail;

	public UI2DSprite bossImg;
	public UISprite bossRarity;
	public UI2DSprite bossFrame;
	public UILabel lblBossName;
	public UILabel lblBossDescription;

	public UI2DSprite itemImg;
	public UILabel lblItemName;
	public UILabel lblItemDescription;

	public GameObject[] stars;
	/// <summary>
	/// Awake has already looked up the ad icon, so the icon starts hidden here before the progress
	/// labels are filled.
	/// </summary>
	void Start () {
        if (icon != null)
            hideNend();


        int bossTotalNum = ScenarioService.BossCount();
        int itemTotalNum = ItemService.ItemCount() - 2;

        UserInfo uInfo = UserInfoService.GetUserInfo();
        int bossUnlockedNum = uInfo.UnlockedBoss.Count;
        int itemUnlockedNum = ItemService.GetBoughtItemCount();

        // Bosses and items are counted together and the result is floored, e.g. 30 bosses plus 20
        // items unlocked out of 150 plus 50 gives 50/200, shown as 25%.
        lblTotalProgress.text = string.Format("{0}%", Mathf.FloorToInt(100*((float)(bossUnlockedNum + itemUnlockedNum)/((float)bossTotalNum+itemTotalNum))));

        int bAlltotal = 0;
        int bUltotal =0;
        int bMtotal = 0;
        // Unlocked boss ids are bucketed by range: up to 100, 101 to 120, and 121 to 138, and ids
        // above 138 fall in no bucket; the labels below use fixed denominators.
        foreach(long bossId in uInfo.UnlockedBoss)
        {
            if(bossId <= 100)
                bAlltotal++;
            else if(bossId <= 120)
                bUltotal++;
            else if(bossId <= 138)
                bMtotal++;
        }
        lblBossProgress1.text = string.Format("{0}/100", bAlltotal);
        lblBossProgress2.text = string.Format("{0}/20", bUltotal);
        lblBossProgress3.text = string.Format("{0}/10", bMtotal);
        lblItemProgress.text = string.Format("{0}/{1}", itemUnlockedNum, itemTotalNum);
    }

    /// <summary>
    /// Awake runs before Start, so the icon is resolved before Start uses it; a null result makes
    /// the show and hide methods return without effect.
    /// </summary>
    void Awake () {
        icon = NendUtils.GetIconComponent("NendAdIconCollection");
    }

    /// <summary>
    /// The ad icon is destroyed together with this screen, and the showing flag is cleared.
    /// </summary>
    void OnDestroy()
    {
        if (this.icon != null)
        {
            icon.Destroy();
            nendShowing = false;
        }
    }

    NendAdIcon icon;

    /// <summary>
    /// Tracks whether this screen's ad icon was last shown or hidden through showNend and hideNend.
    /// </summary>
    public bool nendShowing;
    public NendAdIcon GetNendIcon()
    {
        return icon;
    }
    public void showNend ()
    {
        if (this.icon == null)
        {
            return;
        }
        else
        {
            icon.Show();
            nendShowing = true;      
        }              
	}

	public void hideNend ()
	{
        if (this.icon == null)
        {
            return;
        }
        else
        {
            icon.Hide();
            nendShowing = false;
        }       
	}
    GameObject curBossCollection;
    bool isGotoHistory;
    public bool showing;
    /// <summary>
    /// Steps up one level: the top menu closes the screen, any list returns to the top menu, and a
    /// detail view returns to the list it came from.
    /// </summary>
    public void Back () {
        if (top.activeSelf) {
            Hide ();
        } else if (bossCollection1.activeSelf || itemCollection.activeSelf || bossCollection2.activeSelf || bossCollection3.activeSelf) {
            ShowTop ();
        } else {
            if (bossDetail.activeSelf) {
                // curBossCollection is set only by the three boss list methods, so a boss detail
                // reached without one falls through to the third list.
                if(curBossCollection == bossCollection1)
                    ShowBossCollectionType1 ();
                else if(curBossCollection == bossCollection2)
                    ShowBossCollectionType2 ();
                else 
                    ShowBossCollectionType3 ();
            }

            if (itemDetail.activeSelf) {
                ShowItemCollection ();
            }
        }
    }

	/// <summary>
	/// Each navigation method deactivates every other view before activating its own, so just one
	/// view stays active. The boss list methods also record which list to return to from Back.
	/// </summary>
	public void ShowBossCollectionType1()
	{
        curBossCollection = bossCollection1;
		top.SetActive(false);
		itemCollection.SetActive(false);
		bossDetail.SetActive(false);
        itemDetail.SetActive(false);
        bossCollection2.SetActive(false);
        bossCollection3.SetActive(false);        
		bossCollection1.SetActive(true);
	}

    public void ShowBossCollectionType2()
    {
        curBossCollection = bossCollection2;
        top.SetActive(false);
        itemCollection.SetActive(false);
        bossDetail.SetActive(false);
        itemDetail.SetActive(false);
        bossCollection1.SetActive(false);
        bossCollection3.SetActive(false);
        bossCollection2.SetActive(true);
    }

    public void ShowBossCollectionType3()
    {
        curBossCollection = bossCollection3;
        top.SetActive(false);
        itemCollection.SetActive(false);
        bossDetail.SetActive(false);
        itemDetail.SetActive(false);
        bossCollection1.SetActive(false);
        bossCollection2.SetActive(false);
        bossCollection3.SetActive(true);
    }

    public void ShowItemCollection()
	{
		top.SetActive(false);
		bossCollection1.SetActive(false);
		itemDetail.SetActive(false);
		bossDetail.SetActive(false);
        bossCollection3.SetActive(false);
        bossCollection2.SetActive(false);
		itemCollection.SetActive(true);
	}

	public void ShowTop()
	{
        bossCollection3.SetActive(false);
        bossCollection2.SetActive(false);
		bossCollection1.SetActive(false);
		itemCollection.SetActive(false);
		itemDetail.SetActive(false);
		bossDetail.SetActive(false);
		top.SetActive(true);
	}

	public void ShowBossDetail(long bossId)
	{
		bossCollection3.SetActive(false);
		bossCollection2.SetActive(false);
		bossCollection1.SetActive(false);
		itemCollection.SetActive(false);
		top.SetActive(false);
		itemDetail.SetActive(false);
		bossDetail.SetActive(true);
		Boss boss = ScenarioService.GetBossInfo(bossId);
		if(boss != null)
		{
			lblBossName.text = boss.Name;
			lblBossDescription.text = boss.Description;
			bossImg.sprite2D = SingletonMono<ResManager>.Instance.LoadSprite(ResourceType.BOSS_IMG, bossId);
			bossImg.MakePixelPerfect();
			bossFrame.sprite2D = SingletonMono<ResManager>.Instance.LoadSprite(ResourceType.FRAME, boss.Rarity);
			// The scale is set after MakePixelPerfect has sized the image to its sprite, so the
			// boss is drawn at 76% of that size.
			bossImg.transform.localScale = new Vector3(0.76f, 0.76f, 1f);
			// One star is shown per rarity point, e.g. rarity 3 with five stars activates the
			// first three and hides the other two.
			for(int i = 0; i < stars.Length; i++)
			{
				if(i < boss.Rarity)
					stars[i].SetActive(true);
				else
					stars[i].SetActive(false);
			}
		}
		// Requests a screenshot named boss.png each time this view opens, whether or not the boss
		// was found.
		Application.CaptureScreenshot("boss.png");
	}

	public void ShowItemDetail(long itemId)
	{
        bossCollection3.SetActive(false);
        bossCollection2.SetActive(false);
		itemCollection.SetActive(false);
		bossCollection1.SetActive(false);
		top.SetActive(false);
		bossDetail.SetActive(false);
		itemDetail.SetActive(true);
		Item item = ItemService.GetItemById(itemId);
		if(item != null)
		{
			lblItemName.text = item.Name;
			lblItemDescription.text = item.Description;
			itemImg.sprite2D = SingletonMono<ResManager>.Instance.LoadSprite(ResourceType.ITEM_IMG, itemId);
		}
		Application.CaptureScreenshot("weapon.png");
	}

	/// <summary>
	/// Setting isGotoHistory before Hide keeps Hide from re-showing the Mypage icon and from hiding
	/// this screen's ad. The footer and the play log screen are then shown instead of the drum.
	/// </summary>
	public void ToHistory()
    {
        isGotoHistory = true;
        Hide();
        SingletonMono<PanelManager>.Instance.HideDrum();
        SingletonMono<PanelManager>.Instance.ShowFooter();
        SingletonMono<UserplayLogHandler>.Instance.Show();
    }
	/// <summary>
	/// Closes the screen; unless it is heading to history, it also restores the Mypage ad icon.
	/// ReleaseInactive and UnloadImage then free unused draw calls and cached images.
	/// </summary>
	public void Hide()
	{
        showing = false;
        if(!isGotoHistory)
        {
            MypageManager.Instance.icon.Show();
            hideNend();
        }
		cover.SetActive(false);
		top.SetActive(false);
        frame.SetActive(false);
        SingletonMono<PanelManager>.Instance.ShowDrum();
        UIDrawCall.ReleaseInactive();
        UnloadImage();
	}

    /// <summary>
    /// Clears isGotoHistory so a later plain Hide restores the Mypage icon again.
    /// </summary>
    public void Show()
	{
        showing = true;
        isGotoHistory = false;
        cover.SetActive(true);
        frame.SetActive(true);
        top.SetActive(true);
        MypageManager.Instance.icon.Hide();
		showNend();
	}

    /// <summary>
    /// Clears cached images for every item. It also clears every boss image except those whose ids
    /// are keys in MypageAnimator's Boss dictionary. Then it asks Unity to unload assets that are
    /// no longer referenced.
    /// </summary>
    public void UnloadImage()
    {
        List<Item> items = ItemService.GetAll();
        foreach (Item item in items)
        {
            SingletonMono<ResManager>.Instance.ClearCacheByType(ResourceType.ITEM_IMG, item.Id);
        }
        List<Boss> bosses = ScenarioService.GetAllBoss();
        foreach (Boss boss in bosses)
        {
            if(!SingletonMono<MypageAnimator>.Instance.Boss.ContainsKey(boss.Id))
                SingletonMono<ResManager>.Instance.ClearCacheByType(ResourceType.BOSS_IMG, boss.Id);
        }
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Escape acts like Back, but only while the screen is showing.
    /// </summary>
    void Update()
    {
        if (!showing) { return; }
         if (Input.GetKeyDown(KeyCode.Escape) && showing)
         {
             Back();
         }
    }
}
