using UnityEngine;

/// <summary>
/// Turns a shown model about its up axis while the player drags sideways; a drag counts only when
/// it starts on the region texture the model is drawn into. A drag across the whole screen turns
/// the model sensitivity half turns, against the drag direction.
/// </summary>
public class ModelRotate : MonoBehaviour
{
    public float sensitivity = 1f;

    UITexture mRegion;
    bool mDragging;
    Vector3 mLastPos;

    public void SetRegionTexture(UITexture region)
    {
        mRegion = region;
    }

    void Update()
    {
        if (!Input.GetMouseButton(0))
        {
            mDragging = false;
            return;
        }
        Vector3 pos = Input.mousePosition;
        if (mDragging)
        {
            float dx = pos.x - mLastPos.x;
            transform.Rotate(0f, -dx / Screen.width * 180f * sensitivity, 0f);
        }
        else if (mRegion != null && UICamera.hoveredObject == mRegion.gameObject)
        {
            mDragging = true;
        }
        mLastPos = pos;
    }
}
