using UnityEngine;
using BattleInterface;
using UI;

namespace BattleClient
{
    /// <summary>
    /// Drives a battle from the scene: it sits on the battle system object beside the
    /// BattleClientScene and the drop manager, ticks the client battle and its float texts every
    /// frame, holds the UI panel the battle adds its hp bars and drop items to, and passes the
    /// battle states' events on to the god animal and the battle panel.
    /// </summary>
    public class BattleClientSystem : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, cleared when this object is destroyed.
        /// </summary>
        private static BattleClientSystem instance = null;

        public Transform battleDynamicPanelRoot;

        private UIFloatEffectCtrl m_FloatEffectCtrl = new UIFloatEffectCtrl();

        public static BattleClientSystem GetInstance
        {
            get { return instance; }
        }

        void Awake()
        {
            instance = this;
        }

        void OnDestroy()
        {
            m_FloatEffectCtrl.RemoveAll();
            if (battleDynamicPanelRoot != null)
            {
                Destroy(battleDynamicPanelRoot.gameObject);
                battleDynamicPanelRoot = null;
            }
            if (instance == this)
            {
                instance = null;
            }
        }

        void Update()
        {
            if (Singleton<BattleClient>.me.hasInit)
            {
                Singleton<BattleClient>.me.Ticker();
                m_FloatEffectCtrl.Ticker();
            }
        }

        public UIFloatEffectCtrl GetUIFloatEffectCtrl()
        {
            return m_FloatEffectCtrl;
        }

        /// <summary>
        /// Makes the panel under the UI root that holds the battle's run-time widgets.
        /// </summary>
        public void CreateUIDynamicPanel()
        {
            UIPanel panel = NGUITools.AddChild<UIPanel>(Game.Ins.mUIRoot.gameObject);
            panel.name = "BattleDynamicPanel";
            battleDynamicPanelRoot = panel.transform;
        }

        /// <summary>
        /// Sets the speed, pause and panel up for a battle (bFirst) or for the next wave: the speed
        /// tier the player chose last carries over, time runs, and the panel shows the wave and
        /// gets the BattleStart event.
        /// </summary>
        public void InitBattleConfigAndUI(bool bFirst)
        {
            BattleClient battle = Singleton<BattleClient>.me;
            m_FloatEffectCtrl.Init();
            if (bFirst)
            {
                battle.SetTimeScale(1f);
                battle.SetPlayPause(BattlePlayPause.Play);
                battle.SetAccelerate(battle.currentAccelerate);
            }

            if (battle.battleType == BattleType.BattleType_KOF)
            {
                return;
            }
            UIBattleXClient panel = PanelManage.me.GetPanel<UIBattleXClient>(PanelID.BattlePanelClient);
            if (bFirst)
            {
                panel.InitBattleDataWhenBattleStart();
                panel.ReadyToCollecting(battle.CheckGodAnimalInBattle(0));
            }
            panel.InitBattleAccelerateAndAuto(battle.currentAccelerate, battle.IsAutoBattle);
            panel.InitBattlePlayPause(battle.playpause);
            panel.SetBattleWave(battle.banch + "/" + battle.totalWaveCount);
            panel.onEvent(new BattleEvent(BattleEventType.BattleStart));
        }

        /// <summary>
        /// The battle states' events (wave over, won, lost) for the god animal and the panel.
        /// </summary>
        public void onEvent(BattleEvent evt)
        {
            Singleton<Battle_GodAnimal>.me.onEvent(evt);
            if (Singleton<BattleClient>.me.battleType != BattleType.BattleType_KOF)
            {
                PanelManage.me.GetPanel<UIBattleXClient>(PanelID.BattlePanelClient).onEvent(evt);
            }
        }

        /// <summary>
        /// Leaving a battle before its end: the float texts and hp bars go, and the battle's
        /// widgets with their panel.
        /// </summary>
        public void OnEventBattleExit()
        {
            m_FloatEffectCtrl.RemoveAll();
            UIHpBar.ResetAll();
            if (battleDynamicPanelRoot != null)
            {
                Destroy(battleDynamicPanelRoot.gameObject);
                battleDynamicPanelRoot = null;
            }
        }
    }
}
