/// <summary>
/// 场景资源
/// </summary>
public class LevelResource : AssemblyResource
{
    /// <summary>
    /// Created by ResourceStorage for Level entries; all behaviour is inherited.
    /// </summary>
    public LevelResource()
    {
        
    }
}
