using UnityEngine;

/// <summary>
/// Each frame, shows grid children within a set number of cells of the scroll panel's origin and
/// hides the rest. Init must run before the first Update, since it finds the parent UIScrollView
/// and records the children; children added later are not tracked.
/// </summary>
public class UIGridRenderer : MonoBehaviour {
	private UIScrollView mDrag;
	public int childsInvolved = 3;
	public bool isHorizontalScrollview = false;
	Transform[] items;
	float maxOffset;
	
	
	
	public void Init()
	{
		mDrag = transform.parent.gameObject.GetComponent<UIScrollView>();
		UIGrid grid = GetComponent<UIGrid>();
		if (grid == null)
		{
			// Without a UIGrid there is no cell size, so the component removes itself.
			Destroy(this);
			return;
		}
		
		if (isHorizontalScrollview)
		{
			maxOffset = grid.cellWidth * childsInvolved;
		}
		else
		{
			maxOffset = grid.cellHeight * childsInvolved;
		}
		
		items = new Transform[transform.childCount];
	    for (int i = 0; i < transform.childCount; i++)
	    {
	        items[i] = transform.GetChild(i);
	    }
	}
	
	void Update () {
		if(mDrag.panel == null)
		{
			return;
		}
		
		Transform panelTransform = mDrag.panel.cachedTransform;
		Vector3 position = panelTransform.localPosition;
		
		for( int i = 0, imax=items.Length; i<imax; ++i)
		{
			if(items[i] == null)
			{
				continue;
			}

			float diff = 0;
			if (isHorizontalScrollview)
			{
				diff = Mathf.Abs(position.x + items[i].localPosition.x);
			}
			else
			{
				diff = Mathf.Abs(position.y + items[i].localPosition.y);
			}
			// With cellHeight 100 and childsInvolved 3, maxOffset is 300: an item 250 from the
			// origin gives a ratio of 0.17 and stays shown, while one 300 away gives 0 and is
			// hidden.
			float ratio = 1 - (diff / maxOffset) ;
			
			if(ratio>0)
			{
				if(items[i].gameObject.activeSelf == false)
				{
					NGUITools.SetActive(items[i].gameObject, true);
				}
			}
			else
			{
				if(items[i].gameObject.activeSelf == true)
				{
					NGUITools.SetActive(items[i].gameObject, false);	
				}
			}
		}
	}
}
