// The BossBattle scene: the card battle against a sub-area's boss.
using UnityEngine;

public static partial class Scenes
{
	static void RegisterBossBattle()
	{
		Add(Scene.BossBattle, () => {
			Obj("BossBattleManager", typeof(BossBattleManager));
			GUIManager();
		});
	}
}
