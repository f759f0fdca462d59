using UnityEngine;

/// <summary>
/// Holds a slot position and an icon texture for a reward entry; it has no behaviour of its own.
/// </summary>
public class UiInstanceReward : MonoBehaviour
{
    public int pos;
    public UITexture icon;

    // Use this for initialization
    void Start () 
    {
    }
	
	// Update is called once per frame
	void Update () 
    {
    }
}
