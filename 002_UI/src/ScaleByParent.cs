/*
 * Keeps each child particle system's start size proportional to the parent's x scale: Start
 * records every system's initial start size once, and each Update multiplies that recorded size by
 * the parent's current localScale.x.
 */
using UnityEngine;
using Client;
public class ScaleByParent : MonoBehaviour {
	private ParticleSystem[] particles;
	private float[] testIndex;
	private Transform parentTrs;
	private float scaleIndex=0;
	void Start () {
		particles=this.gameObject.GetComponentsInChildren<ParticleSystem> ();
		testIndex=new float[particles.Length];
		parentTrs = this.gameObject.transform.parent;
		for (int i=0;i<particles.Length;i++) {
			testIndex[i]=particles[i].startSize;
		}
	}
	void Update () {

	    for (int j = 0; j < particles.Length; j++)
	    {
	        particles[j].startSize = testIndex[j]*parentTrs.localScale.x;
	        
	    }
    }
}
