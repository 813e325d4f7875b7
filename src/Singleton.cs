/*
 * Finds and caches the scene's first object of type T on demand, and returns null when there is
 * none.
 */
using UnityEngine;

public abstract class Singleton<T> : MonoBehaviour where T : Object
{
    private static T mInstance;
    public static T Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<T>();
            }
            return mInstance;
        }
    }
}
