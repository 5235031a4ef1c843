// The Mypage scene: the home screen and its panels.
using UnityEngine;

public static partial class Scenes
{
	static void RegisterMypage()
	{
		Add(Scene.Mypage, () => {
			Obj("MypageManager", typeof(MypageManager));
			GUIManager();
		});
	}
}
