/*
 * Lazily finds an active loaded T, caches it in a per-type static field and returns it, or null if
 * none exists.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T instance;
    public static T Instance
    {
        get
        {
            if(instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
                if(instance == null)
                {
                }
            }

            return instance;
        }
    }
}
