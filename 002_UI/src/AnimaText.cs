/*
 * Moves its object left at speed units per second and jumps it back to maxx once x drops below
 * minx, giving a looping scroll.
 */
using UnityEngine;

/// <summary>
/// 物品动画显示文字移动
/// </summary>
public class AnimaText : MonoBehaviour {

    public float speed = 5.0f;
    public float minx = 10f;
    public float maxx = 100f;	



	void Start () {
        
	}
	
    void Update() {
        Vector3 _v = transform.localPosition;
        // Time.deltaTime keeps the pace frame-rate independent: at speed 5 and 60 fps each frame
        // moves about 0.083 units.
        _v.x = _v.x - speed * Time.deltaTime;
        if (_v.x < minx)
        {
            _v.x = maxx;
        }
        transform.localPosition = _v;
    }
}
