/*
 * Switches the Mypage panels: the scenario map (mission), the drum and the footer.
 */
using UnityEngine;

public class PanelManager : SingletonMono<PanelManager>
{
    // The scenario map panel (UIScenarioHandler's root).
    public GameObject mission;
    // The drum (MypageManager.drumObj).
    public GameObject drum;
    // The footer (FooterHandler's object).
    public GameObject footer;

    /// <summary>
    /// Back from the map to the home view.
    /// </summary>
    public void Mypage()
    {
        mission.SetActive(false);
        ShowDrum();
    }

    public void ShowMission()
    {
        mission.SetActive(true);
        HideDrum();
    }

    public void ShowDrum()
    {
        drum.SetActive(true);
    }

    public void HideDrum()
    {
        drum.SetActive(false);
    }

    public void ShowFooter()
    {
        footer.SetActive(true);
    }

    public void HideFooter()
    {
        footer.SetActive(false);
    }
}
