 
 
/// <summary>
/// Make a singleton Script
/// </summary>
[System.Serializable]
public class Singleton<T> where T : class, new()
{
    private static T this_obj;
 
    /// <summary>
    /// Creates the instance lazily on first read. Assigning through the setter replaces it, and
    /// assigning null makes the next read build a fresh one.
    /// </summary>
    public static T me
    {
        get
        {
            if (this_obj == null)
            {
                CreateInstance();
            }
            return this_obj;
        }
 
        set { this_obj = value; }
    }
 
    public static void CreateInstance()
    {
        if (this_obj != null) return;
        this_obj = new T();
 
    }
 
    public static void ReleaseInstance()
    {
        this_obj = default(T);
 
        this_obj = null;
 
    }
}
