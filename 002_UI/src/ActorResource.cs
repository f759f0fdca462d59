/// <summary>
/// Actor资源
/// </summary>
public class ActorResource : AssemblyResource
{
	/// <summary>
	/// Created by ResourceStorage for Actor entries; all loading behaviour comes from
	/// AssemblyResource.
	/// </summary>
	public ActorResource()
	{
        
	}
	
}
