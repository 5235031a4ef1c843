// Stand-in for the Nend ad SDK's Unity plug-in (NendUtils, NendAdIcon, NendAdBanner): no ads are
// fetched. The icon keeps whether it is shown, both record calls in SdkRecord, and the banner
// answers the callback the game sets with a finished load. Compiled into the game (src/Game.csproj)
// because it uses the game's NendAdBannerCallback.
using UnityEngine;

public class NendUtils
{
	public static NendAdIcon GetIconComponent(string name) { return Get<NendAdIcon>(name); }
	public static NendAdBanner GetBannerComponent(string name) { return Get<NendAdBanner>(name); }

	static T Get<T>(string name) where T : Component
	{
		GameObject go = GameObject.Find(name);
		if (go == null) return null;
		T c = go.GetComponent<T>();
		return c != null ? c : go.AddComponent<T>();
	}
}

public class NendAdIcon : MonoBehaviour
{
	public bool IsShown { get; private set; }

	public void Show() { IsShown = true; SdkRecord.Add("Nend", "Show", name); }
	public void Hide() { IsShown = false; SdkRecord.Add("Nend", "Hide", name); }
	public void Destroy() { IsShown = false; SdkRecord.Add("Nend", "Destroy", name); }
}

public class NendAdBanner : MonoBehaviour
{
	NendAdBannerCallback callback;

	public NendAdBannerCallback Callback {
		set { callback = value; SdkRecord.Add("Nend", "Callback", name); if (value != null) value.OnFinishLoadBanner(); }
	}

	public void Show() { SdkRecord.Add("Nend", "Show", name); }
	public void Hide() { SdkRecord.Add("Nend", "Hide", name); }
	public void Resume() { SdkRecord.Add("Nend", "Resume", name); if (callback != null) callback.OnReceiveBannerAd(); }
}
