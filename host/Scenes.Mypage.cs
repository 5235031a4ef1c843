// The Mypage scene: the home screen and its panels. Each part is built by its own method, in the
// file of the part (home here; map, shop and the others beside it).
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public static partial class Scenes
{
	static void RegisterMypage()
	{
		Add(Scene.Mypage, () => {
			MypageShop();
			MypageHome();
			MypageMap();
			MypageDevice();
			MypageTutorial();
			GUIManager();
			DevPanels(Scene.Mypage);
		});
		Resources.Register("Prefabs/AreaItem", () => Obj("AreaItem", typeof(AreaItemUI)));
		Resources.Register("Prefabs/SubAreaItem", () => Obj("SubAreaItem", typeof(SubAreaItemUI)));
		Resources.Register("Prefabs/ItemUI", () => Obj("ItemUI", typeof(ItemUI)));
		Resources.Register("Prefabs/ScreenShot", () => Obj("ScreenShot", typeof(ScreenShot)));
		Resources.Register("Prefabs/Soldier", () => Obj("Soldier", typeof(SoldierAI)));
		Resources.Register("Prefabs/SoldierCastleLeft", () => CastleSoldier(false));
		Resources.Register("Prefabs/SoldierCastleRight", () => CastleSoldier(true));
		Resources.Register("Prefabs/NegativeEventAnim", () => ClipEvent.Add(Obj("NegativeEventAnim", typeof(EventAnim)), "ShowDialog", 2f));
	}

	/// <summary>The home screen: header, castle and soldier crowd, drum, footer and the panel switch.</summary>
	static void MypageHome()
	{
		GameObject header = Obj("Header", typeof(HeaderManager));
		foreach (string label in new[] { "lblSoldiers", "lblAttack", "lblDefense", "lblHitPoin", "lblCastleStatus", "lblCastleLv", "lblSoldierBoostItemNum" })
			Obj(header, label, typeof(UILabel));
		Obj(header, "castleBoostMeter", typeof(UIProgressBar)).SetActive(false);
		Obj("MypageManager", typeof(MypageManager));
		Obj("NendAdIcon", typeof(NendAdIcon));

		var animator = Obj("MypageAnimator", typeof(MypageAnimator)).GetComponent<MypageAnimator>();
		animator.soldierPrefab = Resources.Load<GameObject>("Prefabs/Soldier");
		animator.soldierCastlePrefLeft = Resources.Load<GameObject>("Prefabs/SoldierCastleLeft");
		animator.soldierCastlePrefRight = Resources.Load<GameObject>("Prefabs/SoldierCastleRight");
		animator.spawnPoint = new List<Transform>();
		animator.deadPoint = new List<Transform>();
		foreach (float x in new[] { -0.3f, 0.3f })
		{
			animator.spawnPoint.Add(Point(animator.gameObject, "spawnPoint", x, 0.2f));
			animator.deadPoint.Add(Point(animator.gameObject, "deadPoint", x, -0.3f));
		}

		GameObject drum = Obj("drumObj", typeof(DrumFX));
		Obj(drum, "drum", typeof(UI2DSprite));
		GameObject footer = Obj("footer", typeof(FooterHandler));
		var icons = new List<GameObject>();
		foreach (ParameterType type in System.Enum.GetValues(typeof(ParameterType))) icons.Add(Obj(footer, type.ToString()));
		footer.GetComponent<FooterHandler>().parameterIcons = icons.ToArray();
		Obj("PanelManager", typeof(PanelManager)).GetComponent<PanelManager>().drum = drum;
	}

	static Transform Point(GameObject parent, string name, float x, float y)
	{
		Transform t = Obj(parent, name).transform;
		t.localPosition = new Vector3(x, y, 0);
		return t;
	}

	/// <summary>A soldier leaving the castle gate: its clip ends by calling DestroyMe.</summary>
	static GameObject CastleSoldier(bool right)
	{
		GameObject go = Obj(right ? "SoldierCastleRight" : "SoldierCastleLeft", typeof(Animator), typeof(SoldierAppearFromCastleAnim));
		go.GetComponent<SoldierAppearFromCastleAnim>().right = right;
		return ClipEvent.Add(go, "DestroyMe", 1.5f);
	}

	/// <summary>
	/// An animation clip's event: sends its message once the clip, played at the Animator's speed, reaches
	/// its time. The clip is the one played when the object is made or, given a state pattern, each clip
	/// the Animator is told to play whose state matches it.
	/// </summary>
	public class ClipEvent : MonoBehaviour
	{
		public string message, state;
		public float time;
		float played;
		int clip, sent = -1; // the clip playing (the Animator's count of plays when it began) and the last one the message went for

		public static GameObject Add(GameObject go, string message, float time, string state = null)
		{
			var e = go.AddComponent<ClipEvent>();
			e.message = message;
			e.time = time;
			e.state = state;
			return go;
		}

		void Update()
		{
			Animator anim = GetComponent<Animator>();
			bool onState = !string.IsNullOrEmpty(state);
			if (onState && anim.plays != clip) { clip = anim.plays; played = 0; }
			played += Time.deltaTime * (anim == null ? 1 : anim.speed);
			if (played < time || sent == clip || onState && (clip == 0 || !Regex.IsMatch(anim.state, state))) return;
			sent = clip;
			SendMessage(message);
		}
	}
}
