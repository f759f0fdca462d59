/*
 * Plays two clips with a delay. After Begin, Update counts time and plays the first clip once
 * startTime has passed. Once start plus duration has passed, it cross-fades to the second clip and
 * removes this component.
 */
using UnityEngine;

public class ModelPlayAnimation : MonoBehaviour {
	private string aniBegin;
	private string aniEnd;

	private bool beginStart = false;
	private float startTime;
	private float endTime;
	private float timeCount;
	private Animation pAni;

	void Start () {
		pAni = gameObject.GetComponent<Animation>();
	}
	
	void Update () {
		if(!beginStart)
			return;

		timeCount += Time.deltaTime;
		// Play is called on every frame past startTime until the end time is reached.
		if (timeCount > startTime)
		{
			AnimationState state = pAni[aniBegin];
			if (state != null)
			{
				pAni.Play(aniBegin);
			}
		}
		if (timeCount > endTime)
		{
			AnimationState state = pAni[aniEnd];
			if (state != null)
			{
				pAni.CrossFade(aniEnd);
			}

			Destroy(this);
		}

	}

	public void Begin(string p1, string p2, float start ,float duration)
	{
		this.aniBegin = p1;
		this.aniEnd = p2;
		this.beginStart = true;
		this.startTime = start;
		this.timeCount = 0;
		this.endTime = startTime + duration;

	}
}
