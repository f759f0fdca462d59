using Net;
using System.Collections.Generic;
using UnityEngine;

public class SetGuideStep : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Removes only this component on its first frame and leaves the GameObject in place.
        Destroy(this);
    }

    // Update is called once per frame
    void Update()
    {
    
    }

    void onGuideHandler(List<MsgData> data)
    {
    }
}
