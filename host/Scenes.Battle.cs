// The Battle scene: the soldier battle.
using UnityEngine;

public static partial class Scenes
{
	static void RegisterBattle()
	{
		Add(Scene.Battle, () => {
			Obj("BattleManager", typeof(BattleManager));
			GUIManager();
		});
	}
}
