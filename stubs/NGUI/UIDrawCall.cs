// Replacement for NGUI's UIDrawCall (NGUI is not part of this project): a panel's batch of widgets. Nothing is drawn; it
// keeps the render queue the batch would use and the panel clipping modes.
using UnityEngine;

public class UIDrawCall
{
    public enum Clipping
    {
        None = 0,
        TextureMask = 1,
        SoftClip = 3,
        ConstrainButDontClip = 4,
    }

    readonly UIPanel mPanel;

    internal UIDrawCall(UIPanel panel) { mPanel = panel; }

    public UIPanel panel { get { return mPanel; } }

    // The panel's starting render queue.
    public int renderQueue { get { return mPanel != null ? mPanel.startingRenderQueue : 3000; } }
}
