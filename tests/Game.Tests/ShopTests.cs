/*
 * Drives the shop and collection screens through TestGame's command strings and then checks the
 * screen text, the saved UserInfo and the item state. Most tests start at Mypage, with their setup
 * applied to the save before the game boots. The last test calls ItemService directly and asserts
 * its return values, which the UI tests rely on.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// Returns the names of the direct children in transform order, so a grid's display order can
	/// be compared as an array.
	/// </summary>
	static string[] Children(GameObject go)
	{
		return Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).name).ToArray();
	}

	[Fact]
	public void ShopTabListsUnlockedItemsAndYesBuysAndEquipsTheItem()
	{
		using (var game = AtMypage(() => { ItemService.UnlockItem(5); ItemService.UnlockItem(7); }))
		{
			// This adds soldiers so that both purchases below can be paid.
			UserInfoService.UpdateSoldier(1000);
			game.Do("tap ShopController.Show");
			game.Do("tap ShopController.OnWeaponsClicked");
			// Item 1 is listed without being unlocked here; the last test shows it as the katana
			// equipped before any purchase.
			Assert.Equal(new[] { "7", "5", "1" }, Children(game.Find<ShopController>().gridSword));
			// The count is recorded before buying so the price can be measured as a drop.
			long soldiers = UserInfoService.GetSoldier();
			game.Do("tap ItemUI.OnItemClicked@5");
			Assert.Contains("打刀を買います", game.Screen());
			game.Do("tap ConfirmBuyItemHandler.Buy");
			Assert.DoesNotContain(DialogName.UIConfirmBuyItem, UIManager.Instance.ShowingDialogList);
			// The assertion accepts a drop of either 99 or 100 soldiers.
			Assert.InRange(UserInfoService.GetSoldier(), soldiers - 100, soldiers - 99);
			Assert.Equal(30, UserInfoService.GetUserInfo().ATK);
			// The arrow in the footer marks a stat gain from the equip that Buy performed.
			Assert.True(FooterHandler.Instance.arrowIncrease.activeSelf);
			game.Do("tap ItemUI.OnItemClicked@7");
			Assert.Contains("名刀を買います", game.Screen());
			game.Do("tap ConfirmBuyItemHandler.Buy");
			NoExceptions();
			// The restart boots again on the same data folder, so the checks below only pass if
			// the purchases and the equip were saved.
			game.Restart();
			UserInfo info = UserInfoService.GetUserInfo();
			Assert.True(ItemService.IsItemBought(5) && ItemService.IsItemBought(7));
			Assert.Equal(7, info.Katana);
			Assert.Equal(80, info.ATK);
		}
	}

	[Fact]
	public void EquippingIntoAnEmptySlotShowsTheGain()
	{
		// Item 5 is already bought, but the katana slot is emptied so that the tap equips into
		// nothing.
		using (var game = AtMypage(() => { ItemService.UnlockItem(5); ItemService.Buy(5, false); SaveUser(u => u.Katana = 0); }))
		{
			game.Do("tap ShopController.Show");
			game.Do("tap ShopController.OnWeaponsClicked");
			// A bought item is equipped by a single tap, with no confirm dialog in between.
			game.Do("tap ItemUI.OnItemClicked@5");
			Assert.Equal(5, UserInfoService.GetUserInfo().Katana);
			Assert.True(FooterHandler.Instance.arrowIncrease.activeSelf);
			NoExceptions();
		}
	}

	[Fact]
	public void YesWithoutEnoughSoldiersBuysNothing()
	{
		// No soldiers are added, so the default count must be too low for item 6.
		using (var game = AtMypage(() => ItemService.UnlockItem(6)))
		{
			game.Do("tap ShopController.Show");
			game.Do("tap ShopController.OnCuirassClicked");
			game.Do("tap ItemUI.OnItemClicked");
			game.Do("tap ConfirmBuyItemHandler.Buy");
			Assert.Contains("兵士が足りません", game.Screen());
			Assert.False(ItemService.IsItemBought(6));
			// The cuirass slot keeps its starting item 2.
			Assert.Equal(2, UserInfoService.GetUserInfo().Yoroi);
			NoExceptions();
		}
	}

	[Fact]
	public void ABoughtItemEquipsAndViewingANewItemClearsTheBadges()
	{
		// Item 8 is bought, which clears its new mark. Item 79 stays new and should raise the
		// badges.
		using (var game = AtMypage(() => { ItemService.UnlockItem(8); ItemService.Buy(8, false); ItemService.UnlockItem(79); }))
		{
			var shop = game.Find<ShopController>();
			Assert.True(MypageManager.Instance.shopBadge.activeSelf);
			game.Do("tap ShopController.Show");
			game.Do("tap ShopController.OnHouseClicked");
			game.Do("tap ItemUI.OnItemClicked");
			Assert.Equal(8, UserInfoService.GetUserInfo().Uma);
			Assert.Equal(80, UserInfoService.GetUserInfo().HP);
			Assert.Contains("lblButton: 装備中", game.Screen());
			game.Do("tap ShopController.OnBackClicked");
			// The drum tab is badged because 79 is still new. The horse tab is not, because its
			// only unlocked item was bought.
			Assert.True(shop.drumBadge.activeSelf);
			Assert.False(shop.horseBadge.activeSelf);
			game.Do("tap ShopController.OnDrumClicked");
			// A short wait is needed before item 79 reads as no longer new after its tab is
			// viewed.
			game.Wait(0.1f);
			Assert.False(ItemService.IsNew(79));
			game.Do("tap ShopController.OnBackClicked");
			Assert.False(shop.drumBadge.activeSelf);
			Assert.False(MypageManager.Instance.shopBadge.activeSelf);
			NoExceptions();
		}
	}

	[Fact]
	public void CollectionCountsProgressShowsDetailsAndOpensHistory()
	{
		using (var game = AtMypage(() => {
			ScenarioService.UnlockBoss(3);
			ScenarioService.UnlockBoss(101);
			ItemService.UnlockItem(5);
			ItemService.Buy(5, false);
			UserPlayLogService.UpdateBattleWinTimes(7);
			UserPlayLogService.SaveCache();
		}))
		{
			var collection = game.Find<CollectionHandler>();
			game.Do("tap CollectionHandler.Show");
			string screen = game.Screen();
			// (2 bosses + 5 bought items) / (9 bosses + 11 items - 2)
			Assert.Contains("lblTotalProgress: 38%", screen);
			Assert.Contains("lblItemProgress: 5/9", screen);
			// Boss 3 counts in the first group and boss 101 in the second, each against that
			// group's total.
			Assert.Contains("lblBossProgress1: 1/100", screen);
			Assert.Contains("lblBossProgress2: 1/20", screen);
			Assert.Contains("lblBossProgress3: 0/10", screen);
			Assert.True(GameObject.Find("NendAdIconCollection").GetComponent<NendAdIcon>().IsShown);

			game.Do("tap CollectionHandler.ShowBossCollectionType1");
			// Boss 1 was never unlocked, so it shows the shared undefined icon and its click opens
			// no detail.
			var locked = collection.bossCollection1.transform.Find("1").GetComponent<UICollectionItem>();
			var boss = collection.bossCollection1.transform.Find("3").GetComponent<UICollectionItem>();
			Assert.Same(ResManager.Instance.UndefineIcon(), locked.GetComponentInChildren<UI2DSprite>().sprite2D);
			UI2DSprite icon = boss.GetComponentInChildren<UI2DSprite>();
			Assert.NotSame(ResManager.Instance.UndefineIcon(), icon.sprite2D);
			locked.OnClick();
			Assert.False(collection.bossDetail.activeSelf);
			boss.OnClick();
			Assert.Contains("lblBossName: 山城の主", game.Screen());
			Assert.Equal(2, collection.stars.Count(s => s.activeSelf));
			// An icon dropped while the page is hidden is loaded again when the page shows.
			icon.sprite2D = null;
			game.Do("tap CollectionHandler.Back");
			Assert.Equal("3", icon.sprite2D.name);

			game.Do("tap CollectionHandler.ShowItemCollection");
			// OnClick is called directly on the item's component instead of going through a tap
			// command.
			collection.itemCollection.transform.Find("5").GetComponent<UICollectionItem>().OnClick();
			Assert.Contains("lblItemDescription: 打刀。", game.Screen());
			game.Do("tap CollectionHandler.ToHistory");
			Assert.Contains("labelBattleWinTimes: 7", game.Screen());
			Assert.False(collection.frame.activeSelf);
			NoExceptions();
		}
	}

	[Fact]
	public void ItemServiceBuysOnlyUnlockedItemsAndEquipReturnsThePreviousItem()
	{
		using (var game = new TestGame())
		{
			// This test works at the service level on the boot screen, with no shop UI involved.
			game.Wait(1);
			Assert.Equal(-1, ItemService.EquipItem(5));
			// Buying a locked item leaves it unbought.
			ItemService.Buy(5);
			Assert.False(ItemService.IsItemBought(5));
			Assert.False(ItemService.UnlockItem(0));
			Assert.True(ItemService.UnlockItem(5));
			Assert.False(ItemService.UnlockItem(5));
			Assert.True(ItemService.IsNew(5));
			long soldiers = UserInfoService.GetSoldier();
			ItemService.Buy(5);
			// A direct Buy costs exactly 100 soldiers for item 5.
			Assert.Equal(soldiers - 100, UserInfoService.GetSoldier());
			Assert.True(ItemService.IsItemBought(5));
			Assert.False(ItemService.IsNew(5));
			// EquipItem returns the id it replaced, and -1 when the item can't be equipped.
			Assert.Equal(1, ItemService.EquipItem(5));
			Assert.Equal(30, UserInfoService.GetUserInfo().ATK);
			// A drum sets only the drum slot.
			ItemService.UnlockItem(79);
			Assert.Equal(4, ItemService.EquipItem(79));
			UserInfo info = UserInfoService.GetUserInfo();
			Assert.Equal(new long[] { 79, 30, 10, 30 }, new long[] { info.Taiko, info.ATK, info.DEF, info.HP });
			// Both the bought and the default katana are listed, highest id first.
			Assert.Equal(new long[] { 5, 1 }, ItemService.GetItemsByType(ItemType.Type1).Select(i => (long)i.Id));
		}
	}
}
