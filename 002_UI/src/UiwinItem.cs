/*
 * Animates an experience bar and toggles star icons. ExpFromTo tweens linearly from one value to
 * another over 3 seconds, and iTween calls UpdateExp by name on each step.
 */
using UnityEngine;

public class UiwinItem : MonoBehaviour {
    public UILabel LevelLbl;
    public GameObject[] stars;
    public GameObject levelUpEffect;
    public UISlider expSlider;



    public void ExpFromTo(float from,float to)
    {
        iTween.ValueTo(gameObject,iTween.Hash("from", from, "to", to, "time", 3.0f, "onupdate", "UpdateExp", "easetype", iTween.EaseType.linear));
    }
    public void UpdateExp(float exp)
    {
        if(expSlider!=null)
        {
            expSlider.value = exp;
        }
    }


    void Start () {
	
	}
	
	void Update () {
	
	}


    /// <summary>
    /// All stars are turned off first, then the first num are turned on; for example, 2 lights
    /// stars[0] and stars[1].
    /// </summary>
    public void SetStars(int num)
    {
        for(int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(false);
        }
        for(int x= 0;x<num;x++)
        {
            stars[x].SetActive(true);
        }
    }
}
