using UnityEngine;

/// <summary>
/// Moves the object along x at a speed given in units per second and wraps it around between minX
/// and maxX.
/// </summary>
public class Move : UnityEngine.MonoBehaviour
{
	public float minX;
	public float maxX;
	public float speed = 0;
	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		// Scaling by deltaTime keeps the speed the same at any frame rate. A negative speed moves
		// the object left.
		Vector3 pos = new Vector3(transform.position.x + Time.deltaTime * speed, transform.position.y, transform.position.z);
		if(pos.x > maxX)
		{
			// Overshooting the right edge wraps to minX, and the overshoot is dropped. For
			// example, with minX -5 and maxX 5, moving to 5.3 lands at -5.
			pos.x = minX;
		}

		// Checked after the right-edge wrap. If minX is greater than maxX, the first wrap also
		// triggers this check and the position flips to maxX.
		if(pos.x < minX)
		{
			pos.x = maxX;
		}

        transform.position = pos;
	}
}
