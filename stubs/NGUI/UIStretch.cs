// Replacement for NGUI's UIStretch (NGUI is not part of this project): while enabled, each frame it sizes its widget to
// relativeSize times the screen in UI units (screen pixels times the UIRoot's pixelSizeAdjustment), on the axes its
// style names.
using UnityEngine;

public class UIStretch : MonoBehaviour
{
    public enum Style
    {
        None,
        Horizontal,
        Vertical,
        Both,
    }

    public Style style = Style.Both;
    public Vector2 relativeSize = new Vector2(1f, 1f);

    void Update()
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w == null || style == Style.None) return;
        UIRoot root = NGUITools.FindInParents<UIRoot>(transform);
        float adj = root != null ? root.pixelSizeAdjustment : 1f;
        if (style == Style.Horizontal || style == Style.Both) w.width = Mathf.RoundToInt(Screen.width * adj * relativeSize.x);
        if (style == Style.Vertical || style == Style.Both) w.height = Mathf.RoundToInt(Screen.height * adj * relativeSize.y);
    }
}
