// The developer panels drawn with OnGUI. GameCheat picks its controls by Navigator's current scene,
// so it sits in the scenes it has controls for (Top, Battle, BossBattle); FPS draws in every scene
// the player sees. The test scripts name no scene of their own: they sit on Mypage, whose user data,
// dialogs, share and purchase they use, with the Nend banner TestCoreGame's NendAdManager finds.
using UnityEngine;

public static partial class Scenes
{
	static void DevPanels(Scene scene)
	{
		Obj("FPS", typeof(FPS));
		if (scene != Scene.Mypage) { Obj("GameCheat", typeof(GameCheat)); return; }
		Obj("NendAdBanner", typeof(NendAdBanner));
		Obj("TestCoreGame", typeof(TestCoreGame));
		Obj("PerformenceTest", typeof(PerformenceTest));
		Obj("CheckMe", typeof(CheckMe));
		Obj("TestUISystem", typeof(TestUISystem));
		Obj("UserStatusManager", typeof(UserStatusManager));
	}
}
