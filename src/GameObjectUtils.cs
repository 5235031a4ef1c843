/*
 * GameObject helpers: load a prefab from Resources under a parent, set a layer on a whole tree.
 */
using UnityEngine;

public class GameObjectUtils
{
    /// <summary>
    /// Instantiates the prefab at the Resources path under parent, keeping the prefab's local
    /// position, rotation and scale. Null when there is no such prefab.
    /// </summary>
    public static GameObject LoadGameObject(Transform parent, string path)
    {
        GameObject prefab = Resources.Load(path) as GameObject;
        if (prefab == null)
        {
            return null;
        }
        GameObject obj = (GameObject)Object.Instantiate(prefab);
        Transform t = obj.transform;
        Vector3 position = t.localPosition;
        Quaternion rotation = t.localRotation;
        Vector3 scale = t.localScale;
        t.parent = parent;
        t.localPosition = position;
        t.localRotation = rotation;
        t.localScale = scale;
        return obj;
    }

    public static void SetLayerRecursively(GameObject obj, int layer)
    {
        obj.layer = layer;
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            SetLayerRecursively(obj.transform.GetChild(i).gameObject, layer);
        }
    }
}
