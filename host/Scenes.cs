// The scenes' content, as lists of components and names: what each scene of the Scene enum holds
// (the controllers the code finds or whose Awake/Start drive it) and the prefabs the code loads.
// Fields left null are filled by the engine's blank placeholders (see DESIGN.md).
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static bool registered;

	/// <summary>Registers every scene and prefab with the engine stand-in (once).</summary>
	public static void Register()
	{
		if (registered) return;
		registered = true;
		Add(Scene.Loading, () => {
			Obj("GameStart", typeof(GameStart));
			Obj("SDKsOnOffManager", typeof(SDKsOnOffManager));
			Obj("UserDataManager", typeof(UserDataManager));
			Obj("SyncDataManager", typeof(SyncDataMananger));
			Obj("LocalPushManager", typeof(LocalPushManager));
			Obj("PushManager", typeof(PushManager));
			Obj("CallbackReceiver", typeof(CallbackReceiver));
			Obj("GoogleAnalytics", typeof(GoogleAnalytics));
		});
		Add(Scene.Top, () => {
			Obj("ToppageController", typeof(ToppageController));
			GUIManager();
		});
		Add(Scene.OpeningMovie, () => {
			Obj("OpeningMovie", typeof(OpeningMovie));
			Obj("startScene", typeof(LWFObject));
			Obj("endScene", typeof(LWFObject));
		});
		RegisterMypage();
		RegisterBattle();
		RegisterBossBattle();
	}

	static void Add(Scene scene, Action build) { PlayerLoop.RegisterScene(scene.ToString(), build); }

	/// <summary>A scene object with the given components, under an optional parent.</summary>
	public static GameObject Obj(string name, params Type[] components) { return Obj(null, name, components); }
	public static GameObject Obj(GameObject parent, string name, params Type[] components)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>The dialogs that have a class: MessageBox is its own content; the others show a handler.</summary>
	static readonly Dictionary<DialogName, Type> dialogs = new Dictionary<DialogName, Type> {
		{ DialogName.UIEventDialog, typeof(UIEventDialogHandler) },
		{ DialogName.UILevelUpDialog, typeof(UILevelUpDialogHandler) },
		{ DialogName.UILevelMax, typeof(UIMaxLevelHandler) },
		{ DialogName.UIReward, typeof(UIRewardHandler) },
		{ DialogName.UIConfirmBuyItem, typeof(ConfirmBuyItemHandler) },
		{ DialogName.UIBattleWinOrLose, typeof(UIBattleWinOrLoseHandler) },
		{ DialogName.UIContinue, typeof(UIContinueHandler) },
		{ DialogName.UIBossBattleResult, typeof(UIBossBattleResult) },
		{ DialogName.UIBuyCoin, typeof(UIBuyCoinHandler) },
		{ DialogName.InviteFriendConfirm, typeof(InviteDialogConfirm) },
		{ DialogName.UISocial, typeof(SocialShareManager) },
	};

	/// <summary>The GUIManager: UIManager and, as children, one dialog per DialogName that has a class.</summary>
	public static GameObject GUIManager()
	{
		GameObject manager = Obj("GUIManager", typeof(UIManager));
		Obj(manager, DialogName.MessageBox.ToString(), typeof(GUIMessageDialog)).GetComponent<GUIDialogBase>().dialogName = DialogName.MessageBox;
		foreach (var d in dialogs)
		{
			GameObject dialog = Obj(manager, d.Key.ToString(), typeof(GUIDialogBase));
			dialog.GetComponent<GUIDialogBase>().dialogName = d.Key;
			Obj(dialog, d.Key + "Content", d.Value).SetActive(false);
		}
		return manager;
	}
}
