/*
 * Checks Mypage: the title's first-run opening movie, passive soldier growth and offline income,
 * drum taps, castle level ups with their costs and rewards, and raids. Rate is the current
 * soldiers per second and Drum the soldiers per tap. Together they show how the 0.5 per second
 * base rises with castle level and is multiplied by 2 for a boost and 5 for cat time. Offline
 * income shows up one second after a restart, once LastTime has been moved back.
 */
using System;
using UnityEngine;
using Xunit;

public class MypageTests
{
	static UserInfo User { get { return UserInfoService.GetUserInfo(); } }
	static float Rate { get { return TimeManager.Instance.soldierPerSecond; } }
	static int Drum { get { return MypageManager.Instance.GenerateNum(); } }

	[Fact]
	public void TitleFirstRunPlaysTheOpeningAndLaterRunsGoToMypage()
	{
		using (var game = PastTheTutorial(null, "opening", "on"))
		{
			// With "opening" still "on", the title hides its replay button until the movie has
			// played once.
			Assert.False(game.Find<ToppageController>().btnPlayOpening.activeSelf);
			game.Do("tap ToppageController.ToMyPage");
			Assert.Equal("OpeningMovie", Application.loadedLevelName);
			// Entering the movie turns "opening" off, so the next start goes straight to Mypage.
			Assert.Equal("off", PlayerPrefs.GetString("opening"));
			// A tap in the first part jumps to its end and waits there; a second tap plays on.
			game.Wait(0.3f);
			game.Do("click btnStageOverLay");
			// Ten seconds after the first tap the scene is still the movie, which shows that it
			// waits for the second tap.
			game.Wait(10);
			Assert.Equal("OpeningMovie", Application.loadedLevelName);
			game.Do("click btnStageOverLay");
			Assert.True(game.WaitFor(() => Application.loadedLevelName == "Mypage"));
			game.Restart();
			game.Wait(2);
			Assert.True(game.Find<ToppageController>().btnPlayOpening.activeSelf);
			game.Do("tap ToppageController.ToMyPage");
			game.Wait(1);
			Assert.Equal("Mypage", Application.loadedLevelName);
			NoExceptions();
		}
	}

	[Fact]
	public void PlayOpenningReplaysTheMovieWhichEndsInMypage()
	{
		using (var game = PastTheTutorial())
		{
			game.Do("tap ToppageController.PlayOpenning");
			Assert.Equal("OpeningMovie", Application.loadedLevelName);
			Assert.True(game.WaitFor(() => Application.loadedLevelName == "Mypage"));
			game.Wait(0.5f);
			Assert.Contains("lblSoldiers: ", game.Screen());
			NoExceptions();
		}
	}

	[Fact]
	public void SoldiersGrowAtTheCastleRateAndOfflineTimeAddsOnTheNextStart()
	{
		using (var game = AtMypage())
		{
			long before = User.Soldiers, logged = UserPlayLogService.GetUserPlayLog().TotalSoldiers;
			game.Wait(10);
			// Ten seconds at 0.5 per second gives 5 soldiers. The range 4 to 6 allows for timing
			// at the edges.
			Assert.InRange(User.Soldiers, before + 4, before + 6); // 0.5/s
			// The play log's lifetime total grows by the same amount as the soldier count.
			Assert.Equal(logged + User.Soldiers - before, UserPlayLogService.GetUserPlayLog().TotalSoldiers);
			Assert.Contains("lblSoldiers: " + User.Soldiers + "人", game.Screen());
			game.Restart();
			before = User.Soldiers;
			SaveUser(u => u.LastTime = DateTime.Now.AddSeconds(-3610).ToString());
			game.Wait(1);
			// 3610 s × 0.5/s × 0.04 = 72.2, and the stored count gains the whole part, 72.
			Assert.Equal(before + 72, User.Soldiers); // 3610 s x 0.5/s x 0.04
			NoExceptions();
		}
	}

	[Fact]
	public void LeavingThePageStopsTheSoldierLoops()
	{
		using (var game = AtMypage())
		{
			// Destroys the soldier animation root while its loops are still running, then waits so
			// that any loop that keeps using it would throw.
			game.Find<MypageAnimator>().destroySoldierRoot();
			game.Wait(4);
			NoExceptions();
		}
	}

	[Fact]
	public void PressDrumAddsTheDrumsSoldiersAndCountsTheTap()
	{
		using (var game = AtMypage(() => SetSoldiers(0)))
		{
			game.Do("tap MypageManager.PressDrum");
			game.Do("tap MypageManager.PressDrum");
			Assert.Equal(2, UserPlayLogService.GetUserPlayLog().TapTimes);
			Assert.Equal(2, UserPlayLogService.GetUserPlayLog().TapSoldiers);
			// Each tap gives 1 soldier at the base rate, so two taps give 2. Growth during the
			// test may add one more.
			Assert.InRange(User.Soldiers, 2, 3);
			NoExceptions();
		}
	}

	[Fact]
	public void CastleLevelUpNeedsTheCostAndTakesIt()
	{
		using (var game = AtMypage(() => SetSoldiers(5)))
		{
			game.Do("tap MypageManager.UpCastleLv");
			Assert.True(Showing(DialogName.UILevelUpDialog));
			// Level 1 costs 10 soldiers, so with 5 the yes button is disabled.
			Assert.Contains("×10人消費", game.Screen());
			var yes = game.Find<UILevelUpDialogHandler>().yesButton.GetComponent<UIButton>();
			Assert.False(yes.isEnabled);
			SaveUser(u => u.Soldiers = 14);
			// The dialog re-reads the soldier count within a tenth of a second and enables yes.
			game.Wait(0.1f);
			Assert.True(yes.isEnabled);
			game.Do("tap UILevelUpDialogHandler.LevelUp");
			Assert.False(Showing(DialogName.UILevelUpDialog));
			Assert.Equal(1, User.CastleLv);
			// 14 − 10 = 4, and passive growth may add one.
			Assert.InRange(User.Soldiers, 4, 5);
			Assert.Contains("\"castlelv\":1", SqliteCommands.GetData("USER_INFO", "0"));
			// Level 1 raises the rate from 0.5 to 0.7 per second.
			Assert.Equal(0.7f, Rate);
			NoExceptions();
		}
	}

	[Fact]
	public void EveryFifthLevelGivesBoostItemsAndTheLastLevelShowsLevelMax()
	{
		using (var game = AtMypage(() => SaveUser(u => { u.CastleLv = 4; u.Soldiers = 100; })))
		{
			game.Do("tap MypageManager.UpCastleLv");
			long before = User.Soldiers;
			game.Do("tap UILevelUpDialogHandler.LevelUp");
			Assert.Equal(5, User.CastleLv);
			// Going from level 4 to 5 costs 70 soldiers. The lower bound allows one soldier of
			// growth after the count was read.
			Assert.InRange(User.Soldiers, before - 70, before - 69);
			// Level 5 rewards one boost item (x1 on the reward dialog), so the starting item makes
			// 2.
			Assert.Equal(2, User.SoldiersBoostItemNum);
			Assert.True(Showing(DialogName.UIReward));
			Assert.Contains("lblNum: x1", game.Screen());
			game.Do("tap UIRewardHandler.Hide");
			// Waits while the reward closes before the next step.
			game.Wait(6);
			// At castle level 30 the level-up button shows UILevelMax instead of the cost dialog.
			SaveUser(u => u.CastleLv = 30);
			game.Do("tap MypageManager.UpCastleLv");
			Assert.True(Showing(DialogName.UILevelMax));
			Assert.False(Showing(DialogName.UILevelUpDialog));
			NoExceptions();
		}
	}

	[Fact]
	public void CastleBoostSpendsAnItemAndDoublesTheRateFor180Seconds()
	{
		using (var game = AtMypage())
		{
			Assert.Equal(1, User.SoldiersBoostItemNum);
			game.Do("tap MypageManager.ConfirmBuyBoostCastle");
			Assert.Contains("ほら貝を使いますか？", game.Screen());
			game.Do("tap GUIMessageDialog.OnBtnClick 0");
			Assert.Equal(0, User.SoldiersBoostItemNum);
			// A boost doubles the rate from 0.5 to 1 per second and the drum from 1 to 2. Waiting
			// 182 seconds, just past the 180 of the boost, brings both back.
			Assert.Equal(1f, Rate);
			Assert.Equal(2, Drum);
			Assert.Contains("[FF0000]1／秒", game.Screen());
			game.Wait(182);
			Assert.False(UserInfoService.IsBoostingCastle());
			Assert.Equal(0.5f, Rate);
			game.Do("tap MypageManager.ConfirmBuyBoostCastle");
			Assert.Contains("アイテムがありません。", game.Screen());
			NoExceptions();
		}
	}

	[Fact]
	public void CatTimeStartsOnlyInItsHoursAndMultipliesByFive()
	{
		using (var game = AtMypage())
		{
			// Hour 14 lies outside cat time and hour 12 inside it. Cat time multiplies by 5: 0.5
			// to 2.5 per second and 1 to 5 per tap.
			AtHour(14, () => game.Do("tap MypageManager.StartCatTime"));
			Assert.False(TimeManager.Instance.IsCatTime());
			Assert.Equal(0.5f, Rate);
			AtHour(12, () => game.Do("tap MypageManager.StartCatTime"));
			Assert.True(TimeManager.Instance.IsCatTime());
			Assert.Equal(2.5f, Rate);
			Assert.Equal(5, Drum);
			NoExceptions();
		}
	}

	[Fact]
	public void BoostAndCatTimeTogetherMultiplyByTenAndOfflineIncomeStopsAtThreeDays()
	{
		using (var game = AtMypage())
		{
			TimeManager.Instance.UseBoost();
			AtHour(22, () => game.Do("tap MypageManager.StartCatTime"));
			// Boost and cat time multiply: 0.5 × 2 × 5 = 5 per second, and 10 per tap.
			Assert.Equal(5f, Rate);
			Assert.Equal(10, Drum);
			game.Restart();
			long before = User.Soldiers;
			SaveUser(u => u.LastTime = DateTime.Now.AddDays(-10).ToString());
			game.Wait(1);
			// Ten days offline are capped at three days: 259200 s × 0.5/s × 0.04 = 5184. Float
			// rounding may give 5183.
			Assert.InRange(User.Soldiers, before + 5183, before + 5184); // 259200 s x 0.5/s x 0.04 (in float)
			NoExceptions();
		}
	}

	[Fact]
	public void DueRaidShowsTheEventDialogAndLoseTrapOrFightAnswersIt()
	{
		using (var game = AtMypage(() => SetSoldiers(500), RaidDue))
		{
			// With a raid due but only 500 soldiers, no raid dialog appears within 4 seconds.
			Assert.False(game.WaitFor(() => Showing(DialogName.UIEventDialog), 4));
			NoExceptions();
		}
		// Each answer gets a fresh game with 2000 soldiers and one boost item, which also enables
		// the trap button.
		foreach (string answer in new[] { "Lose", "Trap", "Fight" })
			using (var game = AtMypage(() => SaveUser(u => { u.Soldiers = 2000; u.SoldiersBoostItemNum = 1; }), RaidDue))
			{
				Assert.True(game.WaitFor(() => Showing(DialogName.UIEventDialog)));
				Assert.Contains("敵襲!!", game.Screen());
				Assert.True(game.Find<UIEventDialogHandler>().btnTrap.isEnabled);
				game.Do("tap UIEventDialogHandler." + answer);
				if (answer == "Fight")
				{
					Assert.Equal("Battle", Application.loadedLevelName);
					// Fighting opens the battle scene with the "event" parameter set to "true".
					Assert.Equal("true", Navigator.GetParams("event", false));
				}
				else
				{
					Assert.True(Showing(DialogName.UIBattleWinOrLose));
					// Losing or trapping schedules the next raid. The trap spends the boost item,
					// and losing leaves between 1000 and 1980 of the 2000 soldiers.
					Assert.True(SingletonMono<GameConfig>.Instance.GetRemainEventTime() > 0);
					if (answer == "Trap") Assert.Equal(0, User.SoldiersBoostItemNum);
					else Assert.InRange(User.Soldiers, 1000, 1980);
				}
				NoExceptions();
			}
	}
}
