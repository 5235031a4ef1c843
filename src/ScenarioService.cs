/*
 * Serves reads and unlocks over a hierarchy of scenario groups, areas and sub-areas, plus bosses,
 * through static CRUD stores. Progress lives in two places: a UserSubArea record, keyed by the
 * sub-area id, marks a sub-area unlocked and counts its plays and clears, while the user info
 * holds lists of unlocked area, scenario group and boss ids. UnlockSubArea ties these together.
 * Clearing an unlocked sub-area raises its clear count and unlocks the sub-area named by
 * UnlockScenarioId. If the cleared sub-area is its area's highest-id one, it can also unlock the
 * next area id and then the next group id. "Last" always means highest id after sorting, and
 * "next" means the id plus one.
 */
using System.Collections.Generic;

public class ScenarioService
{
	/// <summary>
	/// The stores are static and shared by every method; each is obtained once, when the class is
	/// first used.
	/// </summary>
	private static CRUD<ScenarioGroup> crudScenarioGroup = CRUDFactory.GetCRUDByModel<ScenarioGroup>();
	private static CRUD<Area> crudArea = CRUDFactory.GetCRUDByModel<Area>();
	private static CRUD<SubArea> crudSubArea = CRUDFactory.GetCRUDByModel<SubArea>();
	private static CRUD<Boss> crudBoss = CRUDFactory.GetCRUDByModel<Boss>();
	private static CRUD<UserSubArea> crudUserSubArea = CRUDFactory.GetCRUDByModel<UserSubArea>();

	public static List<ScenarioGroup> GetAllScenarioGroup()
	{
		return crudScenarioGroup.GetAll();
	}

	/// <summary>
	/// Loads every area and keeps those in the given group, in store order; a group with no areas
	/// gives an empty list.
	/// </summary>
	public static List<Area> GetAllArea(long scenarioGroupId)
	{
		List<Area> all = crudArea.GetAll();
		List<Area> result = new List<Area>();
		foreach (Area area in all)
		{
			if (area.ScenarioGroupId == scenarioGroupId)
			{
				result.Add(area);
			}
		}
		return result;
	}

	public static List<SubArea> GetAllSubArea(long areaId)
	{
		List<SubArea> all = crudSubArea.GetAll();
		List<SubArea> result = new List<SubArea>();
		foreach (SubArea subArea in all)
		{
			if (subArea.AreaId == areaId)
			{
				result.Add(subArea);
			}
		}
		return result;
	}

	public static List<UserSubArea> GetAllUserSubArea()
	{
		return crudUserSubArea.GetAll();
	}

	public static UserSubArea GetUserSubArea(long id)
	{
		return crudUserSubArea.FindById(id);
	}

	/// <summary>
	/// A sub-area counts as unlocked exactly when a UserSubArea record with the same id exists.
	/// </summary>
	public static bool IsSubAreaUnlocked(long id)
	{
		return crudUserSubArea.FindById(id) != null;
	}

	public static ScenarioGroup GetScenarioGroup(long id)
	{
		return crudScenarioGroup.FindById(id);
	}

	public static Area GetArea(long id)
	{
		return crudArea.FindById(id);
	}

	public static SubArea GetSubArea(long id)
	{
		return crudSubArea.FindById(id);
	}

	public static SubArea GetDefaultSubArea()
	{
		return crudSubArea.FindById(1L);
	}

	public static Boss GetBossInfo(long bossId)
	{
		return crudBoss.FindById(bossId);
	}

	public static int BossCount()
	{
		return crudBoss.GetAll().Count;
	}

	public static List<Boss> GetAllBoss()
	{
		return crudBoss.GetAll();
	}

	/// <summary>
	/// Scans the user's UnlockedBoss ids, fetching the user info afresh on each call.
	/// </summary>
	public static bool IsBossUnlocked(long id)
	{
		List<long> unlockedBoss = UserInfoService.GetUserInfo().UnlockedBoss;
		foreach (long bossId in unlockedBoss)
		{
			if (bossId == id)
			{
				return true;
			}
		}
		return false;
	}

	public static void UnlockBoss(long id)
	{
		// The check keeps UnlockedBoss free of duplicates, and nothing is saved when the boss is
		// already listed.
		if (!IsBossUnlocked(id))
		{
			UserInfo userInfo = UserInfoService.GetUserInfo();
			userInfo.UnlockedBoss.Add(id);
			UserInfoService.SaveUserInfo(userInfo, false);
		}
	}

	/// <summary>
	/// Returns true only when this call adds a new area. For a sub-area that is not unlocked,
	/// nothing changes, but the user info is still saved.
	/// </summary>
	public static bool UnlockSubArea(long id)
	{
		UserInfo userInfo = UserInfoService.GetUserInfo();
		bool result = false;
		if (IsSubAreaUnlocked(id))
		{
			SubArea subArea = GetSubArea(id);
			UserSubArea userSubArea = GetUserSubArea(id);
			// ClearTimes rises on every call for an unlocked sub-area, not only the first.
			userSubArea.ClearTimes++;
			crudUserSubArea.Update(userSubArea);
			UserInfoService.SaveLastSubAreaClear(id);
			// The follow-on record is inserted only once, so repeated clears don't duplicate it.
			if (!IsSubAreaUnlocked(subArea.UnlockScenarioId))
			{
				crudUserSubArea.Insert(new UserSubArea(subArea.UnlockScenarioId));
			}
			// Area ids are treated as consecutive. For example, clearing the highest-id sub-area
			// of area 10 adds area 11 unless it is already listed. Areas with id 42 or more add
			// nothing.
			if (IsLastSubArea(subArea) && !userInfo.UnlockedArea.Contains(subArea.AreaId + 1) && subArea.AreaId < 42)
			{
				result = true;
				userInfo.UnlockedArea.Add(subArea.AreaId + 1);
				Area area = GetArea(subArea.AreaId);
				// The same rule applies one level up: the group's highest-id area adds the group
				// id plus one, for group ids below 4.
				if (IsLastArea(area) && !userInfo.UnlockedScenario.Contains(area.ScenarioGroupId + 1) && area.ScenarioGroupId < 4)
				{
					userInfo.UnlockedScenario.Add(area.ScenarioGroupId + 1);
				}
			}
		}
		// Saving on every path persists the area and group additions made above in one write.
		UserInfoService.SaveUserInfo(userInfo, false);
		return result;
	}

	private static bool IsLastSubArea(SubArea subArea)
	{
		// The list always holds subArea itself, since it is filtered by its own AreaId, so after
		// sorting by id ascending the last element exists and is the highest id.
		List<SubArea> allSubArea = GetAllSubArea(subArea.AreaId);
		allSubArea.Sort((SubArea x, SubArea y) => Comparer<long>.Default.Compare(x.Id, y.Id));
		return allSubArea[allSubArea.Count - 1].Id == subArea.Id;
	}

	private static bool IsLastArea(Area area)
	{
		List<Area> allArea = GetAllArea(area.ScenarioGroupId);
		allArea.Sort((Area x, Area y) => Comparer<long>.Default.Compare(x.Id, y.Id));
		return allArea[allArea.Count - 1].Id == area.Id;
	}

	public static List<ScenarioGroup> GetAllUnlockedScenarioGroup()
	{
		List<ScenarioGroup> result = new List<ScenarioGroup>();
		List<long> unlockedScenario = UserInfoService.GetUserInfo().UnlockedScenario;
		foreach (long groupId in unlockedScenario)
		{
			result.Add(GetScenarioGroup(groupId));
		}
		return result;
	}

	/// <summary>
	/// Results follow the order of UnlockedArea, not id order; each id is looked up and then
	/// filtered by group.
	/// </summary>
	public static List<Area> GetAllUnlockedArea(long groupId)
	{
		List<Area> result = new List<Area>();
		List<long> unlockedArea = UserInfoService.GetUserInfo().UnlockedArea;
		foreach (long areaId in unlockedArea)
		{
			Area area = GetArea(areaId);
			if (area.ScenarioGroupId == groupId)
			{
				result.Add(area);
			}
		}
		return result;
	}

	public static List<SubArea> GetAllUnlockedSubArea(long areaId)
	{
		List<SubArea> result = new List<SubArea>();
		List<UserSubArea> allUserSubArea = GetAllUserSubArea();
		// Walks every UserSubArea record; records whose id matches no sub-area are skipped.
		foreach (UserSubArea userSubArea in allUserSubArea)
		{
			SubArea subArea = GetSubArea(userSubArea.Id);
			if (subArea != null && subArea.AreaId == areaId)
			{
				result.Add(subArea);
			}
		}
		return result;
	}

	/// <summary>
	/// Returns -1 when no area of the group is unlocked. Otherwise it returns the highest unlocked
	/// id: unlocked 3, 1, 2 gives 3.
	/// </summary>
	public static long LastUnlockedAreaInGroup(long groupId)
	{
		List<Area> allUnlockedArea = GetAllUnlockedArea(groupId);
		if (allUnlockedArea == null || allUnlockedArea.Count == 0)
		{
			return -1L;
		}
		if (allUnlockedArea.Count > 1)
		{
			allUnlockedArea.Sort((Area x, Area y) => Comparer<long>.Default.Compare(x.Id, y.Id));
		}
		return allUnlockedArea[allUnlockedArea.Count - 1].Id;
	}

	/// <summary>
	/// Looks only at group 1. It takes the highest-id unlocked area, then that area's highest-id
	/// unlocked sub-area, and returns its TargetNum text, or "0" if none is unlocked.
	/// </summary>
	public static string TargetEnemySoldierInLastSubArea()
	{
		List<Area> allUnlockedArea = GetAllUnlockedArea(1L);
		allUnlockedArea.Sort((Area x, Area y) => Comparer<long>.Default.Compare(x.Id, y.Id));
		List<SubArea> allUnlockedSubArea = GetAllUnlockedSubArea(allUnlockedArea[allUnlockedArea.Count - 1].Id);
		if (allUnlockedSubArea.Count == 0)
		{
			return "0";
		}
		allUnlockedSubArea.Sort((SubArea x, SubArea y) => Comparer<long>.Default.Compare(x.Id, y.Id));
		return allUnlockedSubArea[allUnlockedSubArea.Count - 1].TargetNum;
	}

	/// <summary>
	/// Follows the same path as the method above but returns EnemyNum, with 0 when the area has no
	/// unlocked sub-area.
	/// </summary>
	public static long EnemySoldierInLastSubArea()
	{
		List<Area> allUnlockedArea = GetAllUnlockedArea(1L);
		allUnlockedArea.Sort((Area x, Area y) => Comparer<long>.Default.Compare(x.Id, y.Id));
		List<SubArea> allUnlockedSubArea = GetAllUnlockedSubArea(allUnlockedArea[allUnlockedArea.Count - 1].Id);
		if (allUnlockedSubArea.Count == 0)
		{
			return 0L;
		}
		allUnlockedSubArea.Sort((SubArea x, SubArea y) => Comparer<long>.Default.Compare(x.Id, y.Id));
		return allUnlockedSubArea[allUnlockedSubArea.Count - 1].EnemyNum;
	}

	/// <summary>
	/// Only existing records are counted; plays of a sub-area without a record are ignored.
	/// </summary>
	public static void UpdateSubAreaPlayTimes(long id)
	{
		UserSubArea userSubArea = crudUserSubArea.FindById(id);
		if (userSubArea != null)
		{
			userSubArea.PlayTimes++;
			crudUserSubArea.Update(userSubArea);
		}
	}

	/// <summary>
	/// Adds two fixed area ids and creates records for two fixed sub-area ids, without checking for
	/// existing entries.
	/// </summary>
	public static void UnlockAreaAfterTutorial()
	{
		UserInfo userInfo = UserInfoService.GetUserInfo();
		userInfo.UnlockedArea.Add(41L);
		userInfo.UnlockedArea.Add(42L);
		UserInfoService.SaveUserInfo(userInfo, false);
		UserSubArea userSubArea = new UserSubArea(137L);
		UserSubArea userSubArea2 = new UserSubArea(142L);
		crudUserSubArea.Insert(userSubArea);
		crudUserSubArea.Insert(userSubArea2);
	}

	/// <summary>
	/// Deletes every sub-area record with id above 1 and keeps record 1 with ClearTimes reset to 0,
	/// leaving its PlayTimes as is. Unlocked bosses are emptied, while the unlocked area and group
	/// lists stay untouched.
	/// </summary>
	public static void ClearSubArea()
	{
		List<UserSubArea> all = crudUserSubArea.GetAll();
		if (all != null)
		{
			foreach (UserSubArea userSubArea in all)
			{
				if (userSubArea.Id > 1)
				{
					crudUserSubArea.Delete(userSubArea.Id);
					continue;
				}
				userSubArea.ClearTimes = 0;
				crudUserSubArea.Update(userSubArea);
			}
		}
		UserInfo userInfo = UserInfoService.GetUserInfo();
		userInfo.UnlockedBoss.Clear();
		UserInfoService.SaveUserInfo(userInfo, false);
	}
}
