// Stand-in for the NGUI user-interface library (widgets, panels, grids, NGUITools): a stand-in that keeps
// the values the game sets and reads back; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIRect : MonoBehaviour
{
	public class AnchorPoint
	{
		public int absolute;
	}

	public AnchorPoint leftAnchor = new AnchorPoint();

	public Transform cachedTransform { get { return transform; } }
}

public class UIWidget : UIRect
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;
	public bool hideIfOffScreen;

	public bool isVisible { get { return enabled && gameObject.activeInHierarchy && color.a > 0.001f; } }

	public virtual void MakePixelPerfect() { }
}

public static class NGUIText
{
	public enum Alignment { Automatic, Left, Center }
}

public class UILabel : UIWidget
{
	public enum Effect { None, Outline }

	public string text = "";
	public NGUIText.Alignment alignment;
	public Effect effectStyle;
	public Color effectColor = Color.black;
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIPanel : UIRect
{
	public float alpha = 1f;
	public int depth;
	public int sortingOrder;
}

public class UIProgressBar : MonoBehaviour
{
	float mValue = 1f;

	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public Sprite normalSprite2D;
}

public class UIInput : MonoBehaviour
{
	public string value = "";
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow;

	// Children in one row, a cell apart, as NGUI's default horizontal grid with no line limit.
	public virtual void Reposition()
	{
		repositionNow = false;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			t.localPosition = new Vector3(i * cellWidth, 0f, t.localPosition.z);
		}
	}

	public void AddChild(Transform trans)
	{
		trans.parent = transform;
		Reposition();
	}

	protected void Update()
	{
		if (repositionNow) Reposition();
	}
}

public class UIScrollView : MonoBehaviour
{
	public delegate void OnDragNotification();

	public OnDragNotification onMomentumMove;

	public UIPanel panel { get { return GetComponentInParent<UIPanel>(); } }

	public void ResetPosition() { }
}

public class UICamera : MonoBehaviour
{
	// The object whose button was pressed last, and where the press landed; the host sets them.
	public static GameObject selectedObject;
	public static Vector3 lastWorldPosition;
}

public class UIForwardEvents : MonoBehaviour
{
	public GameObject target;

	// Sends the click it receives on to its target while it is enabled.
	void OnClick()
	{
		if (enabled && target != null) target.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIAnchor : MonoBehaviour
{
	public Vector3 autoScaleSmall = Vector3.one;
	public Vector3 autoScaleNormal = Vector3.one;
}

public class UIDrawCall : MonoBehaviour
{
	public static void ReleaseInactive() { }
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		if (go != null && parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static void Destroy(Object obj)
	{
		if (obj != null) Object.Destroy(obj);
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	// A live camera on that layer, else any live camera, else null.
	public static Camera FindCameraForLayer(int layer)
	{
		Camera any = null;
		foreach (Camera cam in Object.FindObjectsOfType<Camera>())
		{
			if (cam.gameObject.layer == layer) return cam;
			if (any == null) any = cam;
		}
		return any;
	}
}
