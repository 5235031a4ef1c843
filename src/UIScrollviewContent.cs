using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Marks the listed widgets to hide when off screen; then, whenever the scroll view moves under
/// momentum, it enables or disables each widget's children to match that widget's visibility.
/// </summary>
public class UIScrollviewContent : MonoBehaviour {

	private UIScrollView scroll;
	public List<UIWidget> childs = new List<UIWidget>();
	
	// Use this for initialization
	void Start () {
	
		scroll = this.GetComponent<UIScrollView>();
		
		foreach (var widget in childs)
		{
			widget.hideIfOffScreen = true;
		}
		
		// Assigning rather than adding replaces any handler already set on onMomentumMove.
		scroll.onMomentumMove = new UIScrollView.OnDragNotification(UpdateContent);
	}
	
	void UpdateContent()
	{
		foreach (var widget in childs)
		{
			if (widget.isVisible)
			{
				for (int i = 0; i < widget.transform.childCount; i++)
				{
					widget.transform.GetChild(i).gameObject.SetActive(true);
				}
			}
			else
			{
				for (int i = 0; i < widget.transform.childCount; i++)
				{
					widget.transform.GetChild(i).gameObject.SetActive(false);
				}
			}
		}
	}
}
