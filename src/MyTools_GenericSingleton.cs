/*
 * Provides a generic singleton base for MonoBehaviours: `Instance` lazily finds an existing object
 * of type `T` in the scene. `Awake` keeps the first registered object and destroys the whole
 * GameObject of any duplicate.
 */
using UnityEngine;

public class MyTools_GenericSingleton<T> : MonoBehaviour
    where T : Component
{
    private static T instance;
    public bool singletonDestroyOnLoad = false;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();

            }
            return instance;
        }
    }

    public virtual void Awake()
    {
        // If the getter already found this very object, the second test keeps it rather than
        // destroying it. Only root objects are made persistent, unless `singletonDestroyOnLoad` is
        // set.
        if (instance == null || instance == this as T)
        {
            instance = this as T;
            if(!singletonDestroyOnLoad && transform.parent == null) DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
