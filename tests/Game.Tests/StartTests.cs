/*
 * Checks the start flow and the engine behaviour the tests depend on. StartTests boots through
 * TestGame and checks which scene the game reaches and how Back moves through the scene history.
 * EngineTests run PlayerLoop by hand to check coroutine timing under a time scale, deferred
 * destruction and which objects survive a scene load.
 */
using System;
using System.Collections;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstRunGoesToTopWithDefaultsAndADueEventGoesToMypage()
	{
		using (var game = new TestGame())
		{
			// On a first run every listed pref defaults to "on" and the game lands on Top.
			game.Wait(2);
			NoExceptions();
			Assert.Contains("scene: Top", game.Screen());
			foreach (string key in new[] { "bgm", "sfx", "push", "tutorial", "opening" })
				Assert.Equal("on", PlayerPrefs.GetString(key));
			PlayerPrefs.SetString("tutorial", "off");
			// A next_event time one minute in the past makes an event due at the next boot.
			PlayerPrefs.SetString("next_event", DateTime.Now.AddMinutes(-1).ToString());
			game.Restart();
			game.Wait(2);
			Assert.Equal("Mypage", Application.loadedLevelName);
			// Going to Mypage for the due event leaves the tutorial pref as it was set.
			Assert.Equal("off", PlayerPrefs.GetString("tutorial"));
		}
	}

	[Fact]
	public void AnEarlyTapOnTopLeavesNoIndicatorAndBackWalksTheSceneHistory()
	{
		// The game is not started yet, so the prefs below are in place before the boot scene
		// loads.
		using (var game = new TestGame(false))
		{
			PlayerPrefs.SetString("tutorial", "off");
			PlayerPrefs.SetString("opening", "off");
			PlayerLoop.LoadNow(Scene.Loading.ToString());
			Assert.True(game.WaitFor(() => game.Scene_ == "Top"));
			// Recorded Android calls are cleared so only those from the taps below are checked.
			AndroidDevice.Calls.Clear();
			game.Do("tap ToppageController.ToMyPage");
			game.Wait(1);
			Assert.DoesNotContain(AndroidDevice.Calls, c => c.Method == "openIndicator");
			// The second tap, made after Top has settled, is the one that reaches Mypage.
			game.Do("tap ToppageController.ToMyPage");
			game.Wait(2);
			Assert.Equal("Mypage", game.Scene_);
			// The history becomes Top, Mypage, Top, so two Backs visit Mypage and then Top.
			Navigator.LoadScene(Scene.Top);
			game.Wait(1);
			foreach (string scene in new[] { "Mypage", "Top" })
			{
				Navigator.Back();
				game.Wait(1);
				Assert.Equal(scene, game.Scene_);
			}
			NoExceptions();
		}
	}
}

public class EngineTests
{
	class Probe : MonoBehaviour
	{
		public float resumedAt = -1;
		public IEnumerator Wait() { yield return new WaitForSeconds(1); resumedAt = Time.time; }
	}

	[Fact]
	public void CoroutinesWaitInGameTimeAndDestroyedObjectsEqualNull()
	{
		using (new TestGame(false))
		{
			var probe = new GameObject("probe").AddComponent<Probe>();
			probe.StartCoroutine(probe.Wait());
			// At time scale 2, 0.4 s of running is 0.8 s of game time, short of the 1 s wait.
			// Another 0.2 s brings it to 1.2 s, and the coroutine resumes on the first frame past
			// 1.
			Time.timeScale = 2;
			PlayerLoop.Run(0.4f);
			Assert.Equal(-1, probe.resumedAt);
			PlayerLoop.Run(0.2f);
			Assert.InRange(probe.resumedAt, 1f, 1.1f);
			UnityEngine.Object.Destroy(probe.gameObject);
			// Destroy takes effect only at the next frame; until then the object still compares
			// unequal to null.
			Assert.True(probe.gameObject != null);
			PlayerLoop.Frame();
			Assert.True(probe.gameObject == null);
		}
	}

	[Fact]
	public void SceneLoadKeepsOnlyDontDestroyOnLoadObjects()
	{
		using (new TestGame(false))
		{
			var kept = new GameObject("kept");
			UnityEngine.Object.DontDestroyOnLoad(kept);
			var dropped = new GameObject("dropped");
			Application.LoadLevel(Scene.Top.ToString());
			PlayerLoop.Frame();
			Assert.True(kept != null);
			Assert.True(dropped == null);
			Assert.NotNull(GameObject.Find("ToppageController"));
		}
	}
}
