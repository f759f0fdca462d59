/*
 * A component that hides its own GameObject when OnAnimationFinish is called.
 */
using UnityEngine;

public class SkillEffectTips : MonoBehaviour {

	public SkillEffectTips () {
	
	}
	 public void OnAnimationFinish()
	 {
         gameObject.SetActive(false);
	 }
}
