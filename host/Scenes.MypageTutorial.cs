// The tutorial's content: per scene, the TutorialController, the tutorial popup with its show_/hide_
// tweens, and a Tutorial of each type the scene activates or chains to, with the fewest steps the
// code's flow needs (a drum tap, the level-up dialog, the popup's map button, a sub-area, a card or a
// tap on the popup moves each on).
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>Mypage: the castle (drum to 10, a level-up), the drum to 20, the map; after the boss, the options.</summary>
	static void MypageTutorial()
	{
		TutorialBase();
		GameObject drum = GameObject.Find("drumObj");
		Tut(TutorialType.UP_CASTLE_LV,
			Step("太鼓をたたいて兵士を10人集めよう！", drum),
			Step("城をレベルアップしよう！", GameObject.Find("Header"), next: TutorialType.DEMO_MYPAGE));
		Tut(TutorialType.DEMO_MYPAGE, Step("もう一度たたいて20人集めよう！", drum, next: TutorialType.SCENARIO));
		Tut(TutorialType.SCENARIO, Step("地図を開いて出陣しよう！"));
		Tut(TutorialType.OPTION, Step("設定はオプションから変えられるわ。", tap: true, finish: true));
	}

	/// <summary>Battle: the drum attacks. BossBattle: a card that beats the boss's.</summary>
	static void SceneTutorial(Scene scene)
	{
		TutorialBase();
		if (scene == Scene.Battle) Tut(TutorialType.SOLDIER_BATTLE, Step("太鼓をたたいて攻撃しよう！"));
		else Tut(TutorialType.BOSS_BATTLE, Step("武将の札に勝つ札を選ぼう！"));
	}

	/// <summary>The controller and the popup (the scene's own when it has one) with its tweens.</summary>
	static void TutorialBase()
	{
		Obj("TutorialController", typeof(TutorialController));
		GameObject popup = GameObject.Find("TutorialPopup") ?? Obj("TutorialPopup", typeof(TutorialPopup));
		GameObject label = Obj(popup, "lblMessage", typeof(UILabel));
		label.isPlaceholder = true;
		popup.GetComponent<TutorialPopup>().lblMessage = label.GetComponent<UILabel>();
		var ys = new Dictionary<TutorialPopup.Position, float> { { TutorialPopup.Position.TOP, 135f }, { TutorialPopup.Position.CENTER, -115f }, { TutorialPopup.Position.BOTTOM, -400f } };
		foreach (var y in ys)
		{
			Tween(popup, "show_" + y.Key.ToString().ToLower(), y.Value);
			Tween(popup, "hide_" + y.Key.ToString().ToLower(), -1500f);
		}
	}

	static void Tween(GameObject popup, string name, float y)
	{
		var tw = popup.AddComponent<iTweenEvent>();
		tw.tweenName = name;
		tw.Values = new Dictionary<string, object> { { "y", y }, { "time", 0.3f }, { "islocal", true } };
	}

	static void Tut(TutorialType type, params TutorialStep[] steps)
	{
		var tut = Obj(type.ToString(), typeof(Tutorial)).GetComponent<Tutorial>();
		tut.type = type;
		tut.tutSteps = new List<TutorialStep>(steps);
	}

	static TutorialStep Step(string message, GameObject highlight = null, TutorialType next = TutorialType.NONE, bool tap = false, bool finish = false)
	{
		return new TutorialStep {
			messages = message, NextTut = next, tapToHide = tap, finishTut = finish ? "finish" : string.Empty,
			listHighlight = highlight == null ? new GameObject[0] : new[] { highlight }, listDisable = new GameObject[0],
		};
	}
}
