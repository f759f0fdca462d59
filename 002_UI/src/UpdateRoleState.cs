/*
 * Manages the particle effects attached to one role's model. Buff effects are keyed by resource
 * path in effectDic, so buffs sharing a path share one pooled object: it is created on the first
 * attach, restarted on later ones, and returned to the pool only when no buff on the role still
 * maps to that path. Property changes spawn a short pooled effect at an anchor bone, and a
 * big-skill marker follows the BigSkillInQueue and ModelVisible masks. Buff effects are visible
 * only when isInBattle is true and the ShowBuffEffect mask is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BattleClient;

public class UpdateRoleState
{
    private ClientRole m_curRole;
    private Transform m_tranModel;
    public GameObject goBigSkillInqueEffect;
    /// <summary>
    /// The key is "Effects/s_buff/" plus the buff's FxEffectName; IfRoleContainEffectBuff builds
    /// the same string to match against it.
    /// </summary>
    Dictionary<string, EffectItem> effectDic = new Dictionary<string, EffectItem>();

    class EffectItem
    {
        public string path;
        public GameObject go;
        public bool show;
        /// <summary>
        /// The anchor name is kept so that effects can be re-parented after a BianShenQiShi buff is
        /// removed.
        /// </summary>
        public string strFxEffectAnchor;
    }

    public UpdateRoleState(ClientRole role)
    {
        m_curRole = role;
        Init();
    }

    public void Init()
    {
        m_tranModel = m_curRole.model.transform;
    }

    public Transform GetAnchor(Transform model, string anchor)
    {
        // Searches the model and its active descendants and takes the first name match. Dummy01,
        // w_top and f_blow are redirected to substitute bones from ParameterDef, any other name
        // returns the match itself, and no match falls back to the model root.
        Transform[] ts = model.GetComponentsInChildren<Transform>();
        for (int i = 0; i < ts.Length; i++)
        {
            if (ts[i].name == anchor)
            {
                if (anchor.Equals("Dummy01"))
                {
                    return ParameterDef.GetAnchorNewBoneDummy(ts[i].transform, "BoneNewDummy");
                }
                else if (anchor.Equals("w_top")||anchor.Equals("f_blow"))
                {
                    return ParameterDef.GetAnchorNewBoneDummy(ts[i].transform, anchor + "_new");
                }

                return ts[i];
            }
        }
        return model;
    }

    private void OnRolePropertityChanged(BattleEvent_RolePropertyChanged evt)
    {
        if (evt == null)
        {
            return;
        }
        // Mp changes caused by a kill float the reward and stop here; other Mp changes go on only
        // when caused by a buff. Changes to any other property always go on to the table lookup.
        if (evt.property == BattleInterface.RoleProperty.Mp)
        {
            if (evt.waytype == BattleInterface.ChangePropertyByWayType.ChangeByKill)
            {
                UiFloatEffect.Begin(evt.role, FloatEffectType.KillEnemyReward, 0, false, null);
                return;
            }
            if (evt.waytype != BattleInterface.ChangePropertyByWayType.ChangeByBuff)
            {
                return;
            }
        }
        // Each property owns four slots: effect name and anchor for a gain at property*4, and for
        // a loss at property*4+2. Example: a property with value 1 that gains reads the effect at
        // slot 4 and the anchor at slot 5; its loss reads slot 6, which is empty, so nothing is
        // shown.
        string[] ss = new string[68];
        ss[4] = "sanli_sp01_buff";
        ss[5] = "Dummy01";
        ss[16] = "s_huixue_b";
        ss[17] = "Dummy01";
        ss[52] = "NengLiangHuiFu_Buff";
        ss[53] = "Dummy01";
        int index = (int)evt.property * 4 + (evt.gainlose == BattleInterface.GainLose.Gain ? 0 : 2);

        if (ss[index] != null)
        {
            //伤害数字飘血由伤害处理逻辑产生
            if (evt.property == BattleInterface.RoleProperty.Mp)
            {
                // The delta is truncated to an int for the floated number.
                UiFloatEffect.Begin(m_curRole, FloatEffectType.AddEnergy, (int)evt.deita, false, null);
            }
            Transform goAnchor = GetAnchor(this.m_tranModel, ss[index + 1]);
            // The effect copies the anchor's world position and rotation and is then parented to
            // it, so it stays on the bone as the bone moves.
            GameObject goShow = ObjectsPoolMgr.me.CreateEffectObject("Effects/s_buff/", ss[index], false);
            goShow.transform.position = goAnchor.position;
            goShow.transform.rotation = goAnchor.rotation;
            goShow.transform.parent = goAnchor;
            DestroyByTimeCtrl ctrl = Utils.getComponentSingleton<DestroyByTimeCtrl>(goShow);
            ctrl.Init(true, "Effects/s_buff/", 0f);
            ctrl.duation = 1.0f;
        }
    }

    public void onEvent(BattleEvent evt)
    {
        if (evt.eventType == BattleEventType.RoleBuffAttached)
        {
            BattleEvent_RoleBuffAttached evt1 = (BattleEvent_RoleBuffAttached)evt;
            string fxEffectName = evt1.buff.data.FxEffectName;
            if (!string.IsNullOrEmpty(fxEffectName))
            {
                
                string path = "Effects/s_buff/" + fxEffectName;

                // Only the first buff with this path creates an object; a later buff with the same
                // path restarts the existing one.
                if (!effectDic.ContainsKey(path))
                {
                    // 不存在，创建，放到字典
                    GameObject obj = ObjectsPoolMgr.me.CreateEffectObject("Effects/s_buff/", fxEffectName,false);
                    if (obj != null)
                    {
                        EffectItem item = new EffectItem();
                        item.path = path;
                        item.strFxEffectAnchor = evt1.buff.data.FxEffectAnchor;
                        Transform ta = GetAnchor(m_tranModel, evt1.buff.data.FxEffectAnchor);
                        if (ta == null)
                        {
                            Debuger.LogError("Can not find buff anchor " + evt1.buff.data.FxEffectAnchor);
                            ta = m_tranModel;
                        }  
                        item.go = obj;
                        item.go.transform.parent = ta;
                        item.go.transform.ResetLocal();
                        // For f_blow, the effect is turned 90 degrees about Z and given a
                        // MoveByAnchorPosition that follows the model's f_blow child.
                        if (evt1.buff.data.FxEffectAnchor.Equals("f_blow"))
                        {
                            Transform toans = m_tranModel.FindChildWithName("f_blow");
                            if (null != toans)
                            {
                                item.go.transform.localEulerAngles = new Vector3(0.0f, 0.0f,90.0f);
                                MoveByAnchorPosition fol = Utils.getComponentSingleton<MoveByAnchorPosition>(item.go);
                                fol.FollowObj = toans;
                            }
                            else
                            {
                                Debuger.LogError("cant find the f_blow anchor,please check!");
                            }
                        }
                        effectDic[path] = item;
                        // A new effect starts hidden when the role is out of battle or lacks the
                        // ShowBuffEffect mask.
                        effectDic[path].go.SetActive(CanShowRolesBuffEffect());
                    }
                }
                else
                {
                    bool canVisable = CanShowRolesBuffEffect();
                    // 存在，隐藏再显示
                    if (canVisable)
                    {
                        // Deactivating and then activating replays the effect for a reapplied
                        // buff.
                        effectDic[path].go.SetActive(false);
                        effectDic[path].go.SetActive(true);
                    }
                    else
                    {
                        effectDic[path].go.SetActive(canVisable);
                    }
                }
            }
        }
        else if (evt.eventType == BattleEventType.RoleBuffRemoved)
        {
            BattleEvent_RoleBuffRemoved evt2 = (BattleEvent_RoleBuffRemoved)evt;
            string fxEffectName2 = evt2.buff.data.FxEffectName;
            if (!string.IsNullOrEmpty(fxEffectName2))
            {
                string path = "Effects/s_buff/" + fxEffectName2;
                // The shared object is kept while any buff in role.buffs still has the same
                // FxEffectName.
                if (!IfRoleContainEffectBuff(m_curRole, path))
                {
                    if (effectDic.ContainsKey(path))
                    {
                        if (effectDic[path].go != null)
                        {
                            effectDic[path].go.SetActive(false);
                            ObjectsPoolMgr.me.ProcessEffectObjectDead(effectDic[path].go, "Effects/s_buff/",false);
                            effectDic.Remove(path);
                        }
                        else
                        {
                            Debug.LogError("effectDic[buffType].go == null" );
                        }
                    }
                }
            }

            // After BianShenQiShi is removed, every buff effect looks up its anchor again by its
            // stored name and is re-parented with a reset local transform.
            if (evt2.buff.type == BattleInterface.BuffStatusType.BianShenQiShi)
            {
                foreach (EffectItem item in effectDic.Values)
                {
                    if (item.go != null)
                    {
                        Transform ta = GetAnchor(m_tranModel, item.strFxEffectAnchor);
                        if (ta == null)
                            ta = m_tranModel;
                        item.go.transform.parent = ta;
                        item.go.transform.ResetLocal();
                    }
                }
            }
        }
        else if (evt.eventType == BattleEventType.RolePropertyChanged)
        {
            OnRolePropertityChanged(evt as BattleEvent_RolePropertyChanged);
        }
        else if (evt.eventType == BattleEventType.RoleEnable || evt.eventType == BattleEventType.RoleDisable)
        {
            // On enable and on disable alike, the effects of buffs the role still holds follow the
            // ShowBuffEffect mask.
            foreach (KeyValuePair<string, EffectItem> p in effectDic)
            {
                // Effects whose path no buff on the role still holds are left as they are.
                if (IfRoleContainEffectBuff(m_curRole, p.Key))
                {
                    var go = p.Value.go;
                    go.SetActive(CanShowRolesBuffEffect());
                }
            }
        }else if (evt.eventType == BattleEventType.RoleMaskChanged)
        {
            BattleEvent_RoleMaskChanged eventM = (BattleEvent_RoleMaskChanged)evt;
            if (eventM.mask == RoleMask.ShowBuffEffect)
            {
                UpdateBuffEffectsVisable();
            }
            else if (eventM.mask == RoleMask.BigSkillInQueue)
            {                
                UpdateBigSkillInQueue();
            }else if (eventM.mask == RoleMask.ModelVisible)
            {                
                UpdateBigSkillInQueue();
            }
        }
    }
    public void UpdateBigSkillInQueue()
    {
        // The marker shows only while both BigSkillInQueue and ModelVisible are set, so hiding the
        // model also drops it.
        bool b = m_curRole.TestMask(RoleMask.BigSkillInQueue) && m_curRole.TestMask(RoleMask.ModelVisible);
        if (b)
        {
            if (goBigSkillInqueEffect == null)
            {
                // Taken from the pool inactive, and activated only after it has been parented to
                // the model.
                goBigSkillInqueEffect = ObjectsPoolMgr.me.CreateEffectObject("UIPrefab/Effect/UI_Effect/", "DaZhao_DengDai_New", false);
                goBigSkillInqueEffect.SetActive(false);
            }
            if (goBigSkillInqueEffect != null && m_curRole != null)
            {
                GameObject go2 = m_curRole.model;
                // If the model is null, the marker is activated without being re-parented.
                if (m_curRole.model != null)
                {
                    goBigSkillInqueEffect.transform.parent = go2.transform;
                    goBigSkillInqueEffect.transform.ResetLocal();
                }
                goBigSkillInqueEffect.SetActive(true);
            }
        }else
        {
            if (goBigSkillInqueEffect != null)
            {
                // The reference is cleared after the object goes back to the pool, so the next
                // show takes a fresh object from the pool.
                ObjectsPoolMgr.me.ProcessEffectObjectDead(goBigSkillInqueEffect, "UIPrefab/Effect/UI_Effect/",false);
                goBigSkillInqueEffect = null;
            }
        }
    }
    public void UpdateBuffEffectsVisable()
    {
        // Unlike the enable and disable handling, this sets every stored effect without checking
        // whether its buff is still held.
        bool canVisable = CanShowRolesBuffEffect();
        foreach (KeyValuePair<string, EffectItem> p in effectDic)
		{
            p.Value.go.SetActive(canVisable);
		}
    }
    /// <summary>
    /// 是否显示角色Buff特效
    /// </summary>
    /// <returns></returns>
    public bool CanShowRolesBuffEffect()
    {
        return m_curRole.isInBattle && m_curRole.TestMask(RoleMask.ShowBuffEffect);
    }

    public bool IfRoleContainEffectBuff(ClientRole role, string path)
    {
        foreach (ClientBuff b in role.buffs)
        {
            if (b != null)
            {
                // Null buffs are skipped. A buff with an empty FxEffectName yields the bare folder
                // string, which no key matches, since keys come only from non-empty names.
                if ("Effects/s_buff/" + b.data.FxEffectName == path)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void ClearBuffEffect()
    {
        // Objects are destroyed rather than handed back to ObjectsPoolMgr, and the dictionary is
        // emptied so later attaches create new ones.
        foreach (EffectItem item in effectDic.Values)
        {
            GameObject e = item.go;
            if (e != null)
            {
                e.SetActive(false);
                GameObject.Destroy(e);
            }
        }
        effectDic.Clear();
    }
}
