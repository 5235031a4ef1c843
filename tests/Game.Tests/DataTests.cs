/*
 * Exercises the local SQLite key-value store, the CRUD layer over it and two other data paths,
 * each test inside its own TestGame. The first three tests go through SqliteCommands and CRUD
 * directly: a repeated key replaces its row, a missing key reads as "", each CRUD insert or update
 * fires onChange and writes a JSON change row, and a table that cannot be read gives the CRUD's
 * cached rows. The remaining tests check the URL parameter builder, that castle level and soldier
 * count survive a restart, and how clearing sub-areas unlocks the next one and the next area.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class DataTests
{
	[Fact]
	public void SqliteCommandsKeepQuotesAndGiveEmptyForAMissingRow()
	{
		using (var game = new TestGame())
		{
			Assert.True(File.Exists(Path.Combine(game.Dir, "database")));
			// Both the key and the value hold single quotes, and the value also holds double
			// quotes, so this checks that they are stored and read back unchanged.
			SqliteCommands.InsertDB(SqliteCommands.TABLE_BUYCOIN_RECEIPT, "O'Neil", "it's {\"a\":1}");
			Assert.Equal("it's {\"a\":1}", SqliteCommands.GetData(SqliteCommands.TABLE_BUYCOIN_RECEIPT, "O'Neil"));
			// The key is the same as before, so this insert replaces the earlier row, and
			// GetAllData then holds only "second".
			SqliteCommands.InsertDB(SqliteCommands.TABLE_BUYCOIN_RECEIPT, "O'Neil", "second");
			Assert.Equal(new List<string> { "second" }, SqliteCommands.GetAllData(SqliteCommands.TABLE_BUYCOIN_RECEIPT));
			// A key with no row reads as the empty string, not null.
			Assert.Equal("", SqliteCommands.GetData(SqliteCommands.TABLE_BUYCOIN_RECEIPT, "missing"));
		}
	}

	[Fact]
	public void CrudChangesNotifyAndUserTablesRecordTheChange()
	{
		using (var game = new TestGame())
		{
			var crud = CRUDFactory.GetCRUDByModel<UserSubArea>();
			var changed = new List<object>();
			// onChange receives the changed model itself, once for the insert and once for the
			// update.
			crud.onChange += o => changed.Add(o);
			var sub = new UserSubArea(2);
			crud.Insert(sub);
			sub.PlayTimes = 3;
			crud.Update(sub);
			Assert.Equal(new object[] { sub, sub }, changed);
			// The change row is keyed by the model type name plus its id ("UserSubArea" + 2). Its
			// value is JSON with snake_case field names that carries the updated play count.
			Assert.Contains("\"play_times\":3", SqliteCommands.GetData(SqliteCommands.TABLE_USER_DATA_CHANGE, "UserSubArea2"));
		}
	}

	[Fact]
	public void GetAllOfATableThatCouldNotBeReadGivesTheCachedRows()
	{
		using (new TestGame())
		{
			// The table name matches no table, so reads fail. GetAll still returns the row this
			// CRUD instance inserted.
			var crud = new CRUD<UserSubArea>().SetTableName("NO_SUCH_TABLE");
			var sub = new UserSubArea(2);
			crud.Insert(sub);
			Assert.Equal(new[] { sub }, crud.GetAll());
		}
	}

	[Fact]
	public void TheUrlParameterBuilderMakesAQueryString()
	{
		// Names and values alternate in the arguments. The int 5 is written as "5", and the pairs
		// are joined by '&' after a leading '?'.
		Assert.Equal("?id=5&name=a", StringUtil.String.paramsToURL("id", 5, "name", "a"));
	}

	[Fact]
	public void DrumTapsAndALevelUpAreThereAfterTheNextStart()
	{
		using (var game = AtMypage())
		{
			for (int i = 0; i < 12; i++) game.Do("tap MypageManager.PressDrum");
			game.Do("tap MypageManager.UpCastleLv");
			game.Do("tap UILevelUpDialogHandler.LevelUp");
			UserInfo before = UserInfoService.GetUserInfo();
			// The count is taken after the level up has paid its cost, so it is the baseline for
			// after the restart.
			long soldiers = before.Soldiers;
			Assert.Equal(1, before.CastleLv);
			game.Restart();
			Assert.Equal(1, UserInfoService.GetUserInfo().CastleLv);
			// Between the read and the restart, passive growth may add at most one soldier, so any
			// loss or a larger gain fails.
			Assert.InRange(UserInfoService.GetUserInfo().Soldiers, soldiers, soldiers + 1);
			NoExceptions();
		}
	}

	[Fact]
	public void ClearingTheLastSubAreaOfAnAreaOpensTheNext()
	{
		using (new TestGame())
		{
			// Sub-area 1 is not the last of its area: the call returns false, yet it still counts
			// a clear and opens sub-area 2.
			Assert.False(ScenarioService.UnlockSubArea(1));
			Assert.Equal(1, ScenarioService.GetUserSubArea(1).ClearTimes);
			Assert.True(ScenarioService.IsSubAreaUnlocked(2));
			// PlayerPrefs keeps the id of the last sub-area cleared.
			Assert.Equal(1, PlayerPrefs.GetInt("LastSubAreaClear"));
			Assert.DoesNotContain(36L, UserInfoService.GetUserInfo().UnlockedArea);
			// Sub-area 2 ends its area, so clearing it returns true and adds area 36 to the user's
			// unlocked areas.
			Assert.True(ScenarioService.UnlockSubArea(2));
			Assert.Contains(36L, UserInfoService.GetUserInfo().UnlockedArea);
			// An unknown sub-area id returns false.
			Assert.False(ScenarioService.UnlockSubArea(99));
		}
	}
}
