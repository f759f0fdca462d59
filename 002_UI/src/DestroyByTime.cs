using UnityEngine;

[System.Serializable]
public class DestroyByTime : MonoBehaviour
{
	float startTime;
	public float duation = 1.0f;


	void Start ()
	{
		startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Removes the whole GameObject. Scaled time is used, so a pause at timeScale 0 delays it.
		if(Time.time - startTime > duation)
			Destroy(gameObject);
	}
}
