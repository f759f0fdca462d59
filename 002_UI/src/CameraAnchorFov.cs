/*
 * Component holding a single public field-of-view value for other code to read.
 */
using UnityEngine;

public class CameraAnchorFov : MonoBehaviour
{
	public float fov;

	public CameraAnchorFov()
	{
	}
}
