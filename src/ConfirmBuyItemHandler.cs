/*
 * Confirms buying the shop card stored in ShopController.curItem. The prompt names the item, and
 * on confirm the item is bought and equipped at once, the previously equipped card and this card
 * are redrawn, and the footer shows whether the summed stats went up.
 */
using UnityEngine;
using System;

public class ConfirmBuyItemHandler : GUIBaseDialogHandler
{
    public UILabel lblMessage;

	private Item item;

	public override void OnBeginShow (object parameter)
	{
		// curItem is set by ItemUI.OnItemClicked before this dialog is shown.
		item = ItemService.GetItemById(ShopController.Instance.curItem.id);

		lblMessage.text = string.Format("[000000]{0}を買います。\nよろしいですか？[-]", item.Name);
	}

    public void Hide()
	{
		UIManager.Instance.HideDialog(DialogName.UIConfirmBuyItem, null);
	}

    public void Buy()
    {
		// The Soldiers count must cover each of the three prices.
		if(UserInfoService.GetUserInfo().Soldiers >= item.Price1 && UserInfoService.GetUserInfo().Soldiers >= item.Price2 && UserInfoService.GetUserInfo().Soldiers >= item.Price3)
        {
			ItemService.Buy(item.Id, true);
			long lastId = ItemService.EquipItem(item.Id);
			ShopController.Instance.ChangeStatus(lastId, ShopController.Instance.curItem.type);
			ShopController.Instance.curItem.Refresh();

			Item curItemData = ItemService.GetItemById(item.Id);
			Item lastItemData = ItemService.GetItemById(lastId);

			int lastItemEffect = lastItemData == null ? 0 : lastItemData.Attack + lastItemData.Defense + lastItemData.HitPoin + lastItemData.Soldiers;
			int curItemEffect = curItemData.Attack + curItemData.Defense + curItemData.HitPoin + curItemData.Soldiers;

			FooterHandler.Instance.ChangeEffect((ParameterType) (curItemData.Type - 1) , (curItemEffect > lastItemEffect));
        }
		else
		{
			GUIMessageDialog.Show("[FF0000]兵士が足りません!![-]", string.Empty , NavFace.NONE);
		}
		
		Hide();
    }
}
