/*
 * Resolves the static T like SingletonMono. When no T exists in the scene, it instantiates the
 * GUIManager prefab from Resources and takes the T component from that copy.
 */
using UnityEngine;

public class SingletonMonoUIManager <T> : MonoBehaviour  where T : MonoBehaviour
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
                    GameObject guiManager = Instantiate(Resources.Load("Prefabs/Dialogs/GUIManager")) as GameObject;
                    
                    // Renamed so the copy does not keep Unity's "(Clone)" suffix that Instantiate
                    // adds.
                    guiManager.name = "GUIManagerIns"; 
                    SingletonMonoUIManager<T>.singleton = guiManager.GetComponent<T>();
                }
            }
            
            return singleton;
        }
    }
}
