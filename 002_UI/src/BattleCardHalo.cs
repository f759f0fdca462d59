/*
 * Each frame, eases the duration of the TweenRotation on the same object: ToSin pulls it quickly
 * toward 1 second, ToCos slowly back toward 5, and any other value leaves it.
 */
using UnityEngine;

public class BattleCardHalo : MonoBehaviour
{
	/// <summary>
	/// 旋转的类型
	/// </summary>
	public RotationEnum m_rotationEnum;

	private TweenRotation _tr;

	private float _duration =5;

	private float _durationRever =1;
	void Start ()
	{
		_tr =	gameObject.GetComponent<TweenRotation> ();
		_tr.duration =_duration;
	}

	void Update ()
	{
		if(m_rotationEnum == RotationEnum.ToSin)
		{
			_duration = Mathf.Lerp(_duration,1,0.1f);
			_tr.duration =_duration;
		}
		else if(m_rotationEnum == RotationEnum.ToCos)
		{
			_duration = Mathf.Lerp(_duration,5,0.02f);
			_tr.duration =_duration;
		}
	}
}
