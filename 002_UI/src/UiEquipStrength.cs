/*
 * Drives the equipment strengthening panel on top of the shared UiEquipStrengthData returned by
 * DataMgr. Init finds the widgets, creates two hidden effect objects and wires the two buttons;
 * Show and UpdateUi then fill labels, costs and attribute text from the shared data. Each button
 * sends an equip/agg request, type 1 for a single step and type 2 for the auto run, and each reply
 * callback hands the reply to the DesEffect coroutine, which reloads the data and animates each
 * result. The isclick flag blocks new requests while an effect plays, and isZiDong with level lets
 * the auto run show intermediate levels; Hide resets these flags and stops coroutines on Game.Ins.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Client.Data;
using Net;
using Net.Data;
using UI;

public class UiEquipStrength : UiCommon
{
    // 布局字段
    private Color newYellor = new Color(240f / 255f, 100f / 255f, 0f / 255f, 1.0f);
    /// <summary>
    /// Six attribute labels found as ShuXing1 to ShuXing6; this class writes only slots 0, 2 and 3.
    /// </summary>
    private UILabel[] pEquipAddAttr = new UILabel[6];
    private UISprite equipIcon;
    private UISprite equipQuaity;
    private UILabel equipName;
    private UILabel needLevel;
    private UILabel equipType;
    private UILabel equipDes;
    private UISprite mDi;
    private UILabel[] equipShuXing;
    private UILabel strengthJinDu;
    private UILabel strengthJinBi1;
    private UILabel strengthJinBi2;
    private GameObject strengthBtn;
    private GameObject oneKeyStrengBtn;
    private EquipValue strengValue;
    private Client.Data.Equip saveEquip;
    private List<EquipStrengthItem> AutoItems = new List<EquipStrengthItem>();   //批量强化列表
    /// <summary>
    /// True while a new request is allowed; a click the player can afford clears it, and it is set
    /// again when DesEffect finishes, when a reply has no EquipValue, or on Hide.
    /// </summary>
    private bool isclick = true;   //强化按钮点击
    /// <summary>
    /// Set by the auto button so the property text uses the local level instead of the equip's
    /// stored level.
    /// </summary>
    private bool isZiDong = false;

    // 强化特效字段
    private GameObject QiangHuaEffect2;  //强化光效
    private GameObject QiangHuaEffect1;  //强化特效
    /// <summary>
    /// Crit sprite created for each crit step and destroyed after its hold time or on Hide.
    /// </summary>
    private GameObject BaoJiTu;   //强化暴击图
    /// <summary>
    /// Level shown during the auto animation; starts at the equip's level when the auto button is
    /// pressed and grows by each step's value.
    /// </summary>
    private int level;
    //批量强化字段
    private List<Client.Data.Equip> pAllEquips;
    private Client.Data.Equip mequip;

    public UiEquipStrength()
    {
    }

    private UiEquipStrengthData GetCurrentData()
    {
        // Each call fetches the shared data object again, so values InitData writes while handling
        // a reply are seen at once.
        return DataMgr.DataManager.getEquipStrengthData();
    }

    public override void Init()
    {
        //强化特效初始化
        QiangHuaEffect1 = Singleton<ResourcesPoolMgr>.me.InstantiateObjectFromPathName("UIPrefab/UiEquip2/", "ui_effect_equip_enhance", false);
        // The first effect sits at the same panel offset later used for the crit sprite, while the
        // second is parented to the icon so it plays over it; both start hidden.
        QiangHuaEffect1.transform.parent = (this.gameObject.transform);
        QiangHuaEffect1.transform.localPosition = new Vector3(-160f, 0, 0);
        QiangHuaEffect1.transform.localRotation = Quaternion.identity;
        QiangHuaEffect1.transform.localScale = Vector3.one;
        QiangHuaEffect1.SetActive(false);
        equipIcon = PanelTools.Find<UISprite>(this.gameObject, "XinXi/Icon/Tu");
        QiangHuaEffect2 = Singleton<ResourcesPoolMgr>.me.InstantiateObjectFromPathName("UIPrefab/UiEquip2/", "Effect_EquipStrength_New", false);
        QiangHuaEffect2.transform.parent = (equipIcon.transform);
        QiangHuaEffect2.transform.localPosition = (Vector3.zero);
        QiangHuaEffect2.transform.localRotation = (Quaternion.identity);
        QiangHuaEffect2.transform.localScale = (Vector3.one);
        QiangHuaEffect2.SetActive(false);
        equipQuaity = PanelTools.Find<UISprite>(this.gameObject, "XinXi/Icon/Kuang");
        mDi = PanelTools.Find<UISprite>(this.gameObject, "XinXi/Icon/Di");    
        equipName = PanelTools.Find<UILabel>(this.gameObject, "XinXi/Name");
        needLevel = PanelTools.Find<UILabel>(this.gameObject, "XinXi/ChuanDaiDengJi");
        equipType = PanelTools.Find<UILabel>(this.gameObject, "XinXi/LeiXing");
        equipDes = PanelTools.Find<UILabel>(this.gameObject, "XinXi/MiaoShu");
        for (var i = 0; i < this.pEquipAddAttr.Length; ++i)
        {
            this.pEquipAddAttr[i] = PanelTools.Find<UILabel>(this.gameObject, "XinXi/ShuXing/ShuXing" + (i + 1));
        }
        strengthJinDu = PanelTools.Find<UILabel>(this.gameObject, "XinXi/Icon/Label");
        strengthJinBi1 = PanelTools.Find<UILabel>(this.gameObject, "JinBi/Label");
        strengthJinBi2 = PanelTools.Find<UILabel>(this.gameObject, "JinBi1/Label");
        strengthBtn = PanelTools.Find(this.gameObject, "QiangHuaButton");
        oneKeyStrengBtn = PanelTools.Find(this.gameObject, "ZiDongQiangHuaButton");

        // Both handlers do nothing while isclick is false, so clicks during an effect are ignored.
        UIEventListener.Get(strengthBtn).onClick = (OnStrengthenHandle);
        UIEventListener.Get(oneKeyStrengBtn).onClick = (OnOneKeyStrengthClick);

    }

    public override void Hide()
    {
        base.Hide();
        // Destroys any crit sprite left mid-animation, hides both effects, stops the sound channel
        // and resets the flags so the next Show starts clickable.
        Object.Destroy(BaoJiTu);
        if (QiangHuaEffect1 != null) QiangHuaEffect1.SetActive(false);
        if (QiangHuaEffect2 != null) QiangHuaEffect2.SetActive(false);
        AudioManager.me.StopChannel(AudioManager.ChannelName.Sound);
        isZiDong = false;
        isclick = true;
        // Stops coroutines run on Game.Ins so a running DesEffect does not keep updating this
        // panel while it is hidden.
        Game.Ins.StopAllCoroutines();
    }

    public override void Show()
    {
        base.Show();
        UpdateUi();
    }

    /// <summary>
    /// 处理强化请求
    /// </summary>
    /// <param name="go"></param>
    private void OnStrengthenHandle(GameObject go)
    {
        if (isclick)
        {
         

            // Only equips with cardid 0 are held to the team-level cap here; for any other cardid
            // the check is skipped and the request is sent.
            if (GetCurrentData().cardid == 0)
            {
                if (GetCurrentData().EquipLevel >= Singleton<UserData>.me.player.TeamLevel)
                {
                    PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name814), ErrorID.Def);
                    return;
                }

            }
            
            // Compares the coins against the single-step cost label written by UpdateUi; when the
            // player cannot pay, isclick stays true, and the request is sent either way.
            if (Singleton<UserData>.me.player.Coin < int.Parse(strengthJinBi2.text))
            {
                isclick = true;
            }
            else
            {
                isclick = false;
            }
            isZiDong = false;
            // Type 1 asks for one step; EquipAggCallback hands the reply to DesEffect.
            HttpMgr.me.SendMsg("equip/agg", EquipAggCallback, false, UrlParam.GenParams("id", GetCurrentData().EquipId), UrlParam.GenParams("type", 1));


        }
        

    }

    private void EquipAggCallback(List<MsgData> data)
    {
        Game.Ins.starupStartCoroutine(DesEffect(data));
    }

    private void OnOneKeyStrengthClick(GameObject go)
    {
        if (isclick)
        {

            // Unlike the single step, the cap check here applies whatever cardid is.
            if (GetCurrentData().EquipLevel >= Singleton<UserData>.me.player.TeamLevel)
            {
                PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name814), ErrorID.Def);
                return;
            }
            // Checked against the auto total label rather than the single-step cost.
            if (Singleton<UserData>.me.player.Coin < int.Parse(strengthJinBi1.text))
            {
                isclick = true;
            }
            else
            {
                isclick = false;
            }
            isZiDong = true;
            // Saved before the request because the reply brings the final level; DesEffect adds
            // each step to this copy to show the climb.
            level = GetCurrentData().EquipLevel;

            HttpMgr.me.SendMsg("equip/agg", ZiDongBack, false, UrlParam.GenParams("id", GetCurrentData().EquipId), UrlParam.GenParams("type", 2));
        }
    }

    /// <summary>
    /// 自动强化的回调
    /// </summary>
    /// <param name="data"></param>
    private void ZiDongBack(List<MsgData> data)
    {
        Game.Ins.starupStartCoroutine(DesEffect(data));
    }

    /// <summary>
    /// Applies the server reply, then plays one effect cycle per entry in the EquipValue array. A
    /// value other than 1 means a crit and shows the matching BaoJi sprite. If the reply has no
    /// EquipValue message, the screen is redrawn from the item and no effect plays.
    /// </summary>
    public IEnumerator DesEffect(List<MsgData> data)
    {

        // Cleared so an earlier reply's values cannot be replayed when this reply lacks
        // EquipValue.
        strengValue = null;
        foreach (var equip in data)
        {
            switch (equip.MsgId)
            {

                case (int)MsgDefine.EquipResult:
                    var item = MsgJson.JsonDeserializeObject<Net.Data.NewEquip>(equip.Data);
                    // Reloads the shared data from the returned equip id, so the data already
                    // holds the final result before any step is animated.
                    GetCurrentData().InitData(item.Equip.Id);
                    break;


                case (int)MsgDefine.EquipValue:
                    strengValue = MsgJson.JsonDeserializeObject<Net.Data.EquipValue>(equip.Data);
                    break;


            }

        }

        // The card data and card panel are refreshed whatever the reply holds.
        Singleton<UiCardData>.me.UpdateCard();
        PanelManage.me.GetPanel<UiCard>(PanelID.CardPanel).UpdateUi(false);

        if (strengValue == null)
        {
            isZiDong = false;
            isclick = true;
            UpdateUi();
            yield break;
        }

        // More than one entry is the auto path: each step adds its value to level through
        // UpdataZiDongUi. Example: level 7 with values 1, 2 and 1 shows 8, 10 and 11, and the
        // value 2 also shows sprite BaoJi02.
        if (strengValue.Value.Length > 1)
        {

            for (var i = 0; i < strengValue.Value.Length; i++)
            {
                QiangHuaEffect1.SetActive(true);
                // Each step shows the first effect, waits 0.65 s, shows the icon effect with its
                // sound, holds 1 s and hides both, about 1.65 s per entry.
                yield return new WaitForSeconds(0.65f);
                QiangHuaEffect2.SetActive(true);
                //播放音效
                AudioManager.me.Play("Audios/ui/U_0010", AudioManager.ChannelName.Sound);
                if (strengValue.Value[i] != 1)
                {
                    BaoJiTu = Singleton<ResourcesPoolMgr>.me.InstantiateObjectFromPathName("UIPrefab/UiEquip2/", "StrengethBaoji", false);
                    BaoJiTu.transform.parent = (this.gameObject.transform);
                    BaoJiTu.transform.localPosition = new Vector3(-160f, 0, 0);
                    BaoJiTu.transform.localRotation = Quaternion.identity;
                    BaoJiTu.GetComponent<UISprite>().spriteName = ("Icon2/BaoJi/BaoJi0" + strengValue.Value[i]);
                }
                UpdataZiDongUi(strengValue.Value[i]);
                UpdataPropertyShow();



                yield return new WaitForSeconds(1.0f);
                if (BaoJiTu != null)
                {
                    Object.Destroy(BaoJiTu);
                }

                QiangHuaEffect2.SetActive(false);
                QiangHuaEffect1.SetActive(false);
                // Yielding a bool waits one frame, so both effects are off for a frame before the
                // next step turns them on again.
                yield return !QiangHuaEffect2.activeSelf;

            }
            // Input is unlocked only after the last step; isZiDong stays set until a later single
            // step or Hide clears it.
            isclick = true;

        }

        else
        {
            // A single entry is the single step: UpdateUi reads the already reloaded data, so no
            // local level is needed.
            isZiDong = false;
            for (var i = 0; i < strengValue.Value.Length; i++)
            {
                QiangHuaEffect1.SetActive(true);
                yield return new WaitForSeconds(0.65f);
                QiangHuaEffect2.SetActive(true);
                //播放音效
                AudioManager.me.Play("Audios/ui/U_0010", AudioManager.ChannelName.Sound);
                if (strengValue.Value[i] != 1)
                {
                    BaoJiTu = Singleton<ResourcesPoolMgr>.me.InstantiateObjectFromPathName("UIPrefab/UiEquip2/", "StrengethBaoji", false);
                    BaoJiTu.transform.parent = (this.gameObject.transform);
                    BaoJiTu.transform.localPosition = new Vector3(-160f, 0, 0);
                    BaoJiTu.transform.localRotation = Quaternion.identity;
                    BaoJiTu.GetComponent<UISprite>().spriteName = ("Icon2/BaoJi/BaoJi0" + strengValue.Value[i]);
                }
                UpdateUi();
                yield return new WaitForSeconds(1.0f);
                if (BaoJiTu != null)
                {
                    Object.Destroy(BaoJiTu);
                }
                QiangHuaEffect2.SetActive(false);
                QiangHuaEffect1.SetActive(false);
                isclick = true;
                   

            }
            
        
        }
    }

    /// <summary>
    ///更新自动强化界面
    /// </summary>
    /// <param name="addlevel"></param>
    private void UpdataZiDongUi(int addlevel)
    {

     // Advances the local level and redraws from it rather than from the data, whose level is
     // already final.
     level += addlevel;
         equipName.text = GetCurrentData().EquipName;
         needLevel.text = Singleton<StringManager>.me.GetById(StringIndex.Name247) + GetCurrentData().EquipNeedLevel;

            if (GetCurrentData().cardid == 0)
            {
                // Both branches write the same text: the local level over the team level.
                needLevel.text = Singleton<StringManager>.me.GetById(StringIndex.Name815) + level + "/" + Singleton<UserData>.me.player.TeamLevel;
            }
            else
            {
                needLevel.text = Singleton<StringManager>.me.GetById(StringIndex.Name815) + level + "/" + Singleton<UserData>.me.player.TeamLevel;

            }

        strengthJinDu.text = "+" + level;

       // The auto total from the local level up to the team level, and the next single-step cost
       // at that level.
       int _strengthJinBi1 = GetCurrentData().GetZDCoin(level);
      var strengJin1 =  GetCurrentData().GetStrengthCoin(GetCurrentData().m_CurrentEquip, level);
        strengthJinBi1.text = _strengthJinBi1.ToString();
        strengthJinBi2.text = strengJin1.ToString();
        UpdateTextColor(strengJin1, _strengthJinBi1);
        equipType.text = GetCurrentData().GetEquipType(GetCurrentData().EquipCurrentPos);

     

    }

    public override void UpdateUi()
    {
        equipIcon.spriteName = GetCurrentData().IconName;
        // Quality is appended to the sprite path and, minus one, indexes m_BgQuality, so it must
        // be at least 1 and within that array.
        equipQuaity.spriteName = "itemquality/pinzhi_000" + GetCurrentData().EquipQuality;
        equipName.text = GetCurrentData().EquipName;
        equipName.color = GetCurrentData().NameColor(GetCurrentData().EquipQuality);
        equipDes.text = GetCurrentData().EquipDes;


   
        mDi.spriteName = GameData.m_BgQuality[GetCurrentData().EquipQuality-1];
        if( GetCurrentData().cardid == 0)
        {
            needLevel.text = Singleton<StringManager>.me.GetById(StringIndex.Name815) + GetCurrentData().EquipLevel + "/" + Singleton<UserData>.me.player.TeamLevel;
        }
        else
        {
            needLevel.text = Singleton<StringManager>.me.GetById(StringIndex.Name815) + GetCurrentData().EquipLevel + "/" + Singleton<UserData>.me.player.TeamLevel;

        }
      
        strengthJinDu.text = "+" + GetCurrentData().EquipLevel;

       // The auto total covers every level from the equip's current level up to the team level;
       // both values drive the label colors below.
       int _strengthJinBi1 = GetCurrentData().GetZiDongStrCoin(GetCurrentData().m_CurrentEquip);
      var strengJin1 =  GetCurrentData().GetStrengthCoin(GetCurrentData().m_CurrentEquip, GetCurrentData().m_CurrentEquip.equip.Level);
        strengthJinBi1.text = _strengthJinBi1.ToString();
        strengthJinBi2.text = strengJin1.ToString();
        UpdateTextColor(strengJin1, _strengthJinBi1);
        equipType.text = GetCurrentData().GetEquipType(GetCurrentData().m_CurrentEquip.EquipDatas.Type);

        // The base attribute goes to slot 0 and the star attributes to slots 2 and 3.
        UpdataPropertyShow();
        UpdataFixBapPro();
    }

    /// <summary>
    /// 更新金币钱的字体颜色
    /// </summary>
    /// <param name="coin1"></param>
    /// <param name="coin2"></param>
    private void UpdateTextColor(int coin1, int coin2)
    {
        // coin1 is the single-step cost and coin2 the auto total. If the single step is
        // unaffordable both labels turn red; otherwise the single cost shows newYellor and the
        // auto total turns red only when it alone exceeds the coins.
        if (coin1 > Singleton<UserData>.me.player.Coin)
        {
            strengthJinBi1.color = Color.red;
            strengthJinBi2.color = Color.red;
        }
        else
        {
            // newYellor has the same RGB as the F06400 value tag written by
            // ShowPropertyToChinese1.
            strengthJinBi2.color = newYellor;
            if (coin2 > Singleton<UserData>.me.player.Coin)
            {
                strengthJinBi1.color = Color.red;
            }
            else
            {
                strengthJinBi1.color = newYellor;
            }
        }
    }

    /// <summary>
    /// 更新强化属性显示
    /// </summary>
    private void UpdataPropertyShow()
    {
        //强化属性
        mequip = GetCurrentData().m_CurrentEquip;
        // During the auto run the base value follows the local level, so it rises step by step
        // with the animation.
        if (isZiDong)
        {
            pEquipAddAttr[0].text = GetCurrentData().ShowPropertyToChinese1(mequip.EquipDatas.BaseAttrProperty, mequip.EquipDatas.BaseAttrValue + (level - 1) * mequip.EquipDatas.BaseAttrGrowth);
   
        }
       else
        {
            pEquipAddAttr[0].text = GetCurrentData().ShowPropertyToChinese1(mequip.EquipDatas.BaseAttrProperty, mequip.EquipDatas.BaseAttrValue + (mequip.equip.Level - 1) * mequip.EquipDatas.BaseAttrGrowth);

        }
    }

    /// <summary>
    /// 更新星级成长属性
    /// </summary>

    void UpdataFixBapPro()
    {
        var m_Equip = GetCurrentData().m_CurrentEquip;
        // Every 10 stars unlocks a flat bonus. k counts the entries of AddadAttr*Value reached, so
        // Star 25 adds indices 0 and 1, as UiCommonEquipUpStar sums them.
        int k = m_Equip.equip.Star / 10;
        int add1 = 0;
        int add2 = 0;
        // Reads k entries directly, so both AddadAttr arrays need at least Star / 10 entries.
        for (int i = 0; i < k; i++)
        {
            add1 += m_Equip.EquipDatas.AddadAttr1Value[i];
            add2 += m_Equip.EquipDatas.AddadAttr2Value[i];
        }
        string valueString = string.Empty;
        if (k == 0)
        {
            valueString = GetCurrentData().ShowPropertyToChinese1(m_Equip.EquipDatas.StarAttr1, m_Equip.EquipDatas.StarAttr1Growth * m_Equip.equip.Star);
        }
        else
        {
            valueString = GetCurrentData().ShowPropertyToChinese1(m_Equip.EquipDatas.StarAttr1, m_Equip.EquipDatas.StarAttr1Growth * m_Equip.equip.Star + add1);
        }
        pEquipAddAttr[2].text = valueString;

        string starPro1 = string.Empty;
        if (k == 0)
        {
            starPro1 = GetCurrentData().ShowPropertyToChinese1(m_Equip.EquipDatas.StarAttr2, m_Equip.EquipDatas.StarAttr2Growth * m_Equip.equip.Star);
        }
        else
        {
            starPro1 = GetCurrentData().ShowPropertyToChinese1(m_Equip.EquipDatas.StarAttr2, m_Equip.EquipDatas.StarAttr2Growth * m_Equip.equip.Star + add2);
        }
        pEquipAddAttr[3].text = starPro1;
    }

    //批量强化
    private void ItemSet(GameObject arg1, int arg2, object arg3)
    {
        // List item callback: arg1 is the row object and arg3 its EquipStrengthItem. The tag shows
        // when the equip has a nonzero CardId, and a selected item gets a gray icon plus the
        // select tag.
        var data = arg3 as EquipStrengthItem;
        arg1.GetComponent<uiEquipBagItem>().UpdateEquipBagItemUi(data);
        if (data != null && data.EQUIP.equip.CardId != 0)
        {
            arg1.GetComponent<uiEquipBagItem>().EquipTag.SetActive(true);
        }
        else
        {

            arg1.GetComponent<uiEquipBagItem>().EquipTag.SetActive(false);
        }
        if (data.isSelect)
        {
            arg1.GetComponent<uiEquipBagItem>().pTuBiaoSprite.color = Color.gray;
        }
        else
        {
            arg1.GetComponent<uiEquipBagItem>().pTuBiaoSprite.color = Color.white;
        }

        arg1.GetComponent<uiEquipBagItem>().SetSelectTagState(data.isSelect);

    }

    private void ClearListItems()
    {

    }
    private void CheckIsClickBox(GameObject go)
    {
    }
    private void OnAutoHandle(GameObject go)
    {
        AutoItems.Clear();
    }
    private void OnReleaseHandle()
    {

    }
}
