// The Battle scene: the soldier battle. BattleManager with its figure and hit-effect prefabs and the
// drum inside its button; the Nend icon it hides; the GUIManager.
using UnityEngine;

public static partial class Scenes
{
	static void RegisterBattle()
	{
		Resources.Register("Prefabs/BattleSoldier", () => Obj("BattleSoldier", typeof(UI2DSprite)));
		Resources.Register("Prefabs/AttackFX", () => Obj("AttackFX", typeof(AttackFX)));
		Add(Scene.Battle, () => {
			var battle = Obj("BattleManager", typeof(BattleManager)).GetComponent<BattleManager>();
			battle.enemyPref = battle.userPref = Resources.Load<GameObject>("Prefabs/BattleSoldier");
			battle.attackFXPref = Resources.Load<GameObject>("Prefabs/AttackFX");
			Obj(Obj("btnDrum", typeof(UIButton)), "drum", typeof(UI2DSprite));
			Obj("NendAdIcon", typeof(NendAdIcon));
			GUIManager();
			DevPanels(Scene.Battle);
			SceneTutorial(Scene.Battle);
		});
	}
}
