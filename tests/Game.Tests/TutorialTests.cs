/*
 * Plays the first-run tutorial through the commands of TestGame and checks each step's prompt, the
 * tutorial state and what the tutorial leaves in the save. FirstMypage and the helpers bring a
 * fresh game to the castle step. The tests then cover the whole tutorial path, the message box's
 * behaviour inside the map step, and what happens to progress when a run ends mid-tutorial.
 */
using System.Collections.Generic;
using System.Reflection;
using GameMessageBox;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	static long Soldiers { get { return UserInfoService.GetUserInfo().Soldiers; } }

	/// <summary>A fresh game (tutorial on) on its first Mypage.</summary>
	static TestGame FirstMypage()
	{
		// The tutorial pref is left on, so Mypage opens on the castle step.
		var game = new TestGame();
		game.Wait(2);
		game.Do("tap ToppageController.ToMyPage");
		game.Wait(3);
		return game;
	}

	/// <summary>Drum taps until the castle holds that many soldiers.</summary>
	static void DrumTo(TestGame game, long soldiers)
	{
		// The 50-tap cap ends the loop if drumming stops adding soldiers; the assertions that
		// follow then fail instead of the test hanging.
		for (int i = 0; i < 50 && Soldiers < soldiers; i++) game.Do("tap MypageManager.PressDrum");
		game.Wait(1);
	}

	/// <summary>The castle part: drum to 10, the level-up the tutorial leaves no way to decline.</summary>
	static void CastleLevelUp(TestGame game)
	{
		Assert.Contains("太鼓をたたいて兵士を10人集めよう！", game.Screen());
		DrumTo(game, 10);
		Assert.Contains("城をレベルアップしよう！", game.Screen());
		game.Do("tap MypageManager.UpCastleLv");
		// During the tutorial the level-up dialog's No button is disabled.
		Assert.False(game.Find<UILevelUpDialogHandler>().noButton.GetComponent<UIButton>().isEnabled);
		game.Do("tap UILevelUpDialogHandler.LevelUp");
		game.Wait(1);
		Assert.Equal(1, UserInfoService.GetUserInfo().CastleLv);
	}

	[Fact]
	public void TheFirstPlayLeadsFromTheCastleThroughBothBattlesToTheOptionsAndEndsWithTheFullMap()
	{
		using (var game = FirstMypage())
		{
			Assert.Equal(TutorialType.UP_CASTLE_LV, TutorialController.CurrentType);
			CastleLevelUp(game);
			Assert.Equal(TutorialType.DEMO_MYPAGE, TutorialController.CurrentType);
			// The demo step wants 20 soldiers before the map prompt appears.
			DrumTo(game, 20);
			Assert.Contains("地図を開いて出陣しよう！", game.Screen());
			game.Do("tap TutorialPopup.ShowAreaList");
			game.Do("tap UIScenarioHandler.SelectScenarioGroup1");
			game.Do("key Escape"); // the map's back is locked in the tutorial
			game.Do("click 35");
			game.Do("key Escape");
			game.Do("click 1");
			Assert.Contains("さっそく出陣してみましょう！", game.Screen());
			// Answering the prompt's first button starts the battle; the three-second wait covers
			// the scene load.
			game.Do("tap GUIMessageDialog.OnBtnClick 0");
			game.Wait(3);

			Assert.Equal("Battle", game.Scene_);
			Assert.Contains("太鼓をたたいて攻撃しよう！", game.Screen());
			// Retreat is disabled throughout the tutorial battle.
			Assert.False(game.Find<BattleManager>().btnRetreat.isEnabled);
			// Each attack waits up to 2 s for the result dialog, and at most 30 attacks are tried.
			for (int i = 0; i < 30 && !Showing(DialogName.UIBattleWinOrLose); i++)
			{
				game.Do("tap BattleManager.AttackButton");
				game.WaitFor(() => Showing(DialogName.UIBattleWinOrLose), 2);
			}
			Assert.False(game.Find<TutorialPopup>().IsShow);
			Assert.Contains("敵武将のおでましよ！", game.Screen());
			game.Do("tap UIBattleWinOrLoseHandler.ToBoss");
			game.Wait(3);

			Assert.Equal("BossBattle", game.Scene_);
			Assert.Contains("武将の札に勝つ札を選ぼう！", game.Screen());
			// Up to six cards are played, each given up to 8 s to end the fight.
			for (int i = 0; i < 6 && !Showing(DialogName.UIBattleWinOrLose); i++)
			{
				game.Do("click card" + i);
				game.WaitFor(() => Showing(DialogName.UIBattleWinOrLose), 8);
			}
			Assert.Contains("これでステージクリアよ！", game.Screen());
			game.Do("tap UIBattleWinOrLoseHandler.Hide");
			Assert.True(game.WaitFor(() => Showing(DialogName.MessageBox), 5));
			game.Do("click Btn02"); // the capture question's No is switched off
			Assert.True(Showing(DialogName.MessageBox));
			// The first button is the only answer that closes the capture question.
			game.Do("click Btn01");
			game.Wait(1);
			Assert.Contains("天下統一", game.Screen());
			GUIMessageDialog.Show(null, "b", MessageBoxButtons.RetryCancel); // a later message's second button answers again
			game.Do("click Btn02");
			Assert.False(Showing(DialogName.MessageBox));
			game.Do("tap TutorialPopup.TapToHide");
			game.Wait(3);

			Assert.Equal("Mypage", game.Scene_);
			Assert.Equal(TutorialType.OPTION, TutorialController.CurrentType);
			Assert.Contains("設定はオプションから変えられるわ。", game.Screen());
			// The tutorial pref is still on at the options step; it turns off only after this last
			// popup is hidden.
			Assert.Equal("on", PlayerPrefs.GetString("tutorial"));
			game.Do("tap TutorialPopup.TapToHide");
			game.Wait(1);

			Assert.Contains("チュートリアル完了！", game.Screen());
			Assert.Equal("off", PlayerPrefs.GetString("tutorial"));
			Assert.Equal(TutorialType.NONE, TutorialController.CurrentType);
			UserInfo user = UserInfoService.GetUserInfo();
			// The finished tutorial unlocks areas 41 and 42 and boss 1, and grants two boost
			// items.
			Assert.Contains(41L, user.UnlockedArea);
			Assert.Contains(42L, user.UnlockedArea);
			Assert.Contains(1L, user.UnlockedBoss);
			Assert.Equal(2, user.SoldiersBoostItemNum);
			Assert.NotEmpty(SqliteCommands.GetData("USER_SUB_AREA", "137"));
			Assert.NotEmpty(SqliteCommands.GetData("USER_SUB_AREA", "142"));
			game.Do("tap UIRewardHandler.Hide");
			game.Wait(1);
			Assert.Empty(UIManager.Instance.ShowingDialogList);
			NoExceptions();
		}
	}

	/// <summary>The message box shows its arrow and locks No only while the map tutorial runs, before or after other messages.</summary>
	[Fact]
	public void TheMessageBoxArrowAndLockedNoHoldOnlyInTheMapTutorial()
	{
		using (var game = FirstMypage())
		{
			// Every answer is recorded so the sequence can be compared at the end.
			var answers = new List<DialogResult>();
			MessageCallback answer = r => { answers.Add(r); return true; };
			// A message shown before the map tutorial must keep a working No.
			GUIMessageDialog.Show(answer, "a", MessageBoxButtons.YesNo);
			game.Do("click Btn02");
			game.Wait(0.1f);
			// Activating SCENARIO starts the map tutorial, so the next message gets the arrow and
			// a locked No.
			TutorialController.Instance.Active(TutorialType.SCENARIO);
			GUIMessageDialog.Show(answer, "b", MessageBoxButtons.YesNo);
			var arrow = (GameObject)typeof(GUIMessageDialog).GetField("arrow", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game.Find<GUIMessageDialog>());
			Assert.True(arrow != null && arrow.activeSelf);
			GameObject no = GameObject.Find("Btn02");
			// Both the collider and the button must be disabled.
			Assert.False(no.GetComponent<Collider>().enabled || no.GetComponent<UIButton>().isEnabled);
			game.Do("click Btn01");
			// Clearing the tutorial must restore No for later messages.
			TutorialController.Instance.Clear();
			GUIMessageDialog.Show(answer, "c", MessageBoxButtons.YesNo);
			Assert.True(no.GetComponent<Collider>().enabled && no.GetComponent<UIButton>().isEnabled);
			game.Do("click Btn02");
			// The middle Yes shows the click on Btn01 still answered while No was locked.
			Assert.Equal(new[] { DialogResult.No, DialogResult.Yes, DialogResult.No }, answers);
			NoExceptions();
		}
	}

	/// <summary>
	/// Progress made in an unfinished tutorial is undone: by TimeManager on quit, or, when the run
	/// ended without it (a killed process), by GameConfig on the next start; the tutorial starts over.
	/// </summary>
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void QuittingMidTutorialUndoesItsProgressAndStartsItOver(bool killed)
	{
		using (var game = FirstMypage())
		{
			CastleLevelUp(game);
			DrumTo(game, 5);
			// Sub-area and boss unlocks stand in for progress the restart must remove.
			ScenarioService.UnlockSubArea(1);
			ScenarioService.UnlockBoss(1);
			Assert.NotEmpty(SqliteCommands.GetData("USER_SUB_AREA", "2"));
			// Disabling TimeManager keeps its quit handling from running, as in a process that was
			// killed.
			if (killed) game.Find<TimeManager>().enabled = false;
			game.Restart();
			game.Wait(2);
			game.Do("tap ToppageController.ToMyPage");
			game.Wait(3);

			UserInfo user = UserInfoService.GetUserInfo();
			Assert.Equal(0, user.CastleLv);
			// Some soldiers may remain, but fewer than the five drummed in before the restart.
			Assert.True(Soldiers < 5);
			Assert.Empty(user.UnlockedBoss);
			Assert.Empty(SqliteCommands.GetData("USER_SUB_AREA", "2"));
			Assert.Equal(0, ScenarioService.GetUserSubArea(1).ClearTimes);
			Assert.Equal(TutorialType.UP_CASTLE_LV, TutorialController.CurrentType);
			Assert.Contains("太鼓をたたいて兵士を10人集めよう！", game.Screen());
			NoExceptions();
		}
	}
}
