using UnityEngine;

/// <summary>
/// On start, picks one of three preset positions, scales and cell sizes from the screen's
/// height-to-width ratio and lays out the UIGrid on the same object with them. Nothing happens
/// without that UIGrid.
/// </summary>
public class UIRatioGrid : MonoBehaviour {
	private UIGrid grid;
	
	[Header("Scale of Grid (iphone5/4/ipad)")]
	public Vector3 iPadScale 	= Vector3.one;
	public Vector3 iPhone4Scale = Vector3.one;
	public Vector3 iPhone5Scale = Vector3.one;
	
	[Header("Position of Grid (iphone5/4/ipad)")]
	public Vector3 iPadPos;
	public Vector3 iPhone4Pos;
	public Vector3 iPhone5Pos;
	
	public float iPadH;
	public float iPhone4H;
	public float iPhone5H;
	
	public float iPadV;
	public float iPhone4V;
	public float iPhone5V;
	
	
	void Start ()
	{
		if (grid == null)
		{
			grid = this.GetComponent<UIGrid>();
		}
		
		if (grid != null)
		{
			// Height over width: 2048x1536 gives 1.33 and takes the first set, 960x640 gives 1.5
			// and the second, 1136x640 gives 1.78 and the third.
			float screenRatio = (float)Screen.height / (float)Screen.width;
			if (screenRatio <= 1.34f)
			{
				transform.localPosition = iPadPos;
				grid.cellHeight 		= iPadH;
				grid.cellWidth 			= iPadV;
				transform.localScale = iPadScale;
			}
			else if (screenRatio <= 1.50f)
			{
				transform.localPosition = iPhone4Pos;
				grid.cellHeight 		= iPhone4H;
				grid.cellWidth 			= iPhone4V;
				transform.localScale = iPhone4Scale;
			}
			else
			{
				transform.localPosition = iPhone5Pos;
				grid.cellHeight 		= iPhone5H;
				grid.cellWidth 			= iPhone5V;			
				transform.localScale = iPhone5Scale;
			}
			
			grid.repositionNow = true;
			grid.Reposition();
		}
	}
}
