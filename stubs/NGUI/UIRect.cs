// Replacement for NGUI's UIRect (NGUI is not part of this project): the base of widgets and panels, with an alpha and
// the four anchor points that tie its edges to another object. Anchors are kept as values; nothing is re-laid out by
// them.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    // One edge's anchor: the target, the point on the target (0 = its left/bottom, 1 = its right/top) and a pixel offset.
    public class AnchorPoint
    {
        public Transform target;
        public float relative;
        public int absolute;

        public AnchorPoint() { }

        public AnchorPoint(float relative) { this.relative = relative; }
    }

    public AnchorPoint leftAnchor = new AnchorPoint(0f);
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint(0f);
    public AnchorPoint topAnchor = new AnchorPoint(1f);

    public abstract float alpha { get; set; }
}
