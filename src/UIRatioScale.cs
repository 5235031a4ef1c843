/*
 * Sets this object's scale from three height-to-width ratio bands and, for the two narrower bands,
 * also shifts its position. Scale runs on Start and may be called again.
 */
using UnityEngine;

public class UIRatioScale : MonoBehaviour {
	public float scaleIPhone4;
	public float scaleIPad;
	public float scaleIPhone5;
	public float scaleNexus7;
	
	public float xOffsetIPad;
	public float yOffsetIPad;
	
	public float xOffsetIPhone4;
	public float yOffsetIPhone4;
	
	public float xOffsetNexus7;
	public float yOffsetNexus7;
	// Use this for initialization
	void Start () {
		Scale();
	}
	
	public void Scale()
	{
		float screenRatio = (float)Screen.height / (float)Screen.width;
		// Offsets add to the current local position, so each call to Scale shifts the object
		// again.
		if (screenRatio <= 1.34f)//960/720 : ipad
		{
			transform.localScale = new Vector3(scaleIPad, scaleIPad, 1);
			transform.localPosition = new Vector3 (transform.localPosition.x + xOffsetIPad, 
				transform.localPosition.y + yOffsetIPad, transform.localPosition.z);
		}
		else if (screenRatio <= 1.50f)// 960 / 640 :iphone4
		{
			// Ratios above 1.34 and up to 1.52 use the Nexus7 scale and y offset; 1.5, from a
			// 960x640 screen, lands here.
			transform.localScale = new Vector3(scaleNexus7, scaleNexus7, 1);
			transform.localPosition = new Vector3 (transform.localPosition.x, 
			transform.localPosition.y + yOffsetNexus7, transform.localPosition.z);

		}
		else if (screenRatio <= 1.52f)// nexus7
		{
			transform.localScale = new Vector3(scaleNexus7, scaleNexus7, 1);
			transform.localPosition = new Vector3 (transform.localPosition.x, 
			transform.localPosition.y + yOffsetNexus7, transform.localPosition.z);
		}
		else
		{
			transform.localScale = new Vector3(scaleIPhone5, scaleIPhone5, 1);
		}
	}
}
