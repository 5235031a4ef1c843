/*
 * Drives the scenario map. Choosing a scenario group fills the area list with its unlocked areas,
 * choosing an area fills the sub-area list with SubAreaItemUI rows, and Back or Escape steps out
 * again. Both lists are rebuilt from scratch on each selection. During the scenario tutorial the
 * back buttons are disabled and the tutorial arrow is shown, so Escape cannot leave the flow.
 * Start must run before the grids or the group list are used.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIScenarioHandler : SingletonMono<UIScenarioHandler>
{
    public GameObject areaPrefab;
    public GameObject subAreaPrefab;
    public Transform root;

    public GameObject areaRoot;
    public GameObject subAreaRoot;
    public GameObject mapRoot;

	public MapHandler mapHandler;

    public UILabel lblAreaName;

    public Transform areaList;
    public Transform subAreaList;

    UIGrid areaGrid;
    UIGrid subAreaGrid;

	public GameObject scenarioGroupObj;
	public GameObject tutArrow;

    public ScenarioGroup CurrentScenarioGroup { get; set; }
    public Area CurrentArea { get; set; }
    public SubArea CurrentSubArea { get; set; }

    private List<ScenarioGroup> scenarioGroup;
    private int curScenario = 0;
    public UIButton back;
    public UIButton backArea;
    public bool showing = false;

    void Start()
    {
        showing = true;
        areaGrid = areaList.GetComponent<UIGrid>();
        subAreaGrid = subAreaList.GetComponent<UIGrid>();
        scenarioGroup = ScenarioService.GetAllScenarioGroup();

    }

    void Update()
    {
        // Escape goes to Mypage when the main back button is enabled, otherwise returns to the
        // area list when the area back button is enabled, and does nothing if both are disabled.
        if (Input.GetKeyDown(KeyCode.Escape) && showing)
        {
            if (back.isEnabled)
            {
                Mypage();
            }
            else if (backArea.isEnabled)
            {
                ShowAreaList();
            }
        }
    }

	public void NextGroup()
	{
		scenarioGroupObj.SetActive(true);
	}

    public void SetAreaName(string name)
    {
        lblAreaName.text = name;
    }

    public void SelectScanarioGroup(long groupId)
	{
        List<Area> areas = ScenarioService.GetAllUnlockedArea(groupId);
		RemoveUnusedGirdTrans(areaGrid, areas.Count);
		
		ShowAreaList();

        // Rows are created from the last list entry to the first.
        for (int i = areas.Count - 1; i >= 0; i-- )
        {
            Area area = areas[i];
            Transform areaTrans = NGUITools.AddChild(this.areaList.gameObject, areaPrefab).transform;
            areaTrans.gameObject.name = area.Id.ToString();
            areaGrid.AddChild(areaTrans);

            AreaItemUI areaItem = areaTrans.GetComponent<AreaItemUI>();
            areaItem.Show(area);
        }

		// Resets the current sub-area to the service default whenever a group is chosen.
		CurrentSubArea = ScenarioService.GetDefaultSubArea();
		FocusToItem(areaGrid, 0);

		// Only groups 1 and 4 show and refresh the map.
		if (groupId == 1 || groupId == 4)
		{
			mapRoot.SetActive(true);
			mapHandler.RefreshMap();
		}
		else
		{
			mapRoot.SetActive(false);
		}
    }

    public void SelectArea(long areaId)
    {
        List<SubArea> subAreas = ScenarioService.GetAllUnlockedSubArea(areaId);
		RemoveUnusedGirdTrans(subAreaGrid, subAreas.Count);
		
        ShowSubAreaList();

        for (int i = subAreas.Count - 1; i >= 0; i--)
        {
            SubArea subAreaData = subAreas[i];
            Transform subAreaTrans = NGUITools.AddChild(this.subAreaList.gameObject, subAreaPrefab).transform;
            subAreaTrans.gameObject.name = subAreaData.Id.ToString();
            subAreaGrid.AddChild(subAreaTrans);

            SubAreaItemUI subAreaItem = subAreaTrans.GetComponent<SubAreaItemUI>();
            // i is the row's position in the unlocked list, which SubAreaItemUI shows as its
            // number.
            subAreaItem.Show(subAreaData, i);
        }

        FocusToItem(subAreaGrid, 0);
    }
	
	public void RemoveUnusedGirdTrans(UIGrid grid, int transNum)
	{
		for (int i = 0; i < grid.transform.childCount; i++)
		{
			// Every child is destroyed. Destroy takes effect at the end of the frame, so the old
			// rows still exist while the caller adds the new ones.
			Destroy(grid.transform.GetChild(i).gameObject);
		}
	}

    public void ShowAreaList()
    {
        showing = true;
		if (TutorialController.CurrentType == TutorialType.SCENARIO)
		{
			tutArrow.SetActive(true);
			back.isEnabled = false;
		}
		else
		{
			tutArrow.SetActive(false);
		}
        subAreaRoot.SetActive(false);
        areaRoot.SetActive(true);
        mapHandler.StopFX();
    }

    public void ShowSubAreaList()
    {
        showing = true;
		if (TutorialController.CurrentType == TutorialType.SCENARIO)
		{
			backArea.isEnabled = false;
			tutArrow.SetActive(true);
		}
		else
		{
			tutArrow.SetActive(false);
		}
        areaRoot.SetActive(false);
        subAreaRoot.SetActive(true);
    }

    public void HideAreaList()
    {
        areaRoot.SetActive(false);
    }

    public void Hide()
    {
        root.gameObject.SetActive(false);
    }

	public void SelectScenarioGroupTutorial()
	{
		this.SelectScanarioGroup(0);
	}
	public void SelectScenarioGroup1()
	{
		this.SelectScanarioGroup(1);
	}
	
	public void SelectScenarioGroup2()
	{
		this.SelectScanarioGroup(2);
	}
	
	public void SelectScenarioGroup3()
	{
		this.SelectScanarioGroup(3);
	}

    public void FocusToItem(UIGrid grid, int index)
    {
        // Resets the enclosing scroll view to its start position.
        var scrollView = grid.GetComponentInParent<UIScrollView>();
        scrollView.ResetPosition();
    }

    public void NextScenarioGroup()
    {
        // The index wraps around: with 4 groups, Next from 3 gives 0 and Previous from 0 gives 3.
        if(curScenario < (scenarioGroup.Count - 1))
        {
            curScenario++;
        }
        else
        {
            curScenario = 0;
        }
    }

    public void PreviousScenarioGroup()
    {
        if(curScenario > 0)
        {
            curScenario--;
        }
        else
        {
            curScenario = scenarioGroup.Count - 1;
        }
    }

    public void Mypage()
	{
        showing = false;
        mapRoot.SetActive(false);
        // Back from the group selection panel only closes it; otherwise control passes to
        // PanelManager's Mypage.
        if (scenarioGroupObj.activeSelf)
        {
			scenarioGroupObj.SetActive(false);
        }
        else
        {
            PanelManager.Instance.Mypage();
        }
    }
}
