/*
 * MonoBehaviour that invokes the one callback last given to RegisterFun when its GameObject is
 * destroyed.
 */
using UnityEngine;

public class effectDestroy : MonoBehaviour
{
    public delegate void DestroyHandler();

    DestroyHandler destroyBack;
    public void RegisterFun(DestroyHandler destroyBack)
    {
        this.destroyBack = destroyBack;
    }

    void OnDestroy()
    {
        if (destroyBack != null)
        {
            destroyBack();
        }
    }
}
