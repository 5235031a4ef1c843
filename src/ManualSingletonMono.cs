/*
 * Instance stays null until a T component's Awake runs. The first one to wake claims it, later
 * ones leave it alone, and destroying the holder clears it. Nothing is ever created on demand.
 */
using UnityEngine;

public class ManualSingletonMono <T> : MonoBehaviour  where T : MonoBehaviour
{
    public static T Instance {
        get;
        private set;
    }

    private void Reset()
    {
        this.gameObject.name = typeof(T).Name;
    }

    protected virtual void Awake() 
    {
        if (Instance == null) {
            Instance = this as T;
        }
    }

    protected void OnDestroy () {
        if (Instance == this) {
            Instance = null;
        }
    }
}
