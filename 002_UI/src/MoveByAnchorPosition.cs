using UnityEngine;

/// <summary>
/// Copies the target's world position every frame; rotation and scale are not followed. With no
/// target set, the object stays where it is.
/// </summary>
public class MoveByAnchorPosition : MonoBehaviour {

    public Transform FollowObj;
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        if (null != FollowObj)
        {
            transform.position = FollowObj.position;
        }
	}
}
