/*
 * Binds one shop card to an Item. Show writes the name, the single stat that matches the item
 * type, the price and the buy, equip or equipped button state, and copies the item's values into
 * public fields, of which ShopController reads type and id. Clicking equips an owned item or hands
 * the card to the buy confirmation dialog. Refresh re-reads the item by id, and
 * ShopController.ChangeStatus and the confirmation dialog call it after an equip.
 */
using UnityEngine;

public class ItemUI : MonoBehaviour
{
    public ItemType type;

    public int id;
    public long atk;
    public long def;
    public long hp;
    public long price;
	public UILabel lblPrice;
    public UILabel itemName;
    public UILabel paramName;
    public UILabel effectVal;
    public UI2DSprite itemIcon;
	public GameObject newBadge;
	public GameObject buttonBuy;
	public UILabel lblButton;
	public UISprite buttonImage;

    public string description;

    public void Refresh()
    {
        Item item = ItemService.GetItemById(id);
        Show(item);
    }

	/// <summary>
	/// While the icon is on screen and the item is flagged new, ItemService.View is called each
	/// frame until IsNew reports false.
	/// </summary>
	void Update()
	{
		if(itemIcon.isVisible)
		{
			if(ItemService.IsNew(id))
			{
				ItemService.View(id);
			}
		}
	}
	
	public void HideBadge()
	{
		newBadge.SetActive(false);
	}
	
    public void Show(Item item)
    {
        itemName.text = item.Name;

        switch (item.Type)
        {
            case ItemType.Type1:
				paramName.text = "攻撃力";
                effectVal.text = item.Attack.ToString();
                break;
            case ItemType.Type2:
				paramName.text = "防御";
                effectVal.text = item.Defense.ToString();
                break;
            case ItemType.Type3:
				paramName.text = "体力";
                effectVal.text = item.HitPoin.ToString();
                break;
            case ItemType.Type4:
				paramName.text = "増加数";
                effectVal.text = item.Soldiers.ToString();
                break;
        }

        this.type = item.Type;

		lblPrice.text = GameUtil.FormatNumber(item.Price1) + "人";
        description = item.Description;
        id = item.Id;
        atk = item.Attack;
        def = item.Defense;
        hp = item.HitPoin;
        price = item.Price1;
		
		
		// A locked item deactivates the whole card and skips the button setup.
		if(ItemService.IsItemUnlocked(item.Id))
		{
			buttonImage.spriteName = "shop_btn_normal";
			if(ItemService.IsItemBought(item.Id))
			{
				lblButton.text = "装備\nする";
				lblButton.color = Color.white;
				
				buttonBuy.GetComponent<UIButton>().normalSprite = "shop_btn_disable";
				buttonBuy.GetComponent<UIButton>().hoverSprite = "shop_btn_disable";
				buttonBuy.GetComponent<UIButton>().pressedSprite = "shop_btn_disable";
				buttonImage.spriteName = "shop_btn_disable";
			}
			else
			{
				lblButton.text = "買う";
			}
			
			UserInfo userInfo = UserInfoService.GetUserInfo();
			// The item counts as equipped if its id matches any of the four equipped slots in
			// UserInfo; its button collider is then turned off so it cannot be clicked.
			if(item.Id == userInfo.Katana || item.Id == userInfo.Uma || item.Id == userInfo.Yoroi || item.Id == userInfo.Taiko)
			{
				lblButton.text = "装備中";
				lblButton.color = Color.red;
				
				buttonBuy.GetComponent<UIButton>().normalSprite = "shop_btn_disable";
				buttonBuy.GetComponent<UIButton>().hoverSprite = "shop_btn_disable";
				buttonBuy.GetComponent<UIButton>().pressedSprite = "shop_btn_disable";
				buttonImage.spriteName = "shop_btn_disable";

				buttonBuy.GetComponent<BoxCollider>().enabled = false;
			}
			else
			{
				buttonBuy.GetComponent<BoxCollider>().enabled = true;
			}
		}
		else
		{
			gameObject.SetActive(false);
		}

		itemIcon.sprite2D = ResManager.Instance.LoadSprite(ResourceType.ITEM_IMG, item.Id);
		
		// With no UserItem record the badge is left as it was.
		UserItem userItem = ItemService.GetUserItem(item.Id);
		if(userItem != null)
		{
			if(userItem.IsNew)
			{
				newBadge.SetActive(true);
			}
			else
			{
				newBadge.SetActive(false);
			}
		}
    }

    public void OnItemClicked()
    {
		newBadge.SetActive(false);
		if(ItemService.IsItemUnlocked(id))
		{
			if(ItemService.IsItemBought(id))
			{
				long lastId = ItemService.EquipItem(id);
				ShopController.Instance.ChangeStatus(lastId, type);
				Refresh();

				Item curItemData = ItemService.GetItemById(id);
				Item lastItemData = ItemService.GetItemById(lastId);

				// Both totals sum Attack, Defense, HitPoin and Soldiers, and with nothing
				// previously equipped the old total is 0. For example, a new total of 30 against
				// an old 20 reports an increase.
				int lastItemEffect = lastItemData == null ? 0 : lastItemData.Attack + lastItemData.Defense + lastItemData.HitPoin + lastItemData.Soldiers;
				int curItemEffect = curItemData.Attack + curItemData.Defense + curItemData.HitPoin + curItemData.Soldiers;

				// An item type with numeric value n selects ParameterType value n - 1.
				FooterHandler.Instance.ChangeEffect((ParameterType) (curItemData.Type - 1) , (curItemEffect > lastItemEffect));
			}
			else
			{
				ShopController.Instance.curItem = this;
				UIManager.Instance.ShowDialog(DialogName.UIConfirmBuyItem, null);
			}
		}
    }
}
