/*
 * Static helpers around the single UserInfo record with id 0, plus several values kept in
 * PlayerPrefs. Each UserInfo helper fetches the record with GetUserInfo and changes a field. It
 * then either only refreshes the crud cache, or caches and also calls Update through SaveUserInfo.
 * Castle level rows come from a separate CastleLevel crud, and the current row is remembered in
 * curCastleLv, which UpCastleLevel needs filled by GetCurrentCastleLv first. The PlayerPrefs
 * methods return a default when their key is absent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UserInfoService
{
	// constant value
	private const int YES = 1;
	private const int NO = 0;
	
	// definition info key
	public const long ID = 0L;

	// static variables
	private static CastleLevel curCastleLv;
	private static UserInfoCrud crudUserInfo = CRUDFactory.GetCRUDByType<UserInfoCrud>();
	private static CRUD<CastleLevel> crudCastleLevel = CRUDFactory.GetCRUDByModel<CastleLevel>();


	public static UserInfo GetUserInfo()
	{
		return crudUserInfo.FindById(ID);
	}

    public static string GetUserID()
    {
        return GetUserInfo().UserID;
    }

	/// <summary>
	/// Changes only the cached record through Cache and does not call Update.
	/// </summary>
	public static void UpdateSoldier(long amount)
	{
		UserInfo userInfo = GetUserInfo();
		userInfo.Soldiers += amount;
		crudUserInfo.Cache(userInfo);
	}

    public static long GetSoldier()
    {
        return GetUserInfo().Soldiers;
    }

	public static void DescreaseSoldier(long desNum)
	{
		UserInfo info = GetUserInfo();
		info.Soldiers -= desNum;
		
		// Clamps at zero, so removing 300 from 200 soldiers leaves 0 rather than -100.
		if(info.Soldiers < 0)
		  info.Soldiers = 0;
		
		crudUserInfo.Cache(info);
	}

	public static void DescreaseBoostItem()
	{
		UserInfo userInfo = GetUserInfo();
		userInfo.SoldiersBoostItemNum--;
		SaveUserInfo(userInfo);
	}

	public static void IncreaseBoostItem()
	{
		UserInfo userInfo = GetUserInfo();
		userInfo.SoldiersBoostItemNum++;
		SaveUserInfo(userInfo);
	}

	public static bool IsBoostingCastle()
	{
		UserInfo userInfo = GetUserInfo();
		if(userInfo.BoostCastleRemainTime > 0)
			return true;
		else
			return false;
	}
	
	/// <summary>
	/// Cache runs first so the cached copy is current even when cacheOnly skips the Update call.
	/// </summary>
	public static void SaveUserInfo(UserInfo userInfo, bool cacheOnly = false) 
	{
		crudUserInfo.Cache(userInfo);
		if(!cacheOnly)
			crudUserInfo.Update(userInfo);
	}

    public static void SaveCache() {
		UserInfo userInfo = GetUserInfo();
		crudUserInfo.Update(userInfo);
    }

	public static void setUserBoostItem(long itemNum) {
        UserInfo userInfo = GetUserInfo();
        // Reads the static currentItemBuy, which must be set before the call; for any other type
        // the count is unchanged but the record is still saved.
        if (currentItemBuy == ItemType.Type5) {// cat economy
            userInfo.SoldiersBoostItemNum += itemNum;
        }
        SaveUserInfo(userInfo);
    }

	public static ItemType currentItemBuy;
	/// <summary>
	/// Example: with 500 soldiers, a current level cost of 300 and CastleLv 2 below the maximum,
	/// the level becomes 3 and soldiers drop to 200; otherwise ERROR is returned and nothing
	/// changes.
	/// </summary>
	public static UpCastleLevelResult UpCastleLevel()
	{
		UpCastleLevelResult result = UpCastleLevelResult.ERROR;
		UserInfo userInfo = GetUserInfo();
		// curCastleLv is dereferenced directly, so GetCurrentCastleLv must have run at least once
		// before this call.
		if(userInfo.Soldiers >= curCastleLv.Cost && userInfo.CastleLv < GetMaxCastleLevel())
		{
			userInfo.CastleLv++;
			userInfo.Soldiers -= curCastleLv.Cost;
			SaveUserInfo(userInfo);
			result = UpCastleLevelResult.SUCCESS;
			// Forces curCastleLv to the row for the new level so the next cost check uses it.
			GetCurrentCastleLv(true);
		}
		return result;
	}

	/// <summary>
	/// Linear search over all level rows; returns null when no row has that level.
	/// </summary>
	public static CastleLevel GetCastleLevel(int lv)
	{
		List<CastleLevel> castleLevels = crudCastleLevel.GetAll();
		foreach(CastleLevel lvObject in castleLevels)
		{
			if(lvObject.Level == lv)
				return lvObject;
		}
		return null;
	}

	public static CastleLevel GetCurrentCastleLv(bool forceUpdate = false)
	{
		// If no row matches the user's level, curCastleLv keeps its previous value, which may be
		// null.
		if(curCastleLv == null || forceUpdate)
		{
			UserInfo userInfo = GetUserInfo();
			List<CastleLevel> castleLevels = crudCastleLevel.GetAll();
			foreach(CastleLevel lvObject in castleLevels)
			{
				if(lvObject.Level == userInfo.CastleLv)
				{
					curCastleLv = lvObject;
					break;
				}
			}
		}
		return curCastleLv;
	}

	/// <summary>
	/// Returns the row one level above the user's, or null when no such row exists.
	/// </summary>
	public static CastleLevel GetNextCastleLv()
	{
		UserInfo userInfo = GetUserInfo();
		List<CastleLevel> castleLevels = crudCastleLevel.GetAll();
		foreach(CastleLevel lvObject in castleLevels)
		{
			if(lvObject.Level == userInfo.CastleLv+1) // next level
			{
				return lvObject;
			}
		}
		return null;
	}

	public static Item GetCurrentItem(ItemType type)
	{
		UserInfo userInfo = GetUserInfo();
		long id = 0;

		// Type1 to Type4 use the item id stored on the user; Type5 and Type6 use fixed ids, and
		// any other type looks up id 0.
		switch(type)
		{
			case ItemType.Type1:
				id = userInfo.Katana; 
				break;
			case ItemType.Type2: 
				id = userInfo.Yoroi;
				break;
			case ItemType.Type3: 
				id = userInfo.Uma;
				break;
			case ItemType.Type4: 
				id = userInfo.Taiko;
				break;

			case ItemType.Type5: 
				id = 97;
				break;
			case ItemType.Type6: 
				id = 105;
				break;
		}
		return ItemService.GetItemById(id);
	}

	public static long GetMaxCastleLevel()
	{
		List<CastleLevel> levels = crudCastleLevel.GetAll ();
		// Takes the GetId of the last element after GameUtil.SortList; with no level rows the
		// index is -1 and the indexer throws.
		levels = GameUtil.SortList<CastleLevel>(levels);
		return (levels[levels.Count - 1]).GetId();
	}

    public static void SetLastTimeLogin(int last_day)
    {
        PlayerPrefs.SetInt("last_time_login", last_day);
    }

    /// <summary>
    /// Each GetLasTime reader returns 0 when its key has never been set.
    /// </summary>
    public static int GetLasTimeLogin()
    {
        if (!PlayerPrefs.HasKey("last_time_login"))
        {
            return 0;
        }
        return PlayerPrefs.GetInt("last_time_login");
    }

    public static void SetLastTimeDAU(int last_day)
    {
        PlayerPrefs.SetInt("last_time_dau", last_day);
    }

    public static int GetLasTimeDAU()
    {
        if (!PlayerPrefs.HasKey("last_time_dau"))
        {
            return 0;
        }
        return PlayerPrefs.GetInt("last_time_dau");
    }

    public static void SetLastTimeMAU(int last_day)
    {
        PlayerPrefs.SetInt("last_time_mau", last_day);
    }

    public static int GetLasTimeMAU()
    {
        if (!PlayerPrefs.HasKey("last_time_mau"))
        {
            return 0;
        }
        return PlayerPrefs.GetInt("last_time_mau");
    }

    public static void ResetLastTime()
	{
		// Writes through Update without calling Cache, unlike SaveUserInfo.
		UserInfo userInfo = GetUserInfo();
		userInfo.LastTime = string.Empty;
		crudUserInfo.Update(userInfo);
	}

	public static void UpdateUnlockBoss(long bossID)
	{
		UserInfo userInfo = GetUserInfo();
		// No duplicate check, so unlocking the same boss twice stores its id twice.
		userInfo.UnlockedBoss.Add(bossID);
		SaveUserInfo(userInfo);
	}

	public static long GetNumOfBoostItems(ItemType type)
	{
		if(type == ItemType.Type5)
		{
			return GetUserInfo().SoldiersBoostItemNum;
		}
		return 0;
	}

	// Review APP

	public static void SaveLastSubAreaClear(long subareaId)
	{
		PlayerPrefs.SetInt ("LastSubAreaClear", (int)subareaId);
	}

	/// <summary>
	/// Returns -1 when nothing has been saved, which CanReviewApp then rejects because -1 % 5 is -1
	/// in C#.
	/// </summary>
	public static int GetLastSubAreaClear()
	{
		if (PlayerPrefs.HasKey ("LastSubAreaClear"))
			return PlayerPrefs.GetInt ("LastSubAreaClear");
		return -1;
	}

	public static bool CanReviewApp()
	{
		int lastSubArea = GetLastSubAreaClear ();
		// Only multiples of five qualify, and the stored last_area_review blocks a repeat: 10
		// gives true, a second call with 10 gives false, and a later 15 gives true.
		if (lastSubArea % 5 != 0)
			return false;
		if (PlayerPrefs.HasKey ("last_area_review") && PlayerPrefs.GetInt ("last_area_review") == lastSubArea)
			return false;
		PlayerPrefs.SetInt ("last_area_review", lastSubArea);
		return true;
	}

    public static void SetBoostTime(float time)
    {
        UserInfo userInfo = GetUserInfo();
        userInfo.BoostCastleRemainTime = time;
        // Passes cacheOnly, so the timer is cached but Update is not called.
        SaveUserInfo(userInfo, true);
    }

    public static void SetCatTime(float time)
    {
        UserInfo userInfo = GetUserInfo();
        userInfo.RemainCatTime = time;
        SaveUserInfo(userInfo,true);
    }

    public static float GetRemainBoostTime()
    {
        UserInfo userInfo = GetUserInfo();
        return userInfo.BoostCastleRemainTime;
    }

    // Invite code for each player
    public static string GetInviteCode()
    {
        UserInfo userInfo = GetUserInfo();
        return userInfo.InvieCode;
    }

	public static void UpdateBoostItemCastle(int val)
	{
		UserInfo userInfo = GetUserInfo ();
		userInfo.SoldiersBoostItemNum += val;
		SaveUserInfo (userInfo);
	}
    // Register account
    public static void SaveAccountRegisterStatus(bool val)
    {
        PlayerPrefs.SetString("user_register_account", val.ToString());
    }

    public static bool IsUserRegisterAccount()
    {
        if (PlayerPrefs.HasKey("user_register_account"))
        {
            // The string comes from bool.ToString, that is "True" or "False", which
            // Convert.ToBoolean parses back.
            return System.Convert.ToBoolean(PlayerPrefs.GetString("user_register_account"));
        }
        return false;
    }

    public static bool CanPlayEvent(bool exceptBoost)
    {
        // disable kat's event in tut
        bool value = GetUserInfo().Soldiers >= 1000 & SingletonMono<GameConfig>.Instance.isFinishTut;
        // Both operands of & are evaluated on every call; the event needs at least 1000 soldiers
        // and a finished tutorial, and, unless exceptBoost is set, no active castle boost.
        if (exceptBoost)
            return value;
        return value & !IsBoostingCastle();
    }

    public static void SaveCurrentVersionGift(string ver)
    {
        PlayerPrefs.SetString("current_gift_verison", ver);
    }

    public static string GetCurrentVersionGift()
    {
        if (PlayerPrefs.HasKey("current_gift_verison"))
        {
            return PlayerPrefs.GetString("current_gift_verison");
        }
        // Returns "0" when no gift version has been saved.
        return "0";
    }

	#region Ad
	public static void SaveCurrentCountDownAds(int countdown)
    {
        PlayerPrefs.SetInt("current_count_down", countdown);
    }

    public static int GetCurrentCountDownAds()
    {
        if (PlayerPrefs.HasKey("current_count_down"))
        {
            return PlayerPrefs.GetInt("current_count_down");
        }
        return 0;
    }

	public static void SaveCountDownAds(int countdown)
    {
        PlayerPrefs.SetInt("ad_count_down", countdown);
    }

    public static int GetCountDownAds()
    {
        if (PlayerPrefs.HasKey("ad_count_down"))
        {
            return PlayerPrefs.GetInt("ad_count_down");
        }
        return 0;
    }
    #endregion

    public static long RandomGetUnlockedBoss()
    {
        UserInfo info = GetUserInfo();
        int unlockedBossCount = info.UnlockedBoss.Count;
        if (unlockedBossCount == 0)
        {
            return -1;
        }

        // Random.Range with int bounds excludes the upper bound, so the index stays inside the
        // list; an empty list returns -1 before this point.
        int randBossIndex = UnityEngine.Random.Range(0, unlockedBossCount);
        return info.UnlockedBoss[randBossIndex];
    }

	// Sharing
	public static void SaveLastimeShareSocial(string time)
	{
		PlayerPrefs.SetString ("last_time_share", time);
	}

	public static System.DateTime GetLastTimeShareSocial()
	{
		string result = string.Empty;
		if (PlayerPrefs.HasKey ("last_time_share")) {
			result = PlayerPrefs.GetString ("last_time_share");
		}
		else{
			// Year 1, Jan 01
			// Works well on both windown and unity 
			return new System.DateTime(0);
		}
		// Convert.ToDateTime parses with the current culture, so the saved text must be in a
		// format that culture accepts.
		return System.Convert.ToDateTime(result);
	}

	// Review app on app store
	public static void ReviewedApp()
	{
		PlayerPrefs.SetInt ("reviewed_app_on_store", YES);
	}

	public static bool IsReviewAppBefore()
	{
		// Only the key's presence is checked, not its stored value.
		if (PlayerPrefs.HasKey ("reviewed_app_on_store"))
			return true;
		return false;
	}

	public static void SaveStatusReviewApp(bool status)
	{
		if (status)
		{
			PlayerPrefs.SetInt ("want_to_review_app", YES);
		} else
			PlayerPrefs.SetInt ("want_to_review_app", NO);
	}

	public static bool WantToReviewStore()
	{
		if (PlayerPrefs.HasKey ("want_to_review_app")) {
			if (PlayerPrefs.GetInt ("want_to_review_app") == YES)
				return true;
			else
				return false;
		}
		// With no saved choice the player is treated as wanting to review.
		return true;
	}

    public static void SetLastCatTime(DateTime time)
    {
        UserInfo info = GetUserInfo();
        // DateTime.ToString uses the current culture's format.
        info.LastCatTime = time.ToString();
        SaveUserInfo(info); // Save cache and update to DB
    }

	#region Facebook
	public static void saveStatusShareBoss(bool isShare)
	{
		if (isShare) {
			PlayerPrefs.SetString ("sharing_boss", "true");
		} else {
			PlayerPrefs.SetString ("sharing_boss", "false");
		}
	}

	public static bool getStatusShareBoss()
	{
		// A missing key or any text other than "true" counts as not shared.
		if (!PlayerPrefs.HasKey ("sharing_boss")) {
			return false;
		}
		if (PlayerPrefs.GetString ("sharing_boss").Equals ("true")) {
			return true;
		}
		return false;

	}
	#endregion
    #region Social Gift
    public static bool canGetRewardSNS;
    #endregion
}
