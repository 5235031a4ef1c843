/*
 * Applies a per-dialog layer, looked up in an editable list, to a dialog and all its children.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIManagerLayerEditor : MonoBehaviour {
	public int defaultLayer = -100;
	
	[System.Serializable]
	public class LayerData
	{
		public DialogName dialogName;
		public int layer;
	}
	public List<LayerData> layerList = new List<LayerData>();
	
	/// <summary>
	/// The last matching entry wins; a result of zero or less, such as the initial default of -100,
	/// leaves the layers unchanged.
	/// </summary>
	public void SetLayer(GameObject dialogObj, DialogName dlName) {
		int layer = defaultLayer;
		for (int i = 0; i < layerList.Count; i++) {
			if (dlName == layerList[i].dialogName) {
				layer = layerList[i].layer;
			}
		}
		if (layer > 0) {
			GameObjectUtils.SetLayerRecursively(dialogObj, layer);
		}
	}
}
