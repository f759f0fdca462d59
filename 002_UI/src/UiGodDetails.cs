/*
 * Panel component holding sprite, label and button references set in the editor; Start wires the
 * JinXiuBtn click through NGUI's UIEventListener to JiuXiuClick.
 */
using UnityEngine;

public class UiGodDetails : UiCommon
{
    public UISprite JiNengIcon;
    public UILabel JiNengName;
    public UILabel JiNengLv;
    public UILabel JinBi;
    public UILabel JiNengDesc;
    public UILabel JiNengJieGuo;

    public UISprite JinXiuIcon;
    public UISprite JinXiuBar;
    public UILabel JinXiuLabel;
    public UIButton JinXiuBtn;

    void Start()
    {
        UIEventListener.Get(JinXiuBtn.gameObject).onClick = JiuXiuClick;
    }

    void Update()
    {

    }

    void JiuXiuClick(GameObject go)
    {
       
    }

}
