/*
 * Drives the debug cheat panel through its on-screen fields and Save button. The first test fills
 * the top fields in order (castle level, soldiers, boost items) and checks two things: one
 * unparsable value leaves USER_INFO as it was while still resetting the stored last login time,
 * and valid values reach both the database and the Mypage labels. The second test uses the panel's
 * Win button to end a normal battle as a win that leads to the boss, then wins that boss fight. It
 * checks the recorded win, the next sub-area unlock and the soldier loss carried over from the
 * first battle.
 */
using UnityEngine;
using Xunit;

public class DevPanelTests
{
	[Fact]
	public void GameCheatsTopFieldsSaveCastleLevelSoldiersAndBoostItemsAndBadTextSavesNothing()
	{
		using (var game = PastTheTutorial())
		{
			Assert.Contains("[Save]", game.Screen());
			string saved = SqliteCommands.GetData("USER_INFO", "0");
			// A nonzero last_time_login shows that Save resets it to 0 even when it saves nothing
			// else.
			PlayerPrefs.SetInt("last_time_login", 9);
			game.Do("type 5");
			// "many" is not a number, so this Save must leave the USER_INFO row exactly as it was.
			game.Do("type many");
			game.Do("gui Save");
			Assert.Equal(0, PlayerPrefs.GetInt("last_time_login"));
			Assert.Equal(saved, SqliteCommands.GetData("USER_INFO", "0"));

			game.Do("type 5");
			game.Do("type 1234");
			game.Do("type 7");
			game.Do("gui Save");
			Assert.Contains("\"soldiers\":1234", SqliteCommands.GetData("USER_INFO", "0"));
			game.Do("tap ToppageController.ToMyPage");
			game.Wait(3);
			string mypage = game.Screen();
			Assert.Contains("lblCastleLv: Lv:5", mypage);
			Assert.Contains("lblSoldierBoostItemNum: x7", mypage);
			// Only the leading "1,2" is checked, because the label groups thousands and passive
			// growth may already have added soldiers.
			Assert.Contains("lblSoldiers: 1,2", mypage);
			NoExceptions();
		}
	}

	[Fact]
	public void GameCheatsWinInBattleShowsWinGotoBossAndAgainstTheBossRecordsTheWinAndUnlocksTheNextSubArea()
	{
		using (var game = BattleTests.AtMypage(100))
		{
			Seed(0);
			ScenarioService.UnlockSubArea(1);
			BattleTests.MarchTo(game, 35, 2);
			// Five attacks half a second apart put the battle in progress before the Win cheat
			// ends it.
			for (int i = 0; i < 5; i++) { game.Do("tap BattleManager.AttackButton"); game.Wait(0.5f); }
			game.Do("gui Win");
			Assert.Equal(BattleResult.WIN_GOTO_BOSS, game.Find<UIBattleWinOrLoseHandler>().res);
			Assert.Contains("が現れた！！", game.Screen());
			game.Do("tap UIBattleWinOrLoseHandler.ToBoss");
			game.Wait(1);
			Assert.Equal("BossBattle", game.Scene_);
			// The soldiers lost in the first battle are passed to the boss scene as a navigation
			// parameter.
			long dead = (long)Navigator.GetParams("dead_soldier_num");
			Assert.InRange(dead, 1, 99);
			game.Do("gui Win");
			Assert.Equal(BattleResult.WIN, game.Find<UIBattleWinOrLoseHandler>().res);
			Assert.Equal(0, game.Find<BossBattleManager>().CurBossHP);
			Assert.Equal(1, UserPlayLogService.GetUserPlayLog().Boss_WinTimes);
			Assert.True(ScenarioService.IsSubAreaUnlocked(3));
			// All of the loss comes from the first battle, so the user ends at the starting 100
			// minus that count.
			Assert.Equal(100 - dead, UserInfoService.GetUserInfo().Soldiers);
			NoExceptions();
		}
	}
}
