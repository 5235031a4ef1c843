/*
 * Debug helper that waits two seconds after start, then logs the name of any UIWidget sitting on
 * the same object as a UIPanel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CheckMe : MonoBehaviour {

    IEnumerator Start() 
    {
        yield return new WaitForSeconds(2f);
        UIPanel[] panels = (UIPanel[])FindObjectsOfType(typeof(UIPanel));

        foreach(UIPanel panel in panels)
        {
            UIWidget widget= panel.GetComponent<UIWidget>();
            if(widget != null)
                Logger.d(widget.name);
        }
    }

}
