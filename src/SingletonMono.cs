/*
 * Gives each component type T one static instance. The first Instance read searches the scene for
 * a T, and if there is none it builds a GameObject named "[@TypeName]" and adds a T to it.
 */
using UnityEngine;

public class SingletonMono <T> : MonoBehaviour  where T : MonoBehaviour
{
    private static T singleton;

    public static bool IsInstanceValid()
    {
        return singleton != null;
    }
    private void Reset()
    {
        this.gameObject.name = typeof(T).Name;
    }
    public static T Instance
    {
        get
        {
            if (singleton == null)
            {
                singleton = (T) FindObjectOfType(typeof(T));

                if (singleton == null)
                {
                    GameObject singletonObject = new GameObject();
                    singletonObject.name = "[@" + typeof(T).Name + "]";

                    singleton = singletonObject.AddComponent<T>();
                }
            }

            return singleton;
        }
    }

    /// <summary>
    /// Clears the static reference only when called on the instance it holds, so the next Instance
    /// read searches or creates again.
    /// </summary>
    protected void Destroy ()
    {
        if (singleton == this) {
            singleton = null;
        }
    }
}
