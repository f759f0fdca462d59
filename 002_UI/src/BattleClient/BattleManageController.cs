using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using BattleInterface;
using UI;

namespace BattleClient
{
	public class BattleManageController
	{
		/// <summary>
		/// Created lazily on first access to Instance.
		/// </summary>
		static BattleManageController instance;
		List<string> battleScenes = new List<string>();

		public delegate void OnBattleOver(BattleResultData result);

		public OnBattleOver cbBattleOver;

		public BattleData currentBattleData = new BattleData ();
		public BattleResultData battleResultData;

		/// <summary>
		/// The server's expected outcome is kept next to the client's computed outcome for
		/// comparison at the end.
		/// </summary>
		PVPBattleResultData m_pvpServerResultData;
		PVPBattleResultData m_pvpCurResultData = new PVPBattleResultData();

		public static BattleManageController Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new BattleManageController ();
				}
				return instance;
			}
		}

		public void StartBattle(BattleStartData battleStartData, OnBattleOver cb)
		{
            Debuger.Log("BattleManageController.StartBattle:battleType(" + battleStartData.battleType + ")");
			BattleInterface.InitData initData = HostHelper.DefaultInitData();
            GetHost.Get().Init(initData);

			battleResultData = new BattleResultData ();

			currentBattleData.battleType = battleStartData.battleType;
			// The result refers to the same BattleData object that ReadyStartBattle then resets
			// and refills, so it sees the filled data.
			battleResultData.battleData = currentBattleData;

            // The server result is stored only for live host-checked battles. Replays keep the
            // previous value.
            if(Singleton<BattleClient>.me.IsHostCheckBattleType(battleStartData.battleType) && !battleStartData.replay)
            {
                m_pvpServerResultData = battleStartData.pvpResultData;
                m_pvpCurResultData.Reset();
            }

			this.cbBattleOver = cb;

			this.ReadyStartBattle (battleStartData);
		}

        /// <summary>
        /// Resume play and reset the time scale before cleanup so every branch leaves the game
        /// running at normal speed.
        /// </summary>
        public void EndBattle(BattleResultType resultType)
        {
            Singleton<BattleClient>.me.SetPlayPause(BattlePlayPause.Play);
            Time.timeScale = 1.0f;
            m_pvpCurResultData.Reset();
            battleResultData.battleResultType = resultType;
			Singleton<BattleClient> .me .bullets.Reset();
            Singleton<ObjectsPoolMgr>.me.RemoveAll();
            PanelManage.me.HideAll();
            SingletonMonoBehaviour<AudioManager>.me.RemoveAll();
            if (resultType == BattleResultType.BattleBreak)
            {
                Game.Ins.SwitchPanel(SwitchPanelType.SwitchPanelAndClearScene, PanelID.Null, GameData.DefSceneName, true);
                if (Singleton<BattleClient>.me.battleType == BattleType.BattleType_Exped)
                {
                    PanelManage.me.BackPrevPanelDel(1);
                }
                else if (Singleton<BattleClient>.me.battleType == BattleType.BattleType_ThousandLayersTower)
                {
                    DataMgr.DataManager.getQCTdata().stateIndex = 0;
                    DataMgr.DataManager.getQCTdata().IsFromActivity = true;
                    PanelManage.me.BackPrevPanelDel(1);
                }
                BattleClientSystem.GetInstance.OnEventBattleExit();
                // Stop the voice and effect channels before QuitBattle.
                SingletonMonoBehaviour<AudioManager>.me.StopChannel(AudioManager.ChannelName.Dialogue);
                SingletonMonoBehaviour<AudioManager>.me.StopChannel(AudioManager.ChannelName.SkillSound);
                SingletonMonoBehaviour<AudioManager>.me.StopChannel(AudioManager.ChannelName.Sound);
                Singleton<BattleClient>.me.QuitBattle();
            }
            else if (resultType == BattleResultType.BattleSkip)
            {
                if (Singleton<BattleClient>.me.IsHostCheckBattleType(this.currentBattleData.battleType))
                {
                    BattleClientSystem.GetInstance.OnEventBattleExit();
                    SingletonMonoBehaviour<AudioManager>.me.StopChannel(AudioManager.ChannelName.Dialogue);
                    SingletonMonoBehaviour<AudioManager>.me.StopChannel(AudioManager.ChannelName.SkillSound);
                    SingletonMonoBehaviour<AudioManager>.me.StopChannel(AudioManager.ChannelName.Sound);
                    Singleton<BattleClient>.me.QuitBattle();
                    BattleSkipHandle();
                }
            }
            else if (resultType == BattleResultType.BattleSucceed || resultType == BattleResultType.BattleFailed)
            {
                // Live non-replay host-checked battles compare the client outcome with the server
                // outcome stored at start. On mismatch the client result is sent as JSON to
                // battle/verify together with the battle type and the arena target id.
                if (!Singleton<BattleClient>.me.replay && Singleton<BattleClient>.me.IsHostCheckBattleType(this.currentBattleData.battleType))
                {
                    Singleton<BattleClient>.me.FillPVPBattleResult(ref m_pvpCurResultData);
                    Debug.LogWarning("EndBattle.m_pvpCurResultData:WinBattle(" + m_pvpCurResultData.WinBattle + "),Star(" + m_pvpCurResultData.Star + "),TotalRounds(" + m_pvpCurResultData.TotalRounds + "),TotalSteps(" + m_pvpCurResultData.TotalSteps + ")");
                    Debug.LogWarning("EndBattle.m_pvpServerResultData:WinBattle(" + m_pvpServerResultData.WinBattle + "),Star(" + m_pvpServerResultData.Star + "),TotalRounds(" + m_pvpServerResultData.TotalRounds + "),TotalSteps(" + m_pvpServerResultData.TotalSteps + ")");
                    if (!PVPBattleResultData.IsEqual(m_pvpCurResultData, m_pvpServerResultData))
                    {
                        Debug.LogError("Error: m_pvpCurResultData != m_pvpServerResultData ! target(" + DataMgr.DataManager.getArenaData().mId + ")");
                        var pvpResultDataJson = Net.MsgJson.JsonSerializeObject<PVPBattleResultData>(m_pvpCurResultData);

                        Net.HttpMgr.me.SendMsg("battle/verify", null, false,
                            Net.UrlParam.GenParams("type", (int)this.currentBattleData.battleType),
                            Net.UrlParam.GenParams("target", DataMgr.DataManager.getArenaData().mId),
                            Net.UrlParam.GenParams("result", pvpResultDataJson));
                    }
                }
                else if (Singleton<BattleClient>.me.battleType == BattleType.BattleType_Exped||Singleton<BattleClient>.me.battleType==BattleType.BattleType_ThousandLayersTower)
                {
                    // Strength and tower battles record their result only while
                    // IsStrengthBattleOver is false.
                    if (!Singleton<BattleStartEndData>.me.IsStrengthBattleOver)
                    {
                        Singleton<BattleClient>.me.FillPVPBattleResult(ref m_pvpCurResultData);
                    }
                }
            }

            //调用结束战斗回调
            if (resultType != BattleResultType.BattleSkip)
            {
                cbBattleOver.Invoke(battleResultData);
            }
        }


        private void ReadyStartBattle(BattleStartData startdata)
		{
			// Types not listed here start nothing.
			switch (startdata.battleType)
			{
                case BattleType.BattleType_Trian:
                case BattleType.BattleType_Trial:
                case BattleType.BattleType_GodAnimal:
                case BattleType.BattleType_None:
                case BattleType.BattleType_LabourIns:
                case BattleType.BattleType_WorldBoss:
                case BattleType.BattleType_HeroTrain:                                           StartInstanceBattle(startdata); break;
                // If table row 40101 is missing, BattleScene010 is used. Only AcrossServers, CPVP
                // and ClimbTower pass the replay flag, so the other types always start as not
                // replay.
                case BattleType.BattleType_Arena: string scenename1 = "BattleScene010"; InstanceData instanceData1 = Singleton<Table<InstanceData>>.me.GetById(40101); if (instanceData1 != null) { scenename1 = instanceData1.SceneId1; } RealStartBattle(startdata.battleType, startdata.pvpData, scenename1, startdata.replay); break;
                // Strength loads no scene; RealStartBattle builds it in the current scene.
                case BattleType.BattleType_Exped: string scenename = "shengbeizhanzheng02"; RealStartBattle(startdata.battleType, startdata.pvpData, scenename); break;
				case BattleType.BattleType_EscortLand: string scenename3 = "BattleScene010"; InstanceData instanceData3 = Singleton<Table<InstanceData>>.me.GetById(40301); if (instanceData3 != null) { scenename3 = instanceData3.SceneId1; } RealStartBattle(startdata.battleType, startdata.pvpData, scenename3, startdata.replay); break;
                case BattleType.BattleType_EscortShip: string scenename4 = "BattleScene010"; InstanceData instanceData4 = Singleton<Table<InstanceData>>.me.GetById(40302); if (instanceData4 != null) { scenename4 = instanceData4.SceneId1; } RealStartBattle(startdata.battleType, startdata.pvpData, scenename4, startdata.replay); break;
                case BattleType.BattleType_FakeBattle: StartFakeBattle(); break;
                case BattleType.BattleType_KOF: string scenename7_ = "BattleScene010"; InstanceData instanceData8_ = Singleton<Table<InstanceData>>.me.GetById(40201); if (instanceData8_ != null) { scenename7_ = instanceData8_.SceneId1; } RealStartBattle(startdata.battleType, startdata.pvpData, scenename7_); break;
                case BattleType.BattleType_ThousandLayersTower: string scenename9 = "qiancengta"; RealStartBattle(startdata.battleType, startdata.pvpData, scenename9); break;
               
            }
        }

        private void StartFakeBattle()
        {
            currentBattleData.Reset();
            // Seven slots hold six roles plus the animal. Config row 1 fills the player side and
            // row 3 fills the opponent side.
            currentBattleData.roles = new RoleData[7];
            currentBattleData.battleType = BattleType.BattleType_FakeBattle;
            currentBattleData.waveCount = 1;
            currentBattleData.battleSceneForOnlyOneWave = "BattleScene024";
			Singleton<Table<FakeBattleConfigData>>.me.LoadDirectly("Csv/FakeBattleConfig", true);
            FillRolesByRoleGroup(ref currentBattleData.roles, Singleton<Table<FakeBattleConfigData>>.me.GetById(1));
            FillRolesByRoleGroup(ref currentBattleData.oppositeRoles, Singleton<Table<FakeBattleConfigData>>.me.GetById(3));

            Game.Ins.ScreenBottomBg.SetActive(false);
	        Game.Ins.DontDestroyOnloadObject();
            
            Game.Ins.RegisterSceneLoadOver(LoadBattleSceneOver);
            Singleton<SceneResPreLoad>.me.StartUp(currentBattleData);
            Game.Ins.LoadSceneByName(currentBattleData.battleSceneForOnlyOneWave, true);
        }

        /// <summary>
        /// roles needs at least 7 entries: slots 0 to 5 hold roles and slot 6 holds the animal. An
        /// id of 0 leaves a slot null. The three optional groups are not read.
        /// </summary>
        public static void FillRolesByRoleGroup(ref RoleData[] roles, RoleGroupData idGroup, RoleGroupData starGroup=null, RoleGroupData levelGroup=null, RoleGroupData qualityGroup=null)
        {
            roles[0] = idGroup.Role0 == 0 ? null : Singleton<Table<CardTableData>>.me.GetById(idGroup.Role0).ToBattle();
            roles[1] = idGroup.Role1 == 0 ? null : Singleton<Table<CardTableData>>.me.GetById(idGroup.Role1).ToBattle();
            roles[2] = idGroup.Role2 == 0 ? null : Singleton<Table<CardTableData>>.me.GetById(idGroup.Role2).ToBattle();
            roles[3] = idGroup.Role3 == 0 ? null : Singleton<Table<CardTableData>>.me.GetById(idGroup.Role3).ToBattle();
            roles[4] = idGroup.Role4 == 0 ? null : Singleton<Table<CardTableData>>.me.GetById(idGroup.Role4).ToBattle();
            roles[5] = idGroup.Role5 == 0 ? null : Singleton<Table<CardTableData>>.me.GetById(idGroup.Role5).ToBattle();
            roles[6] = idGroup.Animal0 == 0 ? null : Singleton<Table<CardTableData>>.me.GetById(idGroup.Animal0).ToBattle();

            // Quality is forced to 7 on the six role slots only; the animal slot keeps its table
            // value.
            for (int i = 0; i < 6; i++)
            {
                if (roles[i] != null)
                {
                    roles[i].Quality = 7;
                }
            }
        }

        /// <summary>
        /// StepCount must not exceed 3, since each wave reads one of the three scene columns by
        /// index.
        /// </summary>
        private void StartInstanceBattle(BattleStartData serverData)
        {
            currentBattleData.Reset();
            this.currentBattleData.randomSeed = serverData.pveData.Seed;
            this.currentBattleData.battleType = serverData.battleType;
            InstanceData idata = Singleton<Table<InstanceData>>.me.GetById(serverData.instanceId);

            Debuger.Log("StartPVEBattle:battleType(" + serverData.battleType + "),StepCount(" + idata.StepCount + "),instanceId(" + serverData.instanceId + ")");
            battleScenes.Clear();
            int roundCount = idata.StepCount;
            if (roundCount > 0) { battleScenes.Add(idata.SceneId1); }
            if (roundCount > 1) { battleScenes.Add(idata.SceneId2); }
            if (roundCount > 2) { battleScenes.Add(idata.SceneId3); }

            this.currentBattleData.waveCount = idata.StepCount;

            Dictionary<int, RoleData> monsterRoledatas = GetHost.Get().GetBattleHostHelper().GetBanchesMoster(serverData.pveData.MonsterGroup);
            if (currentBattleData.battleType == BattleType.BattleType_LabourIns)
            {
                InsteadMonstersData(ref monsterRoledatas, serverData.pveData.Monsters);
            }
            else if (currentBattleData.battleType == BattleType.BattleType_None)
            {
                InsteadMonstersDtpData(ref monsterRoledatas, serverData.instanceId);
            }
            FillMonsterRoundData(ref currentBattleData, monsterRoledatas, battleScenes);
            this.currentBattleData.callRole = GetHost.Get().GetBattleHostHelper().GetPveCallMonster();
            GetCampCardRoleDatas(ref this.currentBattleData, serverData.pveData.Self,true);
            this.currentBattleData.dropPacks = serverData.DropPacks;
			this.currentBattleData.battlecameratype = (BattleCameraType)idata.ViewType;

            Game.Ins.RegisterSceneLoadOver(LoadBattleSceneOver);
            Singleton<SceneResPreLoad>.me.StartUp(currentBattleData);
            // At least one wave is required, because the first wave's scene is loaded.
            Game.Ins.LoadSceneByName(this.currentBattleData.monsterDatas[0].sceneName, true);

        }

        /// <summary>
        /// Keys from 9 up are monsters. The server list is indexed by the same key, so it must hold
        /// at least key + 1 entries.
        /// </summary>
        void InsteadMonstersData(ref Dictionary<int, RoleData> monsterRoledatas, List<BattleInterface.CardResultData> monsters)
        {
            foreach (var monster in monsterRoledatas)
            {
                if (monster.Key >= 9 && monsters != null)
                {
                    monster.Value.Hp = monsters[monster.Key].Hp;
                }
            }
        }

        void InsteadMonstersDtpData(ref Dictionary<int, RoleData> monsterRoledatas, int insId)
        {
            // Integer division selects instance ids 10100 to 10199; for example, 10123 / 100 is
            // 101.
            if (insId / 100 == 101)
            {
                foreach (var monster in monsterRoledatas)
                {
                    if (monster.Key >= 9)
                    {
                        monster.Value.Dtp = 0;//金币关卡怪物金币掉落固定为0
                    }
                }
            }
        }


        /// <summary>
        /// Monster keys are slot + (wave + 1) * 9, so wave 0 reads keys 9 upward and wave 1 reads
        /// keys 18 upward; for example, wave 1 slot 2 reads key 20. A missing key or a monster with
        /// Hp 0 leaves the slot null, and each wave is appended to monsterDatas.
        /// </summary>
        void FillMonsterRoundData(ref BattleData currentBattleData, Dictionary<int, RoleData> monsterRoledatas, List<string> battleScenes)
        {
            for (int k = currentBattleData.waveCount, roundIndex = 0; roundIndex < k; roundIndex++)
            {
                BattleMosnterRoundData wave = new BattleMosnterRoundData();
                for (int j = 0; j < wave.mosnterCardsData.Length; j++)
                {
                    if (monsterRoledatas.ContainsKey(j + ((roundIndex + 1) * 9)) && monsterRoledatas[j + ((roundIndex + 1) * 9)].Hp != 0)
                    {
                        wave.mosnterCardsData[j] = monsterRoledatas[j + ((roundIndex + 1) * 9)];
                    }
                    else
                    {
                        wave.mosnterCardsData[j] = null;
                    }
                }
                wave.sceneName = battleScenes[roundIndex];
                currentBattleData.monsterDatas.Add(wave);
            }
        }

        private void RealStartBattle(BattleType battleType, PVPServerBattleData serverPvpData, string sceneName,bool isreplay=false)
        {
            currentBattleData.Reset();
            this.currentBattleData.battleType = battleType;
            this.currentBattleData.randomSeed = serverPvpData.Seed;

            Game.Ins.SwitchPanel(SwitchPanelType.SwitchHidePanel, PanelID.MainPanel);

            GetCampCardRoleDatas(ref currentBattleData, serverPvpData.Self,true);
            GetCampCardRoleDatas(ref currentBattleData, serverPvpData.Target, false);
            this.currentBattleData.battleSceneForOnlyOneWave = sceneName;
            this.currentBattleData.waveCount = 1;
            this.currentBattleData.replay = isreplay;

            // Strength runs setup in the current scene, with no preload and no scene load.
            if (battleType == BattleType.BattleType_Exped)
            {
                LoadBattleSceneOver();
            }
            else 
            {
                Game.Ins.RegisterSceneLoadOver(LoadBattleSceneOver);
                Singleton<SceneResPreLoad>.me.StartUp(currentBattleData);
                Game.Ins.LoadSceneByName(this.currentBattleData.battleSceneForOnlyOneWave, true);
            }
        }

        /// <summary>
        /// Unregister first so the handler runs once per load. DestroyImmediate removes the old
        /// holder at once, before the new holder's components are added.
        /// </summary>
        void LoadBattleSceneOver()
        {
            Game.Ins.UnRegisterSceneLoadOver(LoadBattleSceneOver);
            if(BattleClientSystem.GetInstance != null)
            {
                GameObject.DestroyImmediate(BattleClientSystem.GetInstance.gameObject);
            }
            GameObject NotDestoryBattScene = new GameObject();
            NotDestoryBattScene.name = "BattleXSystemNoDestroy(Clone)";
            NotDestoryBattScene.AddComponent<BattleClientSystem>();
            NotDestoryBattScene.AddComponent<BattleClientScene>();
            NotDestoryBattScene.AddComponent<BattleDropManager>();

            BattleClientSystem.GetInstance.CreateUIDynamicPanel();  
            BattleClientScene.GetInstance().InitBattleScene(this.currentBattleData.battleType);
            // InitBattleSystem runs before the UI setup and before the battleType check below,
            // which reads BattleClient.
            Singleton<BattleClient>.me.InitBattleSystem(this.currentBattleData);
            BattleClientSystem.GetInstance.InitBattleConfigAndUI(true);
            if (Singleton<BattleClient>.me.battleType == BattleType.BattleType_KOF)
            {
                PanelManage.me.GetPanel<UIBattleKOFClient>(PanelID.BattleKOFPanelClient).InitBattleKOF(currentBattleData);
            }
            else
            {
                PanelManage.me.GetPanel<UIBattleXClient>(PanelID.BattlePanelClient).UpdateBattleXRolesIcon(currentBattleData);
            }
        }

		/// <summary>
		/// Card index i fills slot i of the chosen side, so the target array must be at least
		/// cards.Count long. A null card leaves its slot unchanged.
		/// </summary>
		void GetCampCardRoleDatas(ref BattleData battleData, List<BattleServerCard> cards,bool isSelf)
		{
			for(int i=0;i<cards.Count;i++)
			{
				if(cards[i]!=null)
				{
					RoleData roleData = GetRoleData(cards[i]);
					if(isSelf)
					{
						battleData.roles[i]=roleData;
					}
					else
						battleData.oppositeRoles[i]=roleData;
				}
			}
		}

		/// <summary>
		/// An Id of 0 yields an empty slot. Server stats are written onto the DeepCopy result, not
		/// onto the object from ToBattle.
		/// </summary>
		RoleData GetRoleData(BattleServerCard serverRoleData)
		{
			if (serverRoleData.Id == 0)
			{
				return null;
			}
			CardTableData roleTableData = Singleton<Table<CardTableData>>.me.GetById(serverRoleData.Id);
			RoleData roleData = roleTableData.ToBattle();
			RoleData retRoleData = (RoleData)roleData.DeepCopy();

            retRoleData.Start = serverRoleData.Star;
            retRoleData.Quality = serverRoleData.Quality;
            retRoleData.Hp = serverRoleData.Hp;
            retRoleData.MaxHp = serverRoleData.MaxHp;
            retRoleData.Mp = serverRoleData.Mp;
            retRoleData.Ap = serverRoleData.Ap;
            retRoleData.Dpp = serverRoleData.Dpp;
            retRoleData.Dmp = serverRoleData.Dmp;
            retRoleData.Cp = serverRoleData.Cp;
            retRoleData.Dcp = serverRoleData.Dcp;
            retRoleData.Tp = serverRoleData.Tp;
            retRoleData.Dtp = serverRoleData.Dtp;
            retRoleData.Sp = serverRoleData.Sp;
            // Skills needs 3 entries, PassSkills needs 2 and PursuitSkills needs 2.
            retRoleData.Skill0 = serverRoleData.Skills[0];
            retRoleData.Skill1 = serverRoleData.Skills[1];
            retRoleData.Skill2 = serverRoleData.Skills[2];
            retRoleData.Skill3 = serverRoleData.PassSkills[0];
            retRoleData.Skill4 = serverRoleData.PassSkills[1];
            retRoleData.Pursuit0 = serverRoleData.PursuitSkills[0];
            retRoleData.Pursuit1 = serverRoleData.PursuitSkills[1];
            retRoleData.Rep = serverRoleData.Rep;
            retRoleData.Rhp = serverRoleData.Rhp;
            retRoleData.Level = serverRoleData.Level;
            retRoleData.Break = serverRoleData.Break;
            Debuger.LogWarning("GetRoleData:Id(" + retRoleData.Id + "),Level(" + retRoleData.Level + "),Break(" + retRoleData.Break + ")");
            //变身
            if (retRoleData.Break)
            {
                string[] FosterModelName = roleTableData.FosterModelName;
                if (FosterModelName != null)
                {
                    retRoleData.Model = new string[FosterModelName.Length];
                    for (int i = 0; i < FosterModelName.Length; i++)
                        retRoleData.Model[i] = FosterModelName[i];
                }
                string[] FosterSkillScript = roleTableData.FosterSkillScript;
                if (FosterSkillScript != null)
                {
                    retRoleData.SkillScript = new string[FosterSkillScript.Length];
                    for (int i = 0; i < FosterSkillScript.Length; i++)
                        retRoleData.SkillScript[i] = FosterSkillScript[i];
                }
                retRoleData.Icon = roleTableData.Foster2DFigure;
            }
            return retRoleData;
        }

        public PVPBattleResultData GetPVPBattleResultData()
        {
            return m_pvpCurResultData;
        }

        public PVPBattleResultData GetPVPServerResultData()
        {
            return m_pvpServerResultData;
        }

        public BattleResult GetPVEResultData()
        {
            return Singleton<BattleClient>.me.GetHostBattleResult();
        }

        public Queue<ManualInputData> GetPVEManualQueue()
        {
            return Singleton<BattleClient>.me.GetHostPVEManualQueue();
        }

        public int GetCallAnimalStep()
        {
            return Singleton<BattleClient>.me.callAnimalStep;
        }

        List<Net.MsgData> m_listRewardNetData = new List<Net.MsgData>();

        /// <summary>
        /// The list is copied, so later changes to the caller's list have no effect. Null clears
        /// the list.
        /// </summary>
        public void SetRewardNetData(List<Net.MsgData> listNetData)
        {

            m_listRewardNetData.Clear();
            if (listNetData != null)
            {
                for (int iIndex = 0; iIndex < listNetData.Count; ++iIndex)
                {
                    m_listRewardNetData.Add(listNetData[iIndex]);
                }
            }
        }
        public List<Net.MsgData> GetRewardNetData()
        {
            return m_listRewardNetData;
        }
        List<int> SelfLiveRoleIds = new List<int>();
        /// <summary>
        /// Server result slot i maps to roles[i] for Self and to roles[i + 9] for Target. Dead
        /// units play their death, living in-battle units lose their buffs, and only living Self
        /// slots are kept for the victory run.
        /// </summary>
        private void BattleSkipHandle()
        {
            SelfLiveRoleIds.Clear();
            float time = 0.0f;

            DataMgr.DataManager.getDamagePaiHangData().GetDamageData(m_pvpServerResultData.Statistics);
            for (int iIndex = 0; iIndex < m_pvpServerResultData.Self.Count; ++iIndex)
            {
                if (m_pvpServerResultData.Self[iIndex] != null)
                {
                    if (m_pvpServerResultData.Self[iIndex].Hp == 0)
                    {
                        Singleton<BattleClient>.me.roles[iIndex].ExpdBattleToDeath();
                    }
                    else if (Singleton<BattleClient>.me.roles[iIndex].isInBattle)
                    {
                        Singleton<BattleClient>.me.roles[iIndex].ClearAllBuff();
                        SelfLiveRoleIds.Add(iIndex);
                    }
                }
            }

            for (int iIndex = 0; iIndex < m_pvpServerResultData.Target.Count; ++iIndex)
            {
                if (m_pvpServerResultData.Target[iIndex] != null)
                {
                    if (m_pvpServerResultData.Target[iIndex].Hp == 0)
                    {
                        Singleton<BattleClient>.me.roles[iIndex + 9].ExpdBattleToDeath();
                    }
                    else if (Singleton<BattleClient>.me.roles[iIndex + 9].isInBattle)
                    {
                        Singleton<BattleClient>.me.roles[iIndex + 9].ClearAllBuff();
                    }
                }
            }

            if (m_pvpServerResultData.WinBattle == true)
            {
                for (int roleIndex = 0; roleIndex < SelfLiveRoleIds.Count; ++roleIndex)
                {
                    ClientRole role = Singleton<BattleClient>.me.roles[SelfLiveRoleIds[roleIndex]];
                    // The target spot depends on the runner's order among the survivors and on
                    // their count, not on its slot.
                    Transform roleRunLocation = BattleClientScene.GetInstance().GetRoleWinBattleTransform(roleIndex, SelfLiveRoleIds.Count);
                    float magnitude = (roleRunLocation.position- role.model.transform.position).magnitude;
                    // Runners move at 4 units per second, so a distance of 10 takes 2.5 s. Cheer
                    // waits for the longest run.
                    float tweenTime = (float)(magnitude / 4.0f);
                    mTweenPosition.TweenPosition(role.model, tweenTime, role.model.transform.position, roleRunLocation.position,null);
                    role.AddPlayAnim("run", tweenTime, 0.0f);
                    if (time < tweenTime)
                    {
                        time = tweenTime;
                    }
                }
                // A loss skips the run and raises the callback at once. A win raises it later from
                // Cheer.
                Game.Ins.InvokeFun(Cheer, time);
            }
            else
            {
                cbBattleOver.Invoke(battleResultData);
            }
        }

        /// <summary>
        /// The voice line uses one random survivor, since Range's upper bound is exclusive. Every
        /// survivor plays "win" before the callback.
        /// </summary>
        private void Cheer()
        {
            if (SelfLiveRoleIds.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, SelfLiveRoleIds.Count);
                SingletonMonoBehaviour<AudioManager>.me.Play("Audios/duibai/choukaduibai/" + Singleton< BattleClient>.me.roles[SelfLiveRoleIds[index]].data.Id.ToString() + "_0", AudioManager.ChannelName.Dialogue, false, false);
            }
            else
            {
                Debuger.LogWarning("Error PlayRolesSound:roles is 0 !");
            }
            for (int roleIndex = 0; roleIndex < SelfLiveRoleIds.Count; ++roleIndex)
            {
                ClientRole role = Singleton<BattleClient>.me.roles[SelfLiveRoleIds[roleIndex]];   
                role.AddPlayAnim("win", 1, 0.0f);
            }
            cbBattleOver.Invoke(battleResultData);        
        }

    }
}
