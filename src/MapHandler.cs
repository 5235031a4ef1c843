/*
 * The scenario map shown for groups 1 and 4: RefreshMap plays its effect, StopFX stops it.
 */
using UnityEngine;

public class MapHandler : MonoBehaviour
{
    public GameObject fx;

    public void RefreshMap()
    {
        fx.SetActive(true);
    }

    public void StopFX()
    {
        fx.SetActive(false);
    }
}
