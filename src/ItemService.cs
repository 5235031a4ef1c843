/*
 * Static facade over two cached tables: the item catalogue (Item) and the player's per-item state
 * (UserItem), both keyed by the same item id. An item counts as unlocked when a UserItem row
 * exists for its id, and as bought when that row has IsBought set. Unlocking inserts the row, and
 * buying and viewing update it. Equipping copies the item's stats into UserInfo and saves it.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;
using System;

public class ItemService
{
    /// <summary>
    /// Both repositories are fetched from CRUDFactory when the class is first used, which triggers
    /// the factory's one-time load of every table.
    /// </summary>
    private static CRUD<Item> crudItem = CRUDFactory.GetCRUDByModel<Item>();
    private static CRUD<UserItem> crudUserItem = CRUDFactory.GetCRUDByModel<UserItem>();

    public static Item GetItemById(long id)
    {
        return crudItem.FindById(id);
    }

    public static List<Item> GetAll()
    {
        return crudItem.GetAll();
    }

    public static List<UserItem> GetAllUserItem()
    {
        return crudUserItem.GetAll();
    }

    public static List<Item> GetItemsByType(ItemType type)
    {
        List<Item> list = GetAll();

        //Sort
        List<Item> result = new List<Item>();
        // Keeps only items of the requested type that also have a UserItem row, so locked items
        // never appear.
        for (int i = list.Count - 1; i >= 0; i--)
        {
            Item item = list[i];
            if (item.Type == type && IsItemUnlocked(item.Id))
            {
                result.Add(item);
            }
        }
        // Orders by descending Id: ids 3, 7, 5 come out as 7, 5, 3.
        result.Sort((Item item1, Item item2) =>
            {
                return item2.Id.CompareTo(item1.Id);
            });
        foreach (Item item in result)
        {
            Logger.d(">>> ITEM SORTED: " + item.Id);
        }
        return result;
    }

    public static int ItemCount()
    {
        return GetAll().Count;
    }

    /**
	 * Check if an Item is unlocked or not
	 */
    public static bool IsItemUnlocked(long id)
    {
        return crudUserItem.FindById(id) != null;
    }

    public static bool IsItemBought(long itemId)
    {
        UserItem userItem = crudUserItem.FindById(itemId);
        if (userItem != null)
            return userItem.IsBought;
        return false;
    }

    //Make an item unlockable
    public static bool UnlockItem(long id)
    {
        if (id == 0)
            return false;
        if (!IsItemUnlocked(id))
        {
            // New rows start not bought and with IsNew true, so the item shows as new until View
            // or Buy clears it. The method returns true only when this call created the row.
            crudUserItem.Insert(new UserItem(id, false));
            return true;
        }
        return false;
    }

    /// <summary>
    /// Equips the item with specified id.
    /// If equip successfully return the id of the old item
    /// Otherwise retun -1
    /// </summary>
    /// <returns>The item.</returns>
    /// <param name="id">Identifier.</param>
    public static long EquipItem(long id)
    {
        // Stays -1 when the item is locked or missing from the catalogue. Each stat branch
        // overwrites it with that slot's previous item id, so for an item with several positive
        // stats the last matching slot decides the result. For example, an item with Attack 10 and
        // Defense 5 returns the old Yoroi id.
        long oldItemId = -1;
        if (IsItemUnlocked(id))
        {
            Item item = GetItemById(id);
            if (item != null)
            {
                UserInfo userInfo = UserInfoService.GetUserInfo();
                if (item.Attack > 0)
                {
                    userInfo.ATK = item.Attack;
                    oldItemId = userInfo.Katana;
                    userInfo.Katana = id;
                }
                if (item.Defense > 0)
                {
                    userInfo.DEF = item.Defense;
                    oldItemId = userInfo.Yoroi;
                    userInfo.Yoroi = id;
                }
                if (item.HitPoin > 0)
                {
                    userInfo.HP = item.HitPoin;
                    oldItemId = userInfo.Uma;
                    userInfo.Uma = id;
                }
                // Soldier items only record the Taiko slot, and no stat value is copied for them.
                if (item.Soldiers > 0)
                {
                    oldItemId = userInfo.Taiko;
                    userInfo.Taiko = id;
                }

                UserInfoService.SaveUserInfo(userInfo, false);
            }
        }
        return oldItemId;
    }

    public static int GetUnlockedItemCount()
    {
        List<UserItem> userItems = crudUserItem.GetAll();
        if (userItems != null)
        {
            return userItems.Count;
        }
        return 0;
    }

    public static int GetBoughtItemCount()
    {
        List<UserItem> userItems = crudUserItem.GetAll();
        if (userItems != null)
        {
            int result = 0;
            foreach (var userItem in userItems)
            {
                if (userItem.IsBought)
                {
                    result++;
                }
            }
            return result;
        }
        return 0;
    }

    public static void Buy(long id, bool updateSoldier = true)
    {
        UserItem userItem = crudUserItem.FindById(id);
        if (userItem != null)
        {
            // Nothing happens unless the item is already unlocked. Marking it bought also clears
            // its new flag.
            userItem.IsBought = true;
            userItem.IsNew = false;
            crudUserItem.Update(userItem);
            if (updateSoldier)
            {
                // The item's Price1 is subtracted from the soldier count, so a Price1 of 300 calls
                // UpdateSoldier(-300).
                var price = ItemService.GetItemById(id).Price1;
                UserInfoService.UpdateSoldier(-price);
            }
        }
    }

    /// <summary>
    /// Gets the state of a specified item.
    /// Due the fact that Item's states are divided in 2 table
    /// </summary>
    /// <returns>The item.</returns>

    public static UserItem GetUserItem(long id)
    {
        return crudUserItem.FindById(id);
    }

    public static bool IsNew(long id)
    {
        if (IsItemUnlocked(id))
        {
            // The row is known to exist here because IsItemUnlocked just found it in the same
            // cache.
            UserItem item = crudUserItem.FindById(id);
            return item.IsNew;
        }
        return false;
    }

    public static void View(long id)
    {
        if (IsItemUnlocked(id))
        {
            UserItem item = GetUserItem(id);
            item.IsNew = false;
            crudUserItem.Update(item);
        }
    }
}
