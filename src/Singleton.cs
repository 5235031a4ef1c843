/*
 * Creates one T with its parameterless constructor the first time Instance is read, then keeps
 * returning that same object.
 */
using UnityEngine;

public abstract class Singleton<T> where T : new()  
{
    private static T instance;
    protected Singleton () {}
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T ();
            }
            return instance;
        }
    }
}
