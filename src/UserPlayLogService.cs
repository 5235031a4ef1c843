/*
 * Keeps the single UserPlayLog record with id 0 in a static cache and updates its counters.
 * GetUserPlayLog loads the record from the crud on first use. Most Update methods change the
 * cached object and pass cacheOnly, so nothing reaches the database until SaveCache or a SaveLog
 * call without that flag. UpdateBossRetreatTimes is the one update that writes through
 * immediately.
 */
using UnityEngine;

public class UserPlayLogService 
{
	// definition info key
	public const long ID = 0L;

	// static variables
	private static CRUD<UserPlayLog> crudUserPlaylog = CRUDFactory.GetCRUDByModel<UserPlayLog> ();

	/// <summary>
	/// Shared by every method here; set by GetUserPlayLog on first load and replaced by each
	/// SaveLog.
	/// </summary>
	private static UserPlayLog cache;

    public static void SaveCache() {
        // Does nothing before the log has been loaded or saved at least once.
        if (cache != null) SaveLog(cache);
    }

	public static void SaveLog(UserPlayLog log, bool cacheOnly = false) 
	{
		// The cache is replaced before the optional Update, so even a cache-only save changes what
		// later readers get.
		cache = log;
		if(!cacheOnly)
			crudUserPlaylog.Update(log);
	}

	public static void UpdateBossRetreatTimes()
	{
		UserPlayLog userPlaylog = GetUserPlayLog();
		userPlaylog.Boss_EscapeTimes++;
		SaveLog(userPlaylog);
	}

	public static UserPlayLog GetUserPlayLog()
	{
		// If FindById returns null the cache stays null and the next call queries again.
		if (cache == null) cache = crudUserPlaylog.FindById(ID);
		return cache;
	}

	public static void UpdateTotalSolidiers(long soldiers)
	{
		UserPlayLog userPlaylog = GetUserPlayLog();
		userPlaylog.TotalSoldiers += soldiers;
		SaveLog(userPlaylog, true);
	}

	public static void UpdateMaxSoldiers(long soldiers)
	{
		UserPlayLog userPlaylog = GetUserPlayLog();
		// Keeps the larger value: a current max of 50 with 80 passed becomes 80, with 30 passed it
		// stays 50; the cache-only save runs either way.
		if(soldiers > userPlaylog.MaxSoldiers)
		{
			userPlaylog.MaxSoldiers = soldiers;
		}
		SaveLog(userPlaylog, true);
	}
	
	public static void UpdateTapSoldiers(long soldiers)
	{
		UserPlayLog userPlaylog = GetUserPlayLog();
		userPlaylog.TapSoldiers += soldiers;
		SaveLog(userPlaylog, true);
	}
	
	public static void UpdateTapTimes(long times)
	{
		UserPlayLog userPlaylog = GetUserPlayLog();
		userPlaylog.TapTimes += times;
		SaveLog(userPlaylog, true);
	}

	public static void UpdateBattleWinTimes(long times)
	{
		UserPlayLog userPlaylog = GetUserPlayLog();
		userPlaylog.Battle_WinTimes += times;
		SaveLog(userPlaylog, true);
	}
	
	public static void UpdateBattleLoseTimes(long times)
	{
		UserPlayLog userPlaylog = GetUserPlayLog();
		userPlaylog.Battle_LoseTimes += times;
		SaveLog(userPlaylog, true);
	}
	
	public static void UpdateBattleEscapeTimes(long times)
	{
		UserPlayLog userPlaylog = GetUserPlayLog();
		userPlaylog.Battle_EscapeTimes += times;
		SaveLog(userPlaylog, true);
	}
	
	public static void UpdateBossBattleWinTimes(long times)
	{
		UserPlayLog userPlaylog = GetUserPlayLog();
		userPlaylog.Boss_WinTimes += times;
		SaveLog(userPlaylog, true);
	}
	
	public static void UpdateBossBattleLoseTimes(long times)
	{
		UserPlayLog userPlaylog = GetUserPlayLog();
		userPlaylog.Boss_LoseTimes += times;
		SaveLog(userPlaylog, true);
	}

	public static void UpdateCardWinTimes()
	{
		UserPlayLog userPlaylog = GetUserPlayLog();
		userPlaylog.CardWinTimes++;
		SaveLog(userPlaylog, true);
	}
	
	public static void UpdateCardLooseTimes()
	{
		UserPlayLog userPlaylog = GetUserPlayLog();
		userPlaylog.CardLooseTimes++;
		SaveLog(userPlaylog, true);
	}
	
	public static void UpdateCardDrawTimes()
	{
		UserPlayLog userPlaylog = GetUserPlayLog();
		userPlaylog.CardDrawTimes++;
		SaveLog(userPlaylog, true);
	}

	public static void UpdateHighestCombo(int combo)
	{
		UserPlayLog userPlaylog = GetUserPlayLog();
		// Saves only when the new combo is strictly higher, so an equal combo changes nothing.
		if (userPlaylog.HighestCombo < combo)
		{
			userPlaylog.HighestCombo = combo;
			SaveLog(userPlaylog, true);
		}
	}

	public static void UpdateHighestComboBoss(int combo)
	{
		UserPlayLog userPlaylog = GetUserPlayLog();
		if (userPlaylog.HighestComboBoss < combo)
		{
			userPlaylog.HighestComboBoss = combo;
			SaveLog(userPlaylog, true);
		}
	}
}
