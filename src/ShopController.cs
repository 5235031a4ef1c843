/*
 * Runs the shop screen as a set of panels: a top menu, four category panels and a boost item
 * panel, and each click handler leaves one of them visible. Each category's cards are built from
 * ItemUI prefabs the first time its panel opens, and every card is kept in listItemUI so
 * ChangeStatus can redraw the previously equipped one after an equip. Badges on the tabs and on
 * the MypageManager shop button reflect user items flagged new. Start must run before Hide or
 * ChangeStatus, because it creates listItemUI. Hide closes every panel and drops cached item
 * images.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ShopController : SingletonMono<ShopController>
{
    public GameObject cover;
    public GameObject frame;

    public GameObject weapons;
    public GameObject cuirass;
    public GameObject house;
    public GameObject drum;
    public GameObject top;
	public GameObject buyItems;
	
	public GameObject gridSword;
	public GameObject gridShield;
	public GameObject gridHorse;
	public GameObject gridDrum;
	
	public GameObject weaponBadge;
	public GameObject cuirassBadge;
	public GameObject horseBadge;
	public GameObject drumBadge;
	
	public UIProgressBar processBarSword;
	public UIProgressBar processBarShield;
	public UIProgressBar processBarHorse;
	public UIProgressBar processBarDrum;
	
	public GameObject scrollTop;
	public GameObject gridTop;

    /// <summary>
    /// Per-category flags for lazy loading. They stay set after Hide, so cards are built once per
    /// component lifetime.
    /// </summary>
    private Boolean loadedItemsSword = false;
    private Boolean loadedItemsShield = false;
    private Boolean loadedItemsHorse = false;
    private Boolean loadedItemsDrum = false;

    private List<long> listItemUnlock;
    private List<ItemUI> listItemUI;

    public GameObject itemPref;
 
    /// <summary>
    /// Card whose buy dialog is open; ConfirmBuyItemHandler reads it to find the item.
    /// </summary>
    public ItemUI curItem;

    /// <summary>
    /// Escape is handled only while this is true; Show sets it and Hide clears it.
    /// </summary>
    public bool showing = false;
    
    void Update()
    {
        if(!showing)
        {
            return;
        }
        
        if(Input.GetKeyDown(KeyCode.Escape) && showing)
        {
            OnBackClicked();
        }
    }
    
	public void Show()
	{
        showing = true;
		top.SetActive(true);
		frame.SetActive(true);
		cover.SetActive(true);
        MypageManager.Instance.icon.Hide();
        PanelManager.Instance.HideDrum();
        
        // A buy_boost_item navigation parameter opens the boost item panel directly instead of
        // leaving the top menu shown.
        if(Navigator.GetParams("buy_boost_item", true) != null)
        {
            OnBuyItemClicked();
        }
        UpdateBadge();
	}

    public void Hide()
	{
        showing = false;
		UpdateBadge();
		
		foreach(ItemUI itemUI in listItemUI)
		{
			itemUI.HideBadge();
		}
        buyItems.SetActive(false);
        weapons.SetActive(false);
        cuirass.SetActive(false);
        house.SetActive(false);
        drum.SetActive(false);
        top.SetActive(false);
        frame.SetActive(false);
        cover.SetActive(false);
        PanelManager.Instance.ShowDrum();
        PanelManager.Instance.HideFooter();
        MypageManager.Instance.icon.Show();
        // Releases NGUI draw calls left by the panels just deactivated, before the item images are
        // unloaded.
        UIDrawCall.ReleaseInactive();
        UnloadImage();
    }
	
	public void UpdateBadge()
	{
		// All badges start off and are turned on again for each new item, so a badge clears once
		// nothing of its type is new.
		weaponBadge.SetActive(false);
		cuirassBadge.SetActive(false);
		horseBadge.SetActive(false);
		drumBadge.SetActive(false);
		MypageManager.Instance.shopBadge.SetActive(false);
		
		List<UserItem> items = ItemService.GetAllUserItem();
		
		if(items != null)
		{
			foreach(UserItem userItem in items)
			{
				Item item = ItemService.GetItemById(userItem.Id);
				if(userItem.IsNew)
				{
					MypageManager.Instance.shopBadge.SetActive(true);

					switch (item.Type)
					{
						case ItemType.Type1:
							weaponBadge.SetActive(true);
							break;
						case ItemType.Type2:
							cuirassBadge.SetActive(true);
							break;
						case ItemType.Type3:
							horseBadge.SetActive(true);
							break;
						case ItemType.Type4:
							drumBadge.SetActive(true);
							break;
					}
				}
			}
		}
	}
	
    void Start()
    {
        loadedItemsSword = false;
        loadedItemsShield = false;
        loadedItemsHorse = false;
        loadedItemsDrum = false;
        listItemUI = new List<ItemUI>();
		UpdateBadge();
        NendAdIcon adComponent = NendUtils.GetIconComponent("NendAdIcon");
        if(adComponent != null)
        {
            adComponent.Hide();
        }
    }

    public void OnBackClicked()
    {
		// From the top menu Back closes the shop; from any other panel it returns to the top menu.
		if(top.activeSelf)
		{
			Hide();
		}
		else
		{
        	cuirass.SetActive(false);
	        house.SetActive(false);
            drum.SetActive(false);
	        buyItems.SetActive(false);
	        weapons.SetActive(false);
	        top.SetActive(true);

			UpdateBadge();
		}
    }

    public void OnWeaponsClicked()
    {
		top.SetActive(false);
        cuirass.SetActive(false);
        house.SetActive(false);
        drum.SetActive(false);
        buyItems.SetActive(false);
        weapons.SetActive(true);
		
        // This tab calls LoadData on every click, but LoadListItemToView skips items whose card
        // already exists. The scroll bar goes back to its start each time.
        LoadData(ItemType.Type1);
        loadedItemsSword = true;
		processBarSword.value = 0;
    }

    public void OnCuirassClicked()
    {
        house.SetActive(false);
        drum.SetActive(false);
        buyItems.SetActive(false);
        weapons.SetActive(false);
        top.SetActive(false);
        cuirass.SetActive(true);
        
        // Cards are built only on the first visit; later visits show the existing cards as they
        // are.
        if (!loadedItemsShield)
        {
            LoadData(ItemType.Type2);
            loadedItemsShield = true;
			processBarShield.value = 0;
        }
    }

    public void OnHouseClicked()
    {
        drum.SetActive(false);
        weapons.SetActive(false);
        buyItems.SetActive(false);
        top.SetActive(false);
        cuirass.SetActive(false);
        house.SetActive(true);
        if (!loadedItemsHorse)
        {
            loadedItemsHorse = true;
            LoadData(ItemType.Type3);
			processBarHorse.value = 0;
        }
    }

    public void OnDrumClicked()
    {
        buyItems.SetActive(false);
        weapons.SetActive(false);
        top.SetActive(false);
        cuirass.SetActive(false);
        house.SetActive(false);
        drum.SetActive(true);
		if (!loadedItemsDrum)
        {
            LoadData(ItemType.Type4);
            loadedItemsDrum = true;
			processBarDrum.value = 0;
        }
    }
    
    public void OnBuyItemClicked()
    {
        weapons.SetActive(false);
        top.SetActive(false);
        cuirass.SetActive(false);
        house.SetActive(false);
        drum.SetActive(false);
        buyItems.SetActive(true);
    }
    public void LoadData(ItemType type)
    {
         List<Item> items = ItemService.GetItemsByType(type);

        switch (type)
        {
            case ItemType.Type1:
                LoadListItemToView(items, itemPref, gridSword);
                break;
            case ItemType.Type2:
                LoadListItemToView(items, itemPref, gridShield);
                break;
            case ItemType.Type3:
                LoadListItemToView(items, itemPref, gridHorse);
                break;
            case ItemType.Type4:
                LoadListItemToView(items, itemPref, gridDrum);
                break;
            default:
                break;
        }
    }

    public void LoadListItemToView(List<Item> items, GameObject itemObj,GameObject grid)
    {
        var uiGrid = grid.GetComponent<UIGrid>();
        var userInfo = UserInfoService.GetUserInfo();

        foreach (var item in items)
        {
            // Cards are named by item id, so an item already present in the grid is not added
            // twice.
            if (grid.transform.Find(item.Id.ToString()) == null)
            {
                GameObject itemClone = NGUITools.AddChild(grid, itemObj);
                itemClone.name = item.Id.ToString();
                
                // The grid is repositioned after each added card, so n new items cause n layout
                // passes.
                uiGrid.repositionNow = true;
                uiGrid.Reposition();
                ItemUI ui = itemClone.GetComponent<ItemUI>();
                ui.Show(item);
                listItemUI.Add(ui);
            }
        }
    }
	
	public void ChangeStatus(long id, ItemType type)
	{
		foreach(ItemUI item in listItemUI)
		{
			// Only the card matching both type and id is refreshed, such as the item that was
			// equipped before the latest equip.
			if(item.type == type && item.id == id)
			{
				item.Refresh();
			}
		}
	}

	public void UnloadImage()
	{
		// Clears the cached image of every item, not only those shown, then lets Unity free assets
		// no longer referenced.
		List<Item> items = ItemService.GetAll();
		
		foreach(Item item in items)
		{
			ResManager.Instance.ClearCacheByType(ResourceType.ITEM_IMG, item.Id);
		}
		Resources.UnloadUnusedAssets();
	}
}
