// The Mypage scene: the scenario map panel ("mission", PanelManager.ShowMission shows it) with
// UIScenarioHandler, its area and sub-area lists in scroll views, the map and the item prefabs.
using UnityEngine;

public static partial class Scenes
{
	static void MypageMap()
	{
		GameObject mission = Obj("mission");
		mission.SetActive(false);
		var map = mission.AddComponent<UIScenarioHandler>();
		map.root = mission.transform;
		map.areaPrefab = Resources.Load<GameObject>("Prefabs/AreaItem");
		map.subAreaPrefab = Resources.Load<GameObject>("Prefabs/SubAreaItem");
		Obj(Obj(Obj(mission, "areaRoot"), "areaScroll", typeof(UIScrollView)), "areaList", typeof(UIGrid));
		Obj(Obj(Obj(mission, "subAreaRoot"), "subAreaScroll", typeof(UIScrollView)), "subAreaList", typeof(UIGrid));
		Obj(mission, "mapRoot", typeof(MapHandler)).SetActive(false);
		Obj(mission, "scenarioGroupObj").SetActive(false);
	}
}
