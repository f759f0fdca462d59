/*
 * Scene singleton holding the UI root panel, which UIMask uses as its parent, plus helpers for
 * layers and camera culling; GetInstance returns null until Awake has run.
 */
using UnityEngine;


/*
 * UIUtility 中存放一些通用的脚本方法
 */
public class UIUtility : MonoBehaviour
{
    public GameObject rootPanel;
    static UIUtility instance;

    public static UIUtility GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    #region

    /// <summary>
    /// 改变一个Go的层，同时改变他的所有子集的层
    /// </summary>
    /// <param name="_obj"></param>
    /// <param name="_layer"></param>
    public void ChangeGoLayIncludeChild(GameObject _obj, LayerMask _layer)
    {
        _obj.layer = _layer;
        foreach (Transform child in _obj.transform)
        {
            // The recursion reaches descendants at every depth, not only direct children.
            GetInstance().ChangeGoLayIncludeChild(child.gameObject, _layer);
        }
    }

    /// <summary>
    /// 改变主相机的culling的mask
    /// </summary>
    /// <param name="_mainCamera"></param>
    /// <param name="_change"></param>
    public void ChangeCameraCullingMaskToCardMask(Camera _mainCamera, bool _change)
    {
        // true shows CardAnimal and hides Default; false shows both. Each step sets or clears the
        // bit 1 << layer index in the mask.
        if (_change == true)
        {
            _mainCamera.cullingMask |= 1 << LayerMask.NameToLayer("CardAnimal");
            _mainCamera.cullingMask &=~(1 << LayerMask.NameToLayer("Default"));
        }
        else
        {
            _mainCamera.cullingMask |= 1 << LayerMask.NameToLayer("CardAnimal");
            _mainCamera.cullingMask |= 1 << LayerMask.NameToLayer("Default");
        }
    }
    #endregion


}
