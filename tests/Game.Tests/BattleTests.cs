/*
 * End-to-end xUnit tests that drive the game from Mypage into the Battle scene through TestGame:
 * taps and clicks name handlers or map objects, Wait and WaitFor advance simulated time, and the
 * checks read on-screen labels, the current scene, in-memory services, SQLite rows and the play
 * log. AtMypage and MarchTo set up a game and march it into a battle, and BossBattleTests reuses
 * them to reach the boss. Tests that let the fight run on auto call Seed first, so random hits and
 * counts repeat from run to run.
 */
using System;
using UnityEngine;
using Xunit;

public class BattleTests
{
	/// <summary>A game past the tutorial on Mypage (a raid due when raid) a second longer, then with that many soldiers.</summary>
	internal static TestGame AtMypage(long soldiers, bool raid = false)
	{
		TestGame game = TestGame.AtMypage(null, raid ? RaidDue : new string[0]);
		game.Wait(1);
		SetSoldiers(soldiers);
		return game;
	}

	/// <summary>Picks the sub-area on the map and answers Yes: the Battle scene, its troops in place.</summary>
	internal static void MarchTo(TestGame game, long areaId, long subAreaId)
	{
		game.Do("tap PanelManager.ShowMission");
		game.Do("tap UIScenarioHandler.SelectScenarioGroup1");
		// Map entries are clicked by their GameObject name, the area or sub-area id as text, as
		// "click 35" and GameObject.Find("2") show in the first test.
		game.Do("click " + areaId);
		game.Do("click " + subAreaId);
		game.Do("tap GUIMessageDialog.OnBtnClick 0");
		// Three seconds covers the scene change, so callers can read Battle labels straight away.
		game.Wait(3);
	}

	/// <summary>
	/// Read again on each access, so every assertion sees the counts as they are at that moment.
	/// </summary>
	static UserPlayLog PlayLog { get { return UserPlayLogService.GetUserPlayLog(); } }

	[Fact]
	public void MapListsTheUnlockedSubAreasWithEnemiesAndYesLoadsTheBattle()
	{
		using (var game = AtMypage(100))
		{
			ScenarioService.UnlockSubArea(1);
			game.Do("tap PanelManager.ShowMission");
			game.Do("tap UIScenarioHandler.SelectScenarioGroup1");
			Assert.Contains("lblName: 尾張", game.Screen());
			game.Do("click 35");
			string map = game.Screen();
			Assert.Contains("lblAreaName: 尾張", map);
			Assert.Contains("lblName: 清洲", map);
			Assert.Contains("敵兵数： 10", map);
			Assert.Contains("lblName: 那古野", map);
			Assert.Contains("敵兵数： 50", map);
			Assert.True(GameObject.Find("2").transform.Find("badgeNewArea").gameObject.activeSelf);
			Assert.True(GameObject.Find("1").transform.Find("badgeWin").gameObject.activeSelf);
			game.Do("click 2");
			Assert.Contains("出陣します。", game.Screen());
			game.Do("tap GUIMessageDialog.OnBtnClick 0");
			// The play count goes up as soon as Yes is answered, before the scene loads, and is
			// checked both in memory and in the stored row.
			Assert.Equal(1, ScenarioService.GetUserSubArea(2).PlayTimes);
			Assert.Contains("\"play_times\":1", SqliteCommands.GetData("USER_SUB_AREA", "2"));
			game.Wait(3);
			Assert.Equal("Battle", game.Scene_);
			Assert.Equal(2, game.Find<BattleManager>().subAreaData.Id);
			// The enemy HP starts at the sub-area's enemy count shown on the map, 50 for 那古野.
			Assert.Equal("50", Label("lblEnemyHP"));
			NoExceptions();
		}
	}

	[Fact]
	public void DrumAndAutoWinTheBattleAndLeadToTheBossWithTheDeadCount()
	{
		using (var game = AtMypage(100))
		{
			ScenarioService.UnlockSubArea(1);
			MarchTo(game, 35, 2);
			game.Do("tap BattleManager.AttackButton");
			game.Wait(0.5f);
			// A single tap lands one hit: 100 soldiers deal 100/50 = 2, so 50 drops to 48.
			Assert.Equal("48", Label("lblEnemyHP"));
			game.Do("tap BattleManager.TurnOnAuto");
			// Auto doubles the game speed; the check at 400 shows it returns to 1 once the result
			// dialog is up.
			Assert.Equal(2, Time.timeScale);
			Assert.True(game.WaitFor(() => UIManager.Instance.ShowingDialogList.Count > 0, 30));
			Assert.Equal(1, Time.timeScale);
			Assert.Equal("0", Label("lblEnemyHP"));
			Assert.Contains("槍の名手が現れた！！", game.Screen());
			// Losses are read from the remaining troops; this count travels to the boss scene
			// while Soldiers stays at 100, since it is only deducted after the boss fight.
			long dead = 100 - long.Parse(Label("lblUserHP"));
			Assert.InRange(dead, 1, 99);
			Assert.Equal(1, PlayLog.Battle_WinTimes);
			game.Do("tap UIBattleWinOrLoseHandler.ToBoss");
			game.Wait(1);
			Assert.Equal("BossBattle", game.Scene_);
			Assert.Equal(2, game.Find<BossBattleManager>().subAreaInfo.Id);
			Assert.Equal(dead, Navigator.GetParams("dead_soldier_num"));
			Assert.Equal(100, UserInfoService.GetUserInfo().Soldiers);
			NoExceptions();
		}
	}

	[Fact]
	public void ALossTakesTheDeadSoldiersAndARetreatAsksAndCountsAnEscape()
	{
		using (var game = AtMypage(20))
		{
			ScenarioService.UnlockSubArea(1);
			MarchTo(game, 35, 2);
			game.Do("tap BattleManager.TurnOnAuto");
			Assert.True(game.WaitFor(() => UIManager.Instance.ShowingDialogList.Count > 0, 60));
			// With 20 soldiers against 50 the battle is lost and all 20 die, leaving the stored
			// count at 0.
			Assert.Contains("20人[-]の\n兵士が犠牲になった", game.Screen());
			Assert.Equal(0, UserInfoService.GetUserInfo().Soldiers);
			Assert.Equal(1, PlayLog.Battle_LoseTimes);
			game.Do("tap UIBattleWinOrLoseHandler.Hide");
			game.Wait(3);
			Assert.Equal("Mypage", game.Scene_);

			SetSoldiers(100);
			MarchTo(game, 35, 2);
			game.Do("tap BattleManager.Retreat");
			Assert.Contains("退却します。", game.Screen());
			// Button 1 declines the retreat; the attack that follows shows the battle carries on.
			game.Do("tap GUIMessageDialog.OnBtnClick 1");
			game.Do("tap BattleManager.AttackButton");
			game.Wait(0.5f);
			Assert.Equal("48", Label("lblEnemyHP"));
			game.Do("tap BattleManager.TurnOnAuto");
			game.Do("tap BattleManager.Retreat");
			// Retreating during auto resets the speed to 1, loses no soldiers, counts an escape,
			// and leaves the loss count at the 1 from the first fight.
			game.Do("tap GUIMessageDialog.OnBtnClick 0");
			Assert.Equal(1, Time.timeScale);
			game.Wait(1);
			Assert.Contains("0人[-]の\n兵士が犠牲になった", game.Screen());
			Assert.Equal(1, PlayLog.Battle_EscapeTimes);
			Assert.Equal(1, PlayLog.Battle_LoseTimes);
			game.Do("tap UIBattleWinOrLoseHandler.Hide");
			game.Wait(3);
			Assert.Equal("Mypage", game.Scene_);
			// The range allows the count to have grown by up to three over the 100 set at 432
			// while the scenes ran.
			Assert.InRange(UserInfoService.GetUserInfo().Soldiers, 100, 103);
			NoExceptions();
		}
	}

	[Fact]
	public void ARaidFightsAShareOfTheSoldiersWithoutRetreatAndItsWinReschedulesTheRaid()
	{
		using (var game = AtMypage(8000, true))
		{
			Assert.True(game.WaitFor(() => Showing(DialogName.UIEventDialog)));
			game.Do("tap UIEventDialogHandler.Fight");
			game.Wait(3);
			Assert.Equal("Battle", game.Scene_);
			Assert.False(game.Find<BattleManager>().btnRetreat.isEnabled);
			long enemies = long.Parse(Label("lblEnemyHP").Replace(",", ""));
			// Enemies are a whole percent of the soldiers, 10 to 29: 10% of 8000 is 800, 29% is
			// 2320, and each percent is 80.
			Assert.InRange(enemies, 800, 2320);
			Assert.Equal(0, enemies % 80);
			game.Do("tap BattleManager.AttackButton");
			game.Wait(0.5f);
			// One hit deals at least 8000/50 = 160.
			Assert.InRange(enemies - long.Parse(Label("lblEnemyHP").Replace(",", "")), 160, 169);
			game.Do("tap BattleManager.TurnOnAuto");
			Seed(3);
			Assert.True(game.WaitFor(() => UIManager.Instance.ShowingDialogList.Count > 0, 30));
			Assert.Contains("敵を撃破した！", game.Screen());
			// A raid win is not counted among battle wins, and it pushes the next raid more than
			// 29 minutes ahead.
			Assert.Equal(0, PlayLog.Battle_WinTimes);
			game.Do("tap UIBattleWinOrLoseHandler.Hide");
			game.Wait(3);
			Assert.Equal("Mypage", game.Scene_);
			Assert.True(DateTime.Parse(PlayerPrefs.GetString("next_event")) > DateTime.Now.AddMinutes(29));
			Assert.Null(Navigator.GetParams("event"));
			NoExceptions();
		}
	}

	[Fact]
	public void ARaidOnFewSoldiersFightsItsOneOrTwoEnemiesAndOneOnNoEnemiesEndsAtOnce()
	{
		using (var game = AtMypage(10))
		{
			// Loads Battle directly with the "event" flag, starting a raid without waiting for one
			// to fall due.
			Action raid = () => { Navigator.LoadScene(Scene.Battle, new object[] { "sub_area_data", ScenarioService.GetDefaultSubArea(), "event", "true" }); game.Wait(3); };
			raid();
			// 10 to 29 percent of 10 soldiers gives 1 or 2 enemies.
			Assert.InRange(long.Parse(Label("lblEnemyHP")), 1, 2);
			game.Do("tap BattleManager.TurnOnAuto");
			Seed(3);
			Assert.True(game.WaitFor(() => UIManager.Instance.ShowingDialogList.Count > 0, 30));
			Assert.Contains("敵を撃破した！", game.Screen());
			game.Do("tap UIBattleWinOrLoseHandler.Hide");
			game.Wait(3);

			SetSoldiers(3); // 10-29 percent of 3 is 0 enemies
			raid();
			game.Do("tap BattleManager.TurnOnAuto");
			// With no enemies there is nothing to fight, so the speed stays at 1 and the result
			// shows within five seconds.
			Assert.Equal(1, Time.timeScale);
			Assert.True(game.WaitFor(() => UIManager.Instance.ShowingDialogList.Count > 0, 5));
			Assert.Equal("0", Label("lblEnemyHP"));
			NoExceptions();
		}
	}

	[Fact]
	public void HitsDealAFiftiethAtLeastOneAndATurnHasTheTroopRatioPlusTwoHitsAtLeastThree()
	{
		using (var game = AtMypage(100))
		{
			ScenarioService.UnlockSubArea(1);
			MarchTo(game, 35, 2);
			// Each entry records user/enemy troops after one tap and its wait.
			var seen = new System.Collections.Generic.List<string>();
			for (int i = 0; i < 9; i++)
			{
				game.Do("tap BattleManager.AttackButton");
				game.Wait(1.5f);
				seen.Add(Label("lblUserHP") + "/" + Label("lblEnemyHP"));
			}
			// 100 hit 2 (100/50) four times (100/50+2); 42 hit 1 (42/50, at least 1) three times (42/100+2, at least 3);
			// 97 hits 1 four times (97/42+2); 38 hits 1 three times; then 94 hits again.
			Assert.Equal(new[] { "100/48", "100/46", "100/44", "97/42", "97/41", "97/40", "97/39", "94/38", "94/37" }, seen);
			NoExceptions();
		}
	}
}
