/*
 * Shows floating UI effects over battle roles, spacing out effects that arrive together for the
 * same role. CreateFloatEffect takes a pooled effect object, initialises it and queues it per role
 * index through AddUiFloatEffect. Ticker runs each frame and starts at most one queued effect per
 * role every 0.15 seconds. It then updates the running effects and returns finished ones to the
 * pool. RemoveAll, also run by Init, returns every queued and running object to the pool and
 * forgets all queues.
 */
using UnityEngine;
using System.Collections.Generic;
using UI;

namespace BattleClient
{
    public class UIFloatEffectCtrl
    {
        /// <summary>
        /// Per-role queue: fTime counts down the gap before the next queued effect may start, and
        /// listFloatEffects holds effects created but not yet started, oldest first.
        /// </summary>
        public class BusyTimeCtrl
        {
            public int iIndex;
            public float fTime;
            public List<UiFloatEffect> listFloatEffects = new List<UiFloatEffect>();
        }
        /// <summary>
        /// Keyed by role index; an entry is created the first time that role gets an effect and
        /// stays until RemoveAll.
        /// </summary>
        private Dictionary<int, BusyTimeCtrl> m_mapBusyTimeForChanels = 
            new Dictionary<int,BusyTimeCtrl>();

        private List<UiFloatEffect> m_listFloatEffectRunning = new List<UiFloatEffect>();
        /// <summary>
        /// Scratch list filled during the running-list pass and emptied at the end of Ticker, so
        /// finished effects are taken out after that loop rather than while it walks the running
        /// list.
        /// </summary>
        private List<UiFloatEffect> m_listFloatEffectCollect = new List<UiFloatEffect>();    

        public void Init()
        {
            RemoveAll();
        }

        /// <summary>
        /// Returns null and queues nothing when the role is null or not in battle, or when the pool
        /// yields no object. The effect only waits in its role's queue here; it starts when Ticker
        /// dequeues it and calls ResetStart.
        /// </summary>
        public UiFloatEffect CreateFloatEffect(ClientRole role,FloatEffectType type, int num = 0, bool forceShow = false, string strBuffName = null)
        {
            if (role == null || !role.isInBattle)
            {
                return null;
            }

            GameObject goTemp = ObjectsPoolMgr.me.CreateEffectObject("UIPrefab/", "UiFloatEffectClient", false);
            PanelManage.me.ChangePrebText(goTemp);
            if (goTemp == null)
            {
                Debug.LogWarning("Can't Create UiFloatEffect.");
                return null;
            }
            // Without a debug instance the object is parented to the game UI root; with one, it
            // keeps the parent the pool gave it.
            if (BattleClientDebug.GetInstance() == null)
            {
                goTemp.transform.parent = Game.Ins.mUIRoot.transform;
            }
            goTemp.transform.localScale = UnityEngine.Vector3.one;
            UiFloatEffect effectTemp = goTemp.GetComponent<UiFloatEffect>();
            effectTemp.SetInit(role, type, num, forceShow, strBuffName);
            AddUiFloatEffect(effectTemp);
            return effectTemp;
        }

        public void Ticker()
        {
            foreach (var value in m_mapBusyTimeForChanels.Values)
            {
                if (value.fTime > 0)
                {
                    value.fTime -= Time.deltaTime;
                }

                // Example: three effects queued for one role in the same frame start on this tick,
                // about 0.15 s later and about 0.30 s later, because each release resets fTime to
                // 0.15.
                if (value.fTime <= 0 && value.listFloatEffects.Count > 0)
                {
                    UiFloatEffect utemp = value.listFloatEffects[0];
                    utemp.ResetStart();
                    value.fTime = 0.15f;
                    value.listFloatEffects.Remove(utemp);
                    m_listFloatEffectRunning.Add(utemp);
                }
            }

            for (int ii = 0; ii < m_listFloatEffectRunning.Count; ii++)
            {
                UiFloatEffect utemp = m_listFloatEffectRunning[ii];
                utemp.OnUpdate();

                if (!utemp.IsRunning())
                {
                    m_listFloatEffectCollect.Add(utemp);
                }
            }

            for (int ii = 0; ii < m_listFloatEffectCollect.Count; ii++)
            {
                UiFloatEffect utemp = m_listFloatEffectCollect[ii];
                // Finished objects go back to the pool under the same "UIPrefab/" prefix used when
                // they were created.
                m_listFloatEffectRunning.Remove(utemp);
                ObjectsPoolMgr.me.ProcessEffectObjectDead(utemp.gameObject, "UIPrefab/", false);
            }
            m_listFloatEffectCollect.Clear();
        }

        private void AddUiFloatEffect(UiFloatEffect uiFloat)
        {
            int iIndex = uiFloat.role.roleIndex;
            BusyTimeCtrl ctrlTemp = null;
            if (!m_mapBusyTimeForChanels.TryGetValue(iIndex, out ctrlTemp))
            {
                ctrlTemp = new BusyTimeCtrl();
                ctrlTemp.iIndex = iIndex;
                ctrlTemp.fTime = 0;
                m_mapBusyTimeForChanels.Add(iIndex, ctrlTemp);
            }
            ctrlTemp.listFloatEffects.Add(uiFloat);
        }

        public void RemoveAll()
        {
            foreach (var value in m_mapBusyTimeForChanels.Values)
            {
                for (int ii = 0; ii < value.listFloatEffects.Count; ii++)
                {
                    UiFloatEffect uife = value.listFloatEffects[ii];
                    if (uife != null)
                    {
                        ObjectsPoolMgr.me.ProcessEffectObjectDead(uife.gameObject, "UIPrefab/", false);
                    }
                }

                value.listFloatEffects.Clear();
            }

            m_mapBusyTimeForChanels.Clear();

            for (int i = 0; i < m_listFloatEffectRunning.Count; ++i)
            {
                ObjectsPoolMgr.me.ProcessEffectObjectDead(m_listFloatEffectRunning[i].gameObject, "UIPrefab/", false);
            }

            m_listFloatEffectRunning.Clear();
        }
    }
}
