/*
 * Describes a bullet: its caster and target anchor names, its track and bullet types, the property
 * it affects with a value, its model and its duration.
 */
namespace BattleClient
{
	using UnityEngine;

	public class BulletData
	{	
		public string casterAnchor;
		public string targetAnchor;
		public BulletTrackType	trackType;
		public BulletType		bulletType;
        
		public BattleInterface.RoleProperty EffectProperty { get; set; }
        
		public float EffectValue { get; set; }

        
		public string Model { get; set; }

        
		public float Duation { get; set; }
	}
}
