/*
 * Gives each component type one instance, found or created on first use, that persists across
 * scene loads.
 */
using UnityEngine;

// ############################################################
// Controller Singleton Behaviour
// 
// IMPORTANT: This class inherits MonoBehaviour, and is attached to some GameObject.
// This means that after being attached to some GameObject, it will be visible in the
// Inspector pane. No need to change the values, as the class adds functionality, and
// it is easier to extend.
// ############################################################
public class MonoBehaviourSingleton<TSelfType>: MonoBehaviour where TSelfType: MonoBehaviour
{
    // ############################################################
    // Variables
    // ############################################################
	#region Variables
    static TSelfType m_Instance = null;
	#endregion Variables
        
    // ############################################################
    // Public Properties
    // ############################################################
	#region Public Properties
    public static TSelfType Instance
    {
        get
        {
            // Unity's overloaded null check also treats a destroyed instance as null, so the
            // lookup runs again after destruction.
            if (m_Instance == null)
            {
                // An instance already in a scene is adopted first; a new GameObject named after
                // the type is created only when none exists.
                m_Instance = (TSelfType)FindObjectOfType(typeof(TSelfType));
                
                if (m_Instance == null)
                {   
                    m_Instance = new GameObject(typeof(TSelfType).Name).AddComponent<TSelfType>();
                }
                // Marks the object to outlive scene loads, whether it was adopted or created; the
                // static field is separate for each TSelfType.
                DontDestroyOnLoad(m_Instance.gameObject);
            }
            
            return m_Instance;
        }
    }
	#endregion Public Properties

    // END MonoBehaviourSingleton Class
}
