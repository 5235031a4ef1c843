/*
 * Tests the BossBattle card game, entered either as a won battle leads there or directly through
 * FightBoss with the same scene parameters. PlayCard and PlayUntil click hand slots and wait on
 * Boss.Busy between rounds, and Shown reads card faces from the screen dump, so the tests check
 * what a player would see. SetStats writes the player's attack, defence, HP and boost items before
 * a fight, which fixes the damage numbers the tests recompute. The checks cover the three-card
 * beating circle, the combo damage formula, the one continue paid for with an item, soldier
 * losses, play-log counts and the captured-boss offer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class BossBattleTests
{
	/// <summary>
	/// The running scene's instance, fetched again on each access, so it follows scene reloads.
	/// </summary>
	static BossBattleManager Boss { get { return BossBattleManager.Instance; } }

	static void SetStats(long atk, long def, long hp, int items = 1)
	{
		// The item count here is what the continue offer spends.
		SaveUser(u => { u.ATK = atk; u.DEF = def; u.HP = hp; u.SoldiersBoostItemNum = items; });
	}

	/// <summary>The BossBattle scene of a sub-area, entered as a won battle enters it.</summary>
	internal static void FightBoss(TestGame game, long subAreaId, long dead)
	{
		// The same parameter names a battle win passes on; dead_soldier_num is what a boss loss
		// takes from Soldiers.
		Navigator.LoadScene(Scene.BossBattle, new object[] { "sub_area_data", ScenarioService.GetSubArea(subAreaId), "dead_soldier_num", dead });
		game.Wait(2);
	}

	/// <summary>The picture "screen" shows for the first card whose name matches.</summary>
	static string Shown(TestGame game, string card)
	{
		// card is itself a pattern (callers pass \d and escaped parentheses); Multiline anchors it
		// to one "name: CardX" line of the dump, and no match gives null.
		Match m = Regex.Match(game.Screen(), "^" + card + @": (Card\w+)$", RegexOptions.Multiline);
		return m.Success ? m.Groups[1].Value : null;
	}

	/// <summary>
	/// Plays the player's card in that slot to the round's end, as a player sees it: the face in the hand,
	/// then the pair on the table once the boss's card is turned up. Returns the boss's card, and the hit sounds.
	/// </summary>
	static string PlayCard(TestGame game, int slot, out string mine, out string[] hits)
	{
		mine = Shown(game, "card" + slot);
		// Cleared first, so hits holds only this round's sounds.
		AudioSource.Played.Clear();
		game.Do("click card" + slot);
		// The boss's card counts as turned up once its clone shows a face other than CardBack.
		Assert.True(game.WaitFor(() => Shown(game, @"bossCard\d\(Clone\)") is string face && face != "CardBack"));
		string theirs = Shown(game, @"bossCard\d\(Clone\)");
		// The card laid on the table must show the same face it had in the hand.
		Assert.Equal(mine, Shown(game, @"card\d\(Clone\)"));
		Assert.True(game.WaitFor(() => !Boss.Busy));
		hits = AudioSource.Played.Where(s => s.EndsWith("_ATTACK")).ToArray();
		return theirs;
	}

	/// <summary>Plays the hand in order until that dialog shows.</summary>
	static void PlayUntil(TestGame game, DialogName dialog)
	{
		// Cycles the six slots, stopping once either side's HP reaches 0 or after 60 clicks.
		for (int i = 0; i < 60 && Boss.CurUserHP > 0 && Boss.CurBossHP > 0; i++)
		{
			game.Do("click card" + i % 6);
			game.WaitFor(() => !Boss.Busy);
		}
		Assert.True(game.WaitFor(() => Showing(dialog), 5));
		game.Wait(0.5f);
	}

	[Fact]
	public void AWinClearsTheSubAreaUnlocksTheNextAndAnItemAndTheCapturedBossIsShared()
	{
		using (var game = BattleTests.AtMypage(100))
		{
			ScenarioService.UnlockSubArea(1);
			// Strong enough stats that playing the hand in order beats the boss.
			SetStats(100, 100, 1000);
			BattleTests.MarchTo(game, 35, 2);
			game.Do("tap BattleManager.TurnOnAuto");
			Assert.True(game.WaitFor(() => Showing(DialogName.UIBattleWinOrLose), 30));
			game.Do("tap UIBattleWinOrLoseHandler.ToBoss");
			game.Wait(2);
			long dead = (long)Navigator.GetParams("dead_soldier_num");
			PlayUntil(game, DialogName.UIBattleWinOrLose);
			string win = game.Screen();
			Assert.Contains("槍の名手をたおした!!", win);
			Assert.Contains("新しいステージが開放された！", win);
			Assert.Contains("店に装備品が追加された！", win);
			Assert.Equal(1, ScenarioService.GetUserSubArea(2).ClearTimes);
			Assert.NotNull(SqliteCommands.GetData("USER_SUB_AREA", "3"));
			Assert.NotNull(SqliteCommands.GetData("USER_ITEM", "6"));
			// Area 36, the one after 35, is unlocked by clearing the boss.
			Assert.Contains(36L, UserInfoService.GetUserInfo().UnlockedArea);
			// Only the dead carried over from the battle are taken from the 100 soldiers.
			Assert.Equal(100 - dead, UserInfoService.GetUserInfo().Soldiers);
			Assert.Equal(1, UserPlayLogService.GetUserPlayLog().Boss_WinTimes);

			game.Do("tap UIBattleWinOrLoseHandler.Hide");
			Assert.Contains("初エリア統一報酬！", game.Screen());
			// The first-area reward raises the boost items from 1 to 2.
			Assert.Equal(2, UserInfoService.GetUserInfo().SoldiersBoostItemNum);
			// Seeding before Hide fixes the draw that follows, so the test can expect the capture
			// offer.
			Seed(1);
			game.Do("tap UIRewardHandler.Hide");
			game.Wait(2);
			Assert.Contains("家来にしますか", game.Screen());
			game.Do("tap GUIMessageDialog.OnBtnClick 0");
			game.Wait(1);
			Assert.Contains(2L, UserInfoService.GetUserInfo().UnlockedBoss);
			Assert.Contains("\"unlocked_boss\":[2]", SqliteCommands.GetData("USER_INFO", "0"));
			Assert.True(Showing(DialogName.UISocial));
			game.Do("tap SocialShareManager.Close");
			game.Wait(2);
			Assert.Equal("Mypage", game.Scene_);

			FightBoss(game, 1, 0);
			PlayUntil(game, DialogName.UIBattleWinOrLose);
			Seed(1);
			game.Do("tap UIBattleWinOrLoseHandler.Hide");
			game.Wait(2);
			game.Do("tap GUIMessageDialog.OnBtnClick 1");
			Assert.Contains("足軽大将はさびしそうに去", game.Screen());
			game.Do("tap GUIMessageDialog.OnBtnClick 0");
			game.Wait(1);
			Assert.Equal("Mypage", game.Scene_);
			// Answering No to the second offer leaves only boss 2 captured.
			Assert.Equal(new[] { 2L }, UserInfoService.GetUserInfo().UnlockedBoss);
			NoExceptions();
		}
	}

	[Fact]
	public void CardsBeatInACircleAWinHitsDoubleAndCombosAddAFifthEachAndRetreatCountsAnEscape()
	{
		using (var game = BattleTests.AtMypage(100))
		{
			SetStats(20, 100, 1000);
			Seed(5);
			FightBoss(game, 3, 0);
			// Either side's base damage: 20/2 - 20/4 = 60/2 - 100/4 = 5, raised a fifth per combo above 1.
			var beats = new Dictionary<string, string> { { "Card1", "Card2" }, { "Card2", "Card3" }, { "Card3", "Card1" } };
			int combo = 0, bossCombo = 0, best = 0, wins = 0, losses = 0, draws = 0;
			// The player's HP matches SetStats; the boss starts at 200.
			long user = 1000, boss = 200;
			string hand = game.Screen();
			Assert.Equal(6, Regex.Matches(hand, @"^card\d: Card\d$", RegexOptions.Multiline).Count);
			Assert.Equal(6, Regex.Matches(hand, @"^bossCard\d: CardBack$", RegexOptions.Multiline).Count);
			// Twelve rounds play each of the six slots twice.
			for (int round = 0; round < 12; round++)
			{
				string mine, theirs = PlayCard(game, round % 6, out mine, out string[] hits);
				// A win with combo 2 deals 2 * (5 * 120 / 100) = 12, combo 3 deals 2 * 7 = 14; a
				// loss with boss combo 2 costs 5 * 120 / 100 = 6.
				if (beats[mine] == theirs) { combo++; bossCombo = 0; wins++; boss -= 2 * (5 * (100 + (combo - 1) * 20) / 100); Assert.Equal(new[] { "USER_ATTACK" }, hits); }
				else if (beats[theirs] == mine) { bossCombo++; combo = 0; losses++; user -= 5 * (100 + (bossCombo - 1) * 20) / 100; Assert.Equal(new[] { "BOSS_ATTACK" }, hits); }
				else { draws++; Assert.Empty(hits); }
				best = Math.Max(best, combo);
				Assert.Equal(user + "/" + boss, Label("lblUserHP") + "/" + Label("lblBossHP"));
			}
			UserPlayLog log = UserPlayLogService.GetUserPlayLog();
			// Seed 5 gives a run with a combo of at least 2, a loss and a draw.
			Assert.True(best >= 2 && losses > 0 && draws > 0);
			Assert.Equal(new long[] { wins, losses, draws, best }, new[] { log.CardWinTimes, log.CardLooseTimes, log.CardDrawTimes, log.HighestCombo });

			game.Do("tap BossBattleManager.Retreat");
			Assert.Contains("退却します。", game.Screen());
			game.Do("tap GUIMessageDialog.OnBtnClick 0");
			// No soldiers die on retreat, since FightBoss passed 0 dead.
			Assert.Contains("0人[-]の\n兵士が犠牲になった", game.Screen());
			Assert.Contains("\"boss_escape_times\":1", SqliteCommands.GetData("USER_PLAY_LOG", "0"));
			Assert.Equal(0, log.Boss_LoseTimes);
			NoExceptions();
		}
	}

	[Fact]
	public void ALossOffersOneContinueThatSpendsAnItemToRefillHPAndWithoutItemsItLoses()
	{
		using (var game = BattleTests.AtMypage(100))
		{
			// Weak stats with one item, so the player loses and the continue offer is paid for.
			SetStats(10, 10, 30, 1);
			FightBoss(game, 3, 40);
			PlayUntil(game, DialogName.UIContinue);
			Assert.Contains("x1", game.Screen());
			Assert.True(game.Find<UIContinueHandler>().btnContinue.isEnabled);
			game.Do("tap UIContinueHandler.Continue");
			Assert.Equal(0, UserInfoService.GetUserInfo().SoldiersBoostItemNum);
			Assert.Contains("\"soldiers_boost_items\":0", SqliteCommands.GetData("USER_INFO", "0"));
			// The continue refills HP to the full 30 from SetStats.
			Assert.Equal("30", Label("lblUserHP"));
			Assert.All(Boss.userCardImg, c => Assert.NotNull(c.sprite2D));
			PlayUntil(game, DialogName.UIBattleWinOrLose);
			Assert.Contains("40人[-]の\n兵士が犠牲になった", game.Screen());
			// The 40 dead passed in are taken from the 100 soldiers, leaving 60.
			Assert.Equal(60, UserInfoService.GetUserInfo().Soldiers);
			Assert.Equal(1, UserPlayLogService.GetUserPlayLog().Boss_LoseTimes);
			game.Do("tap UIBattleWinOrLoseHandler.Hide");
			game.Wait(1);
			Assert.Equal("Mypage", game.Scene_);

			FightBoss(game, 3, 0);
			PlayUntil(game, DialogName.UIContinue);
			// With no items left the offer shows x0 and its button is off; declining ends in a
			// second loss.
			Assert.Contains("x0", game.Screen());
			Assert.False(game.Find<UIContinueHandler>().btnContinue.isEnabled);
			game.Do("tap UIContinueHandler.Hide");
			game.Wait(3);
			Assert.True(Showing(DialogName.UIBattleWinOrLose));
			Assert.Equal(2, UserPlayLogService.GetUserPlayLog().Boss_LoseTimes);
			NoExceptions();
		}
	}
}
