/*
 * Checks the game's calls out to the native device layer and outside services, reading them back
 * from AndroidDevice.Calls, SdkRecord.Calls and AudioSource.Played. It covers the local pushes
 * scheduled on pause and cancelled on resume, sharing a Mypage screenshot with its 15-minute
 * cooldown, and the review request after a boss on the fifth cleared sub-area. It also covers
 * audio settings, the conversion a coin pack sends, the ad icon's visibility with the full-screen
 * ad after a battle, and the pictures the collection and a boss win write. Most tests clear the
 * recorded calls right before the step under test, so the counts they assert cover only that step.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class DeviceTests
{
	/// <summary>
	/// Gives one string per recorded call to that native method, in call order, with the call's
	/// arguments joined by '|'.
	/// </summary>
	static string[] Device(string method) { return AndroidDevice.Calls.Where(c => c.Method == method).Select(c => string.Join("|", c.Args)).ToArray(); }
	static bool IconShown { get { return MypageManager.Instance.icon.IsShown; } }

	/// <summary>Into the boss battle of a sub-area, then back by a retreat, as the player leaves it.</summary>
	static void BossAndBack(TestGame game, long subAreaId)
	{
		// The boss fight starts with the last argument 0. The player then retreats, confirms with
		// the dialog's first button and closes the result dialog, which leads back to Mypage.
		BossBattleTests.FightBoss(game, subAreaId, 0);
		game.Wait(1);
		game.Do("tap BossBattleManager.Retreat");
		game.Do("tap GUIMessageDialog.OnBtnClick 0");
		game.Wait(1);
		game.Do("tap UIBattleWinOrLoseHandler.Hide");
		game.Wait(2);
		Assert.Equal("Mypage", Application.loadedLevelName);
	}

	[Fact]
	public void PauseSchedulesThePushesWhenPushIsOnAndResumeCancelsThem()
	{
		using (var game = AtMypage())
		{
			SetSoldiers(300);
			AndroidDevice.Calls.Clear();
			game.Do("pause");
			string[] milestones = Device("localPush");
			// With 300 soldiers, twelve soldier-count milestones are scheduled, all under request
			// code 150393. The first field of each push is a delay in seconds, as the raid case
			// below shows.
			Assert.Equal(12, milestones.Length);
			Assert.Equal("10000|兵士が五百人達成よ！順調ね！|150393", milestones[0]);
			Assert.All(milestones, m => Assert.EndsWith("|150393", m));
			// Each repeating push is cut at its second '|', so only its first two fields are
			// compared.
			Assert.Equal(new[] { "7|0", "22|0", "8|0", "12|0" }, Device("localPushNotificationRepeating").Select(r => r.Substring(0, r.IndexOf('|', r.IndexOf('|') + 1))));
			// Exactly one request code is stored per pause.
			Assert.Single(Device("storeRequestCode"));
			game.Do("resume");
			// A resume cancels all four request codes, including any that were not scheduled.
			Assert.Equal(new[] { "150391", "150392", "150393", "150394" }, Device("cancelLocalPush"));

			PlayerPrefs.SetString("push", "off");
			AndroidDevice.Calls.Clear();
			game.Do("pause");
			// With the "push" preference set to "off", a pause schedules no one-off or repeating
			// push.
			Assert.Empty(Device("localPush"));
			Assert.Empty(Device("localPushNotificationRepeating"));
			NoExceptions();
		}
	}

	[Fact]
	public void MilestonePushesAreThoseAboveTheSoldiersAndBeforeADueRaidWhichGetsItsOwn()
	{
		// At that hour, 4990 soldiers and a raid due in 3000 seconds: check gets the pushes a pause schedules.
		void PushesAt(int hour, Action<string[]> check)
		{
			AtHour(hour, () => {
				using (var game = AtMypage(null, "next_event", DateTime.Now.AddSeconds(3000).ToString()))
				{
					SetSoldiers(4990);
					AndroidDevice.Calls.Clear();
					game.Do("pause");
					check(Device("localPush"));
				}
			});
		}
		PushesAt(10, pushes => {
			// At 10 o'clock the due raid gets its own push, code 150394, first. Its delay lies
			// between 2900 and 3000 seconds of the 3000 given, and only the 5000 milestone falls
			// before it.
			Assert.Equal(2, pushes.Length);
			Assert.EndsWith("|敵襲よ！兵士がやられるわ！|150394", pushes[0]);
			Assert.InRange(float.Parse(pushes[0].Split('|')[0]), 2900, 3000);
			Assert.EndsWith("|兵士が五千人達成よ！立派！|150393", pushes[1]);
			NoExceptions();
		});
		PushesAt(3, pushes => {
			// At 3 o'clock no raid push is scheduled and ten milestone pushes are.
			Assert.Equal(10, pushes.Length);
			Assert.DoesNotContain(pushes, p => p.EndsWith("150394"));
		});
	}

	[Fact]
	public void ShareCapturesMypageSendsTheTextWithTheImageAndAskAgainWithinFifteenMinutesShowsNoDialog()
	{
		using (var game = AtMypage())
		{
			game.Do("tap MypageManager.LoginSocial");
			// Opening the share dialog first writes a Mypage screenshot to mypage.png in the
			// persistent data path.
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "mypage.png")));
			Assert.True(Showing(DialogName.UISocial));
			game.Do("tap SocialShareManager.OnTwitterClicked");
			game.Wait(1);
			long soldiers = UserInfoService.GetUserInfo().Soldiers;
			game.Do("tap UIAndroidShareHandler.androidPostShare");
			string[] tweet = Device("shareTW").Single().Split('|');
			// The shared text starts with the current soldier count, and the second field is the
			// screenshot path.
			Assert.StartsWith(soldiers + "人のちょんまげがワサワサ中", tweet[0]);
			Assert.Equal(Path.Combine(Application.persistentDataPath, "mypage.png"), tweet[1]);
			Assert.True(PlayerPrefs.HasKey("last_time_share"));
			game.Do("tap SocialShareManager.Close");
			game.Do("tap MypageManager.LoginSocial");
			// A second share attempt within fifteen minutes of last_time_share shows no dialog.
			Assert.Empty(UIManager.Instance.ShowingDialogList);

			// Moving last_time_share back 16 minutes takes it past the 15-minute cooldown, so
			// sharing is allowed again.
			PlayerPrefs.SetString("last_time_share", DateTime.Now.AddMinutes(-16).ToString());
			game.Do("tap MypageManager.LoginSocial");
			game.Do("tap SocialShareManager.OnLineClicked");
			game.Wait(1);
			game.Do("tap UIAndroidShareHandler.androidPostShare");
			Assert.Contains("人のちょんまげがワサワサ中", Device("shareLine").Single());

			PlayerPrefs.SetString("last_time_share", DateTime.Now.AddMinutes(-16).ToString());
			game.Do("tap MypageManager.LoginSocial");
			game.Do("tap SocialShareManager.OnFacebookClicked");
			game.Wait(1);
			game.Do("tap UIAndroidShareHandler.androidPostShare");
			string[] post = Device("shareFB").Single().Split('|');
			Assert.Contains("人のちょんまげがワサワサ中", post[0]);
			// The post sent through the third share route carries the same screenshot path as the
			// first one.
			Assert.Equal(tweet[1], post[1]);
			game.Do("tap SocialShareManager.Close");
			game.Do("tap MypageManager.LoginSocial");
			Assert.Empty(UIManager.Instance.ShowingDialogList);
			NoExceptions();
		}
	}

	[Fact]
	public void ReturnFromABossOnAFifthClearedSubAreaAsksForAReviewWhichUnlocksItemSevenOrStopsAsking()
	{
		using (var game = AtMypage())
		{
			// Clearing sub-areas 1 to 5 makes 6 the sub-area whose boss return asks for a review.
			for (long id = 1; id <= 5; id++) ScenarioService.UnlockSubArea(id);
			SdkRecord.Clear();
			BossAndBack(game, 6);
			Assert.Equal("レビューのお願い", Device("showDialogWithThreeButton").Single().Split('|')[0]);
			// While the review dialog is shown, the full-screen ad call is not made.
			Assert.DoesNotContain("IMobile.show(YOUR_SPOT_ID)", SdkRecord.Calls);
			Assert.False(ItemService.IsItemUnlocked(7));
			// Agreeing to review unlocks item 7, shows the shop badge, opens the app rating and
			// marks the user as having reviewed.
			game.Do("tap UIReviewAppHandller.GotoAppstore ok");
			Assert.True(ItemService.IsItemUnlocked(7));
			Assert.True(MypageManager.Instance.shopBadge.activeSelf);
			Assert.Single(Device("rateApp"));
			Assert.True(UserInfoService.IsReviewAppBefore());
			NoExceptions();
		}
	}

	[Fact]
	public void TheReviewIsAskedOncePerFifthSubAreaAndOnlyFromABossUntilReviewedOrDisabled()
	{
		using (var game = AtMypage())
		{
			// With only four sub-areas cleared, returning from the boss of 5 asks nothing.
			for (long id = 1; id <= 4; id++) ScenarioService.UnlockSubArea(id);
			BossAndBack(game, 5);
			ScenarioService.UnlockSubArea(5);
			// Mypage loaded directly, not as a return from a boss, does not ask even though five
			// sub-areas are now cleared.
			Navigator.LoadScene(Scene.Mypage);
			game.Wait(2);
			Assert.Empty(Device("showDialogWithThreeButton"));
			BossAndBack(game, 6);
			Assert.Single(Device("showDialogWithThreeButton"));
			BossAndBack(game, 6);
			// A second boss return on the same sub-area does not ask again.
			Assert.Single(Device("showDialogWithThreeButton"));

			game.Do("tap UIReviewAppHandller.DisableClicked no");
			// Declining with "no" and deleting last_area_review still gives no new request, so the
			// decline alone stops further asking.
			PlayerPrefs.DeleteKey("last_area_review");
			BossAndBack(game, 6);
			Assert.Single(Device("showDialogWithThreeButton"));
			PlayerPrefs.SetInt("want_to_review_app", 1);
			// The want_to_review_app flag together with ReviewedApp also stops further asking.
			UserInfoService.ReviewedApp();
			BossAndBack(game, 6);
			Assert.Single(Device("showDialogWithThreeButton"));
			NoExceptions();
		}
	}

	[Fact]
	public void AudioPlaysTheSceneMusicAndEffectsAndMuteSfxSavesTheSettingAndSilences()
	{
		using (var game = AtMypage())
		{
			Assert.Contains("COMMON_BGM", AudioSource.Played);
			game.Do("tap MypageManager.PressDrum");
			Assert.Equal("DRUM", AudioSource.Played.Last());
			game.Do("tap AudioManager.MuteSFX true");
			Assert.Equal("off", PlayerPrefs.GetString("sfx"));
			game.Do("tap MypageManager.PressDrum");
			// While effects are muted, the sound is still recorded, marked as "(muted)".
			Assert.Equal("DRUM (muted)", AudioSource.Played.Last());
			game.Do("tap AudioManager.MuteSFX false");
			Assert.Equal("on", PlayerPrefs.GetString("sfx"));
			game.Do("tap MypageManager.PressDrum");
			Assert.Equal("DRUM", AudioSource.Played.Last());
			AudioSource bgm = AudioManager.Instance.GetComponent<AudioSource>();
			// Called with a second argument of false, MuteBGM mutes the source without saving, so
			// the "bgm" preference stays "on". The tapped call that follows saves "off".
			AudioManager.Instance.MuteBGM(true, false);
			Assert.True(bgm.mute);
			Assert.Equal("on", PlayerPrefs.GetString("bgm"));
			game.Do("tap AudioManager.MuteBGM true");
			Assert.Equal("off", PlayerPrefs.GetString("bgm"));
			AudioManager.Instance.MuteBGM(false);
			Assert.False(bgm.mute);
			Navigator.LoadScene(Scene.Battle, new object[] { "sub_area_data", ScenarioService.GetSubArea(1) });
			game.Wait(1);
			Assert.Contains("SOLDIER_BATTLE", AudioSource.Played);
			// Normal battle and boss battle scenes each start their own music.
			BossBattleTests.FightBoss(game, 1, 0);
			Assert.Contains("BOSS_BATTLE", AudioSource.Played);
			NoExceptions();
		}
	}

	[Fact]
	public void ACoinPackSendsArtItsPriceAndOneConversionForThePack()
	{
		using (new TestGame())
		{
			ArtSDK.LtvInit();
			AndroidDevice.Calls.Clear();
			// A 15-item pack sends its price as the "_price" parameter, then one conversion with
			// the COIN_300 id.
			ArtSDK.SendLtvCoin(15);
			Assert.Equal(new[] { "_price|15" }, Device("addParam"));
			Assert.Equal(new[] { ArtSDK.COIN_300.ToString() }, Device("sendLtvConversion"));
		}
	}

	[Fact]
	public void TheOpeningPlaysItsMusicAndEffectsOnlyAsTheSettingsAllow()
	{
		// Each pair is a bgm setting and then an sfx setting. Each one is tried with exactly one
		// of the two turned off.
		foreach (string[] setting in new[] { new[] { "off", "on" }, new[] { "on", "off" } })
			using (var game = new TestGame(false))
			{
				PlayerPrefs.SetString("bgm", setting[0]);
				PlayerPrefs.SetString("sfx", setting[1]);
				// The game is created without loading a scene (false), so the settings are in
				// place before the Loading scene starts.
				PlayerLoop.LoadNow(Scene.Loading.ToString());
				game.Wait(2);
				game.Do("tap ToppageController.ToMyPage");
				Assert.True(game.WaitFor(() => Application.loadedLevelName == "Mypage", 60));
				Assert.Equal(setting[0] == "on", AudioSource.Played.Contains("bgm"));
				// Both opening sound effects must play when effects are on, and neither when they
				// are off.
				Assert.Equal(setting[1] == "on", AudioSource.Played.Contains("oneshot:s1_2") && AudioSource.Played.Contains("oneshot:s2_2"));
			}
	}

	[Fact]
	public void TheNendIconShowsOnMypageAndHidesInPanelsShareAndBattleAndTheFullScreenAdFollowsABattle()
	{
		using (var game = BattleTests.AtMypage(100))
		{
			Assert.True(IconShown);
			game.Do("tap ShopController.Show");
			// The ad icon hides while the shop, the collection or a share panel is open, and comes
			// back when it closes.
			Assert.False(IconShown);
			game.Do("tap ShopController.Hide");
			Assert.True(IconShown);
			game.Do("tap CollectionHandler.Show");
			Assert.False(IconShown);
			game.Do("tap CollectionHandler.Hide");
			Assert.True(IconShown);
			game.Do("tap MypageManager.LoginSocial");
			game.Do("tap SocialShareManager.OnFacebookClicked");
			Assert.False(IconShown);
			game.Do("tap UIAndroidShareHandler.androidPostShare");
			Assert.True(IconShown);
			game.Do("tap SocialShareManager.Close");

			SdkRecord.Clear();
			BattleTests.MarchTo(game, 35, 1);
			// On entering battle the last ad icon call, not counting Destroy calls, is a Hide.
			Assert.Equal("Nend.Hide(NendAdIcon)", SdkRecord.Calls.Last(c => c.StartsWith("Nend.") && !c.StartsWith("Nend.Destroy")));
			game.Do("tap BattleManager.Retreat");
			game.Do("tap GUIMessageDialog.OnBtnClick 0");
			game.Wait(1);
			game.Do("tap UIBattleWinOrLoseHandler.Hide");
			game.Wait(2);
			Assert.Equal("Mypage", game.Scene_);
			// Leaving a battle by retreat back to Mypage shows the full-screen ad.
			Assert.Contains("IMobile.show(YOUR_SPOT_ID)", SdkRecord.Calls);
			NoExceptions();
		}
	}

	[Fact]
	public void TheNendIconStaysHiddenDuringTheTutorial()
	{
		using (var game = AtMypage(null, "tutorial", "on"))
		{
			game.Wait(1);
			Assert.False(IconShown);
			NoExceptions();
		}
	}

	[Fact]
	public void HistoryCollectionAndABossWinWriteTheirPictures()
	{
		using (var game = AtMypage())
		{
			string dir = Application.persistentDataPath;
			game.Do("tap CollectionHandler.Show");
			game.Do("tap CollectionHandler.ShowBossDetail 1");
			game.Do("tap CollectionHandler.ShowItemDetail 1");
			game.Do("tap CollectionHandler.ToHistory");
			game.Wait(1);
			// Opening boss and item details and the history view writes boss.png, weapon.png and
			// history.png.
			foreach (string png in new[] { "boss.png", "weapon.png", "history.png" }) Assert.True(File.Exists(Path.Combine(dir, png)), png);

			// Strong stats so that the boss fight is won within the loop below.
			SaveUser(u => { u.ATK = 100; u.DEF = 100; u.HP = 1000; });
			Seed(1);
			BossBattleTests.FightBoss(game, 1, 0);
			// Clicks cards in turn, card0 to card5 and round again, at most 18 times. It stops
			// once the result dialog is up and waits up to 8 seconds after each click.
			for (int i = 0; i < 18 && !Showing(DialogName.UIBattleWinOrLose); i++)
			{
				game.Do("click card" + i % 6);
				game.WaitFor(() => Showing(DialogName.UIBattleWinOrLose), 8);
			}
			Assert.Contains("をたおした!!", game.Screen());
			// A boss win writes battle.png.
			Assert.True(File.Exists(Path.Combine(dir, "battle.png")));
			NoExceptions();
		}
	}
}
