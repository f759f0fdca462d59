/*
 * Component that calls operFunc once, on the first frame more than delay seconds after Start, and
 * then removes itself.
 */
using UnityEngine;

public class DelayOperation : MonoBehaviour
{
	public delegate void OperFunc();

	public OperFunc operFunc;
	public float delay;
	public float startTime;

	public DelayOperation()
	{
	}

	void Start()
	{
		startTime = Time.time + delay;
	}

	void Update()
	{
		if (Time.time > startTime)
		{
			operFunc();
			Destroy(this);
		}
	}
}
