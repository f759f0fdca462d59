// Replacement for NGUI's UIRoot (NGUI is not part of this project): the top of the UI, keeping the height in UI units
// that the screen's height maps to.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    // The screen's height in UI units.
    public int manualHeight = 720;

    // UI units per screen pixel.
    public float pixelSizeAdjustment
    {
        get { return Screen.height > 0 ? (float)manualHeight / Screen.height : 1f; }
    }
}
