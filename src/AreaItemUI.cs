/*
 * An area list entry: Show keeps its area and name, and a click passes that area to the scenario
 * map.
 */
using UnityEngine;

public class AreaItemUI : MonoBehaviour
{
	private Area areaData = null;

	public UILabel lblName;

    public void Show(Area area)
    {
        areaData = area;
		lblName.text = area.Name;
    }

    /// <summary>
    /// Show must run first, since this reads the area it stored.
    /// </summary>
    void OnClick()
    {
		UIScenarioHandler.Instance.CurrentArea = areaData;
		UIScenarioHandler.Instance.SetAreaName(areaData.Name);
		UIScenarioHandler.Instance.SelectArea(areaData.Id);
    }
}
