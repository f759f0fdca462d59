using UnityEngine;

/// <summary>
/// A script with one instance for the whole game. me finds it in the scene, or makes an object
/// named after T holding it, kept over scene loads.
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T this_obj;

    public static T me
    {
        get
        {
            if (this_obj == null)
            {
                T[] found = FindObjectsOfType<T>();
                if (found.Length > 0)
                {
                    this_obj = found[0];
                }
                else
                {
                    GameObject obj = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(obj);
                    this_obj = obj.AddComponent<T>();
                }
            }
            return this_obj;
        }
    }
}

/// <summary>
/// A script with one instance that the scene holds: me is the instance that woke first (or the
/// one found in the scene); nothing is made when there is none.
/// </summary>
public class SingletonMonoBehaviourNoCreate<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T this_obj;

    public static T me
    {
        get
        {
            if (this_obj == null)
            {
                T[] found = FindObjectsOfType<T>();
                if (found.Length > 0)
                {
                    this_obj = found[0];
                }
            }
            return this_obj;
        }
    }

    protected virtual void Awake()
    {
        if (this_obj == null || this_obj == this)
        {
            this_obj = this as T;
            Init();
        }
    }

    /// <summary>
    /// Sets the instance up; runs once, when it wakes.
    /// </summary>
    protected virtual void Init()
    {
    }
}
