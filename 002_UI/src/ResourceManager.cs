using UnityEngine;

/// <summary>
/// Loads an asset of the client's resources by its path under the resources root (the effects,
/// textures and pictures the panels and the battle show); null when there is none.
/// </summary>
public class ResourceManager : Singleton<ResourceManager>
{
    public T Load<T>(string strPath) where T : Object
    {
        return Resources.Load<T>(strPath);
    }
}
