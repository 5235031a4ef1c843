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
			Obj("AudioManager", typeof(AudioManager));
		});
		Add(Scene.Top, () => {
			Obj("ToppageController", typeof(ToppageController));
			GUIManager();
			DevPanels(Scene.Top);
		});
		Add(Scene.OpeningMovie, () => {
			Obj("OpeningMovie", typeof(OpeningMovie));
			Obj("startScene", typeof(LWFObject));
			Obj("endScene", typeof(LWFObject));
		});
		// The opening's sounds: its music and the effect each part's movie raises on its first played frame.
		foreach (string clip in new[] { "bgm", "s1_2", "s2_2" })
			Resources.Register("LWF/OpeningMovie/Sounds/" + clip, () => new AudioClip { name = clip });
		RegisterMypage();
		RegisterBattle();
		RegisterBossBattle();
		// The message box's content: blank but for the navigator face it looks up in NavBody's children.
		Resources.Register("Prefabs/Dialogs/UIMessageDialog", () => {
			GameObject dialog = Obj("UIMessageDialog"), content = Obj(dialog, "UIContent");
			dialog.isPlaceholder = content.isPlaceholder = true;
			Obj(Obj(content, "NavBody"), "Face", typeof(UI2DSprite));
			return dialog;
		});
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
	static void GUIManager()
	{
		GameObject manager = Obj("GUIManager", typeof(UIManager));
		Obj(manager, DialogName.MessageBox.ToString(), typeof(GUIMessageDialog)).GetComponent<GUIDialogBase>().dialogName = DialogName.MessageBox;
		foreach (var d in dialogs)
		{
			GameObject dialog = Obj(manager, d.Key.ToString(), typeof(GUIDialogBase));
			dialog.GetComponent<GUIDialogBase>().dialogName = d.Key;
			if (d.Key != DialogName.UIBattleWinOrLose) { Obj(dialog, d.Key + "Content", d.Value).SetActive(false); continue; }
			// The battle result's handler starts coroutines after its dialog hides: it sits on the
			// dialog, and its widgets (blank placeholders) in the content that hiding deactivates.
			GameObject content = Obj(dialog, d.Key + "Content");
			Component handler = dialog.AddComponent(d.Value);
			foreach (var f in d.Value.GetFields())
				if (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType))
				{
					GameObject widget = Obj(content, f.Name);
					widget.isPlaceholder = true;
					f.SetValue(handler, f.FieldType == typeof(GameObject) ? (object)widget : widget.GetComponent(f.FieldType));
				}
			content.SetActive(false);
		}
	}
}
