// The Mypage scene: the shop, collection and history panels (PanelManager and the footer are the
// home screen's). Each panel is a tree of parts under its controller, named "<Type>.<field>" and set
// into that field, so tabs, pages and labels sit, and start hidden, where the panel's code shows
// them (curItem starts as a hidden blank, so a tap on ItemUI reaches a listed item); the shop's item
// prefab; the collection's entries, one per BOSS row and per equipment ITEM row.
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	static void MypageShop()
	{
		var shop = Obj("ShopController", typeof(ShopController)).GetComponent<ShopController>();
		GameObject frame = PanelParts(shop, shop.gameObject, "-curItem -cover -frame");
		GameObject top = PanelParts(shop, frame, "-top");
		PanelParts(shop, top, "-weaponBadge -cuirassBadge -horseBadge -drumBadge");
		foreach (string tab in new[] { "weapons gridSword processBarSword", "cuirass gridShield processBarShield", "house gridHorse processBarHorse", "drum gridDrum processBarDrum" })
		{
			string[] names = tab.Split(' ');
			GameObject page = PanelParts(shop, frame, "-" + names[0]);
			PanelParts(shop, page, names[1]).AddComponent<UIGrid>();
			PanelParts(shop, page, names[2]);
		}
		GameObject buyItems = PanelParts(shop, frame, "-buyItems");
		foreach (int coin in new[] { 4, 15, 35, 100 })
		{
			var entry = Obj(buyItems, "UICoinItem" + coin, typeof(UICoinItem)).GetComponent<UICoinItem>();
			entry.receivedCoin = coin;
			entry.itemType = ItemType.Type5;
			entry.packageNameADR = "coin" + coin; // the pack's product id in the store
		}
		Obj("InAppPurchaseManager", typeof(InAppPurchaseManager)); Obj("blackbolder").SetActive(false); // the store's answers; the packs' overlay, which it hides
		shop.itemPref = Resources.Load<GameObject>("Prefabs/ItemUI");

		var collection = Obj("CollectionHandler", typeof(CollectionHandler)).GetComponent<CollectionHandler>();
		Obj("NendAdIconCollection", typeof(NendAdIcon));
		frame = PanelParts(collection, collection.gameObject, "-cover -frame");
		PanelParts(collection, frame, "-bossCollection1 -bossCollection2 -bossCollection3 -itemCollection");
		PanelParts(collection, PanelParts(collection, frame, "top"), "lblTotalProgress lblItemProgress lblBossProgress1 lblBossProgress2 lblBossProgress3");
		PanelParts(collection, PanelParts(collection, frame, "-itemDetail"), "itemImg lblItemName lblItemDescription");
		GameObject bossDetail = PanelParts(collection, frame, "-bossDetail");
		PanelParts(collection, bossDetail, "bossImg bossRarity bossFrame lblBossName lblBossDescription");
		collection.stars = new GameObject[5];
		for (int i = 0; i < 5; i++) collection.stars[i] = Obj(bossDetail, "star" + (i + 1));
		foreach (Boss boss in ScenarioService.GetAllBoss())
			CollectionEntry(boss.Id <= 100 ? collection.bossCollection1 : boss.Id <= 120 ? collection.bossCollection2 : collection.bossCollection3, boss.Id, UICollectionItem.CollectionType.BOSS);
		foreach (Item item in ItemService.GetAll())
			if (item.Type <= ItemType.Type4) CollectionEntry(collection.itemCollection, item.Id, UICollectionItem.CollectionType.ITEM);

		var history = Obj("UserplayLogHandler", typeof(UserplayLogHandler)).GetComponent<UserplayLogHandler>();
		PanelParts(history, PanelParts(history, history.gameObject, "-frame -cover -content"), "labelTotalSoldiers labelMaxSoldiers labelSoldiersTapDrum labelTapTimes"
			+ " labelBattleWinTimes labelBattleLoseTimes labelBattleEscapeTimes labelBossBattleWintimes labelBossBattleLoseTime labelBossBattleEscapeTimes"
			+ " lblCardWinTimes lblCardLooseTimes lblCardDrawTimes lblHighestCombo lblHighestComboBoss");
	}

	/// <summary>
	/// A child of parent per name, named "<Type>.<name>" and set into owner's field of that name (the
	/// GameObject, or a new component of the field's type); "-name" starts hidden. Returns the last.
	/// </summary>
	static GameObject PanelParts(Component owner, GameObject parent, string names)
	{
		GameObject part = null;
		foreach (string name in names.Split(' '))
		{
			FieldInfo field = owner.GetType().GetField(name.TrimStart('-'));
			part = Obj(parent, owner.GetType().Name + "." + field.Name);
			part.SetActive(name[0] != '-');
			field.SetValue(owner, field.FieldType == typeof(GameObject) ? part : (object)part.AddComponent(field.FieldType));
		}
		return part;
	}

	/// <summary>A collection entry: named by its id, a frame widget and collider, its icon as a child.</summary>
	static void CollectionEntry(GameObject page, long id, UICollectionItem.CollectionType type)
	{
		GameObject entry = Obj(page, id.ToString(), typeof(UISprite), typeof(BoxCollider), typeof(UICollectionItem));
		entry.GetComponent<UICollectionItem>().type = type;
		Obj(entry, "icon", typeof(UI2DSprite));
	}
}
