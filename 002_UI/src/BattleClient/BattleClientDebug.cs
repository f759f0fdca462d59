/*
 * A debug MonoBehaviour that builds a BattleData from role-group table ids set in the Inspector,
 * loads a battle scene asynchronously and then starts the client battle in it. It also offers a
 * random-roster test, a check of a PVP battle read from JSON, and a PVE recheck for one battle
 * type. The start paths share currentBattleData, which is set before the scene load and read once
 * the load is done. The order is: reset BattleClient, load tables, build data, keep this object
 * and the UI root alive, load the scene, then rebuild the system objects and start the game.
 */
using UnityEngine;
using UI;
using BattleInterface;
using System.Collections.Generic;
using System.Collections;
using Net;
using System.IO;
using UnityEngine.SceneManagement;

namespace BattleClient
{
	public class BattleClientDebug : MonoBehaviour
	{
		public delegate void BackDelegate();
		/// <summary>
		/// Set by the first Awake only, so a later copy of this component never replaces it.
		/// </summary>
		private static BattleClientDebug instance ;

        /// <summary>
        /// InvokeFun stores here the last callback passed to it.
        /// </summary>
        public BackDelegate mOnCallBack;

		[SerializeField]
		public BattleConfig battleConfig;
		[SerializeField]
		public DebugInfo debugInfo;

        private BattleData currentBattleData;

		/// <summary>
		/// Role-group ids, one per wave and indexed by wave; CheckConfig requires at least
		/// waveCount entries.
		/// </summary>
		public List<int> monsterGroups ;
		/// <summary>
		/// Scene names indexed by wave, in parallel with monsterGroups.
		/// </summary>
		public List<string> scenNames;

		/// <summary>
		/// Role-group id for the player side, looked up in the RoleGroupData table by
		/// InitBattleData.
		/// </summary>
		public int playerGroup ;
		public int monsterGroup ;
	
		/// <summary>
		/// Maps a monster card id to the card id used for battleData.callRole in Trial battles.
		/// </summary>
		private Dictionary<int,int> BossMonsterIds = new Dictionary<int,int>{{30041,20191},{30051,20251},{30061,20201},{30071,20211},{30091,20231}};
		private bool showInputBox = false;

		/// <summary>
		/// Must be above zero; single-wave battle types force it back to 1.
		/// </summary>
		public int waveCount = 1 ;

		/// <summary>
		/// CheckPVEResult replaces its manuals and reruns the host battle with it.
		/// </summary>
		public BattleInterface.InputData currentInputdata;

		/// <summary>
		/// Set by StartNewBattleDebug and passed to InitBattleDebugSystem once the scene has
		/// loaded.
		/// </summary>
		public BattleInterface.InputData inputData ;

		private string inputString = string.Empty;

		/// <summary>
		/// Returns null until some instance has run Awake.
		/// </summary>
		public static BattleClientDebug GetInstance()
		{
			return instance;
		}

		void Awake()
		{
            Debuger.LogError(1);
			if(null == instance)
            {
				instance = this; 
			}
		}

        /// <summary>
        /// Calls onCallBack after time seconds through a coroutine on this component.
        /// </summary>
        public void InvokeFun(BackDelegate onCallBack,float time)
        {
            mOnCallBack = onCallBack;
            StartCoroutine(DelayFun(time, onCallBack));
        }

		private IEnumerator DelayFun(float time,BackDelegate onCallBack)
		{
			yield return new WaitForSeconds(time);
			onCallBack();
		}

		void Update()
		{
			
		}

		/// <summary>
		/// Loads each CSV table once; the hasLoaded guards make repeat calls cheap. It must run
		/// before any GetById lookup in this class.
		/// </summary>
		private void LoadTable()
		{
			if(!Singleton<Table<CardTableData>>.me.hasLoaded)
			{
				Singleton<Table<CardTableData>>.me.LoadDirectly("Csv/Card", false);
			} 
			if(!Singleton<Table<PassiveSkillTableData>>.me.hasLoaded)
			{
				Singleton<Table<PassiveSkillTableData>>.me.LoadDirectly("Csv/PassiveSkill", false);
			} 
			if(!Singleton<Table<SkillTableData>>.me.hasLoaded)
			{
				Singleton<Table<SkillTableData>>.me.LoadDirectly("Csv/Skill", false);
			} 
			if(!Singleton<Table<BuffTableData>>.me.hasLoaded)
			{
				Singleton<Table<BuffTableData>>.me.LoadDirectly("Csv/Buff", false);
			}
			if(!Singleton<Table<RoleGroupData>>.me.hasLoaded)
			{
				Singleton<Table<RoleGroupData>>.me.LoadDirectly("Csv/rolegroup", false);
			}
			if(!Singleton<Table<ModelConfig>>.me.hasLoaded)
			{
				Singleton<Table<ModelConfig>>.me.LoadDirectly("Csv/ModelConfig", false);
			}
			if(!Singleton<Table<SceneConfigData>>.me.hasLoaded)
			{
				Singleton<Table<SceneConfigData>>.me.LoadDirectly("Csv/SceneConfig", false);
			}
			if(!Singleton<Table<PursuitSkillData>>.me.hasLoaded)
			{
				Singleton<Table<PursuitSkillData>>.me.LoadDirectly("Csv/PursuitSkill", false);
			}
			if(!Singleton<Table<FriendshipData>>.me.hasLoaded)
			{
				Singleton<Table<FriendshipData>>.me.LoadDirectly("Csv/Friendship", false);
			}
			if(!Singleton<Table<BatterConfigData>>.me.hasLoaded)
			{
				Singleton<Table<BatterConfigData>>.me.LoadDirectly("Csv/BatterConfig", false);
			}
			if (!Singleton<Table<ClassesData>>.me.hasLoaded)
			{
				Singleton<Table<ClassesData>>.me.LoadDirectly("Csv/Classes", false);
			}
			if (!Singleton<Table<ComboData>>.me.hasLoaded)
			{
				Singleton<Table<ComboData>>.me.LoadDirectly("Csv/Combo", false);
			}
		}

		/// <summary>
		/// Collects role ids from the group: three slots for KOF, seven for every other type (Role0
		/// to Role5 plus Animal0). Each slot is set by index, and a zero id leaves it null. The
		/// array must have at least that many slots, and slots past the count are not touched.
		/// </summary>
		private void FillRoleDatas(ref RoleData[] roledatas,RoleGroupData roleGroupData)
		{
			List<int> roleids = new List<int>();
			roleids.Add(roleGroupData.Role0);
			roleids.Add(roleGroupData.Role1);
			roleids.Add(roleGroupData.Role2);
			if(battleConfig.battleType != BattleType.BattleType_KOF)
			{
				roleids.Add(roleGroupData.Role3);
				roleids.Add(roleGroupData.Role4);
				roleids.Add(roleGroupData.Role5);
				roleids.Add(roleGroupData.Animal0);
			}

			for (int i = 0; i < roleids.Count;i++ )
			{
				roledatas[i] = null ;
				if(0 != roleids[i]){
					roledatas[i] = GetRoleDataById(roleids[i],i,roleGroupData.BossPos);
				}
			}
		}

		/// <summary>
		/// bossindex is a 1-based position and 0 means no boss: with bossindex 3, only roleindex 2
		/// is marked. The defaults (-1, 0) never mark a boss. A null conversion is returned as is.
		/// </summary>
		private RoleData GetRoleDataById(int cardid,int roleindex= -1,int bossindex = 0)
		{
			RoleData roleData = DataConvert1.ToBattle(Singleton<Table<CardTableData>>.me.GetById(cardid));
			if(null != roleData)
			{
				// Each role starts with no Mp and full Hp.
				roleData.Mp = 0;
				roleData.Hp = roleData.MaxHp;
				if(bossindex != 0 && roleindex == bossindex - 1)
				{
					roleData.IsBoss = true;
				}
				// Level and the two pursuit skills come from BatterConfig when it has a row for
				// this card, looked up by the converted role's Id.
				BatterConfigData batterConfigData = Singleton<Table<BatterConfigData>>.me.GetById(roleData.Id);
				if (batterConfigData != null) 
				{
					roleData.Level = batterConfigData.Level;
					roleData.Pursuit0 = batterConfigData.Skill_1;
					roleData.Pursuit1 = batterConfigData.Skill_2;
				}
			}
			return roleData;
		}

		/// <summary>
		/// A null group returns early, leaving roundData as it was. A null roundData gets a new
		/// instance first. The fixed scene name is a default that both callers overwrite.
		/// </summary>
		private void FillMosnterRoundData(ref BattleMosnterRoundData roundData, RoleGroupData monsterGroupData)
		{
			if(null == monsterGroupData)
				return ;

			if(null == roundData)
			{
				roundData = new BattleMosnterRoundData();
			}

			if(null != monsterGroupData)
			{
				FillRoleDatas(ref roundData.mosnterCardsData,monsterGroupData);
                roundData.sceneName = "BattleScene004" ;
			}

		}

		/// <summary>
		/// Multi-wave types build one monster round per wave. Any other type fills oppositeRoles
		/// from the first group, as a single wave. If CheckConfig fails, it returns before touching
		/// currentBattleData or loading a scene.
		/// </summary>
		private void InitBattleData(bool replay = false)
		{
			BattleData battleData = new BattleData();
			battleData.battleType = battleConfig.battleType;
            // Default scene, used as is only by the single-wave branch.
            string listScenName = scenNames[0];
			bool checkConfigResult = CheckConfig();
			if(checkConfigResult){
				if(battleData.battleType == BattleType.BattleType_None ||
                   battleData.battleType == BattleType.BattleType_Trial ||
                   battleData.battleType == BattleType.BattleType_Trian ||
                   battleData.battleType == BattleType.BattleType_GodAnimal||
                    battleData.battleType == BattleType.BattleType_LabourIns||
                    battleData.battleType == BattleType.BattleType_HeroTrain||
                    battleData.battleType == BattleType.BattleType_WorldBoss)//多波怪
				{
					// A wave whose group id is not in the table is skipped, so monsterDatas can
					// end up shorter than waveCount.
					for(int i = 0 ; i < waveCount;i++)
					{
                		int monstergroup = monsterGroups[i];
                        string listScenName1 = scenNames[i];
						RoleGroupData roleDataGroup = Singleton<Table<RoleGroupData>>.me.GetById(monstergroup);
						if(roleDataGroup != null)
						{
							BattleMosnterRoundData roundData = new BattleMosnterRoundData();
							FillMosnterRoundData(ref roundData,roleDataGroup);
                            roundData.sceneName = listScenName1;
							battleData.monsterDatas.Add(roundData);
						}
                	}
                    // The scene to load is that of the first round that was built, not always
                    // scenNames[0].
                    listScenName = battleData.monsterDatas[0].sceneName;
					// Searches the last built round for the first card listed in BossMonsterIds.
					// The mapped card then becomes callRole, built with the default indices so
					// that it is never marked as a boss.
					if(battleData.battleType == BattleType.BattleType_Trial)
					{
						MonsterGroupData monsterGroupData = new MonsterGroupData();
						monsterGroupData.Level = 70;
						monsterGroupData.Quality = 9;
						monsterGroupData.Star = 5;
						monsterGroupData.Threshold = 1;
						int roundCount = battleData.monsterDatas.Count;
						BattleMosnterRoundData trialMonsterData = battleData.monsterDatas[roundCount - 1];
						for(int i = 0;i < trialMonsterData.mosnterCardsData.Length;i++)
						{
							RoleData roleData = trialMonsterData.mosnterCardsData[i];
							if(null != roleData && BossMonsterIds.ContainsKey(roleData.Id))
							{
								battleData.callRole = GetRoleDataById(BossMonsterIds[roleData.Id]);
								break;
							}
						}
					}
				}
				else
				{
					// Keeps waveCount consistent with the single wave built here.
					waveCount = 1;
					int monstergroup = monsterGroups[0];
					RoleGroupData monsterData = Singleton<Table<RoleGroupData>>.me.GetById(monstergroup);
					FillRoleDatas(ref battleData.oppositeRoles, monsterData);
                    battleData.battleSceneForOnlyOneWave = listScenName;
				}
				battleData.battlecameratype = BattleCameraType.CameraMain;
				RoleGroupData playerData = Singleton<Table<RoleGroupData>>.me.GetById(playerGroup);
				FillRoleDatas(ref battleData.roles,playerData);
                currentBattleData = battleData;
			}
			else
			{
				return;
			}
			// Keeps this object and the UI root alive across the scene load, so the loading
			// coroutine and currentBattleData survive it.
			_DonnotDestroy();
			StartCoroutine(_LoadingScene(listScenName));
		}

		/// <summary>
		/// Runs after the scene has loaded. The UI panel and scene are set up before BattleClient
		/// reads currentBattleData, and the type-specific panel is filled last.
		/// </summary>
		private void _RealStartGame()
		{
			BattleClientSystem.GetInstance.CreateUIDynamicPanel();
            BattleClientScene.GetInstance().InitBattleScene(currentBattleData.battleType);
			Singleton<BattleClient>.me.InitBattleSystem(currentBattleData);
			BattleClientSystem.GetInstance.InitBattleConfigAndUI(true);
            UI.PanelManage.me.getPanelById(PanelID.BattlePanelClient).SetVisible(true);
			if(Singleton<BattleClient>.me.battleType == BattleType.BattleType_KOF)
			{
				UI.PanelManage.me.GetPanel<UIBattleKOFClient>(PanelID.BattleKOFPanelClient).InitBattleKOF(currentBattleData);
			}
			else
			{
				UI.PanelManage.me.GetPanel<UIBattleXClient>(PanelID.BattlePanelClient).UpdateBattleXRolesIcon(currentBattleData);
			}
		}

        /// <summary>
        /// Rejects settings that would index past the lists. For example, waveCount 3 with two
        /// monster groups returns false.
        /// </summary>
        private bool CheckConfig()
        {
            if (0 >= waveCount)
            {
                Debuger.LogError("wave count less than 0.");
                return false;
            }
            if (monsterGroups.Count < waveCount)
            {
                Debuger.LogError("monster groups count is less than waveCount.");
                return false;
            }
            if (scenNames.Count < waveCount)
            {
                Debuger.Log("scene count is less than wave count.");
                return false;
            }
            return true;
        }

		/// <summary>
		/// Resets BattleClient, loads tables and opens the client log before building the data.
		/// InitBattleData then goes on to load the scene.
		/// </summary>
		private void StartDebugBattle()
		{
			Singleton<BattleClient>.me.Reset();
			Singleton<BattleClient>.me.replay = false;
			LoadTable();
			DebugHostInit(false);
            InitBattleData();
		}

		/// <summary>
		/// Builds three random monster waves and a random player roster as a normal PVE battle,
		/// without opening the log file.
		/// </summary>
		private void StartSingleRondomTest()
		{
			Singleton<BattleClient>.me.Reset();

			LoadTable();
			BattleData battleData = new BattleData();
			battleData.battleType = BattleType.BattleType_None;
			//随机怪物的id
			for (int i = 0; i < 3; i++) 
			{
				RoleGroupData tempRoleGroup = new RoleGroupData ();
				RandomFillRoleGroupData (ref tempRoleGroup);
				BattleMosnterRoundData roundData = new BattleMosnterRoundData ();
				FillMosnterRoundData (ref roundData, tempRoleGroup);
                roundData.sceneName = "BattleScene004";
				battleData.monsterDatas.Add (roundData);
			}
			//随机自己怪的id
			RoleGroupData testRoleGroup = new RoleGroupData();
			// RandomFillRoleGroupData sets Role0 to Role5 only, so Animal0 keeps whatever value
			// the new RoleGroupData has.
			RandomFillRoleGroupData(ref testRoleGroup);
			FillRoleDatas(ref battleData.roles, testRoleGroup);
			currentBattleData = battleData;
            _DonnotDestroy();
            StartCoroutine(_LoadingScene(currentBattleData.monsterDatas[0].sceneName));
		}

		private void RandomFillRoleGroupData(ref RoleGroupData roleGroupData)
		{
			roleGroupData.Role0 = RandomGetCardId();
			roleGroupData.Role1 = RandomGetCardId();
			roleGroupData.Role2 = RandomGetCardId();
			roleGroupData.Role3 = RandomGetCardId();
			roleGroupData.Role4 = RandomGetCardId();
			roleGroupData.Role5 = RandomGetCardId();
			
		}
		/// <summary>
		/// Draws table rows at random (Random.Range with ints excludes len) and retries until it
		/// finds a card whose Type is not 3. The table must hold at least one such card.
		/// </summary>
		private int RandomGetCardId()
		{
			while(true)
			{
				int len = Singleton<Table<CardTableData>>.me.datas.Length;
				CardTableData cardData = Singleton<Table<CardTableData>>.me.datas[Random.Range(0,len)];
				if (cardData.Type != 3) {
					return cardData.Id;
				}
			}
		}

		/// <summary>
		/// Skips LoadTable and DebugHostInit, so it relies on tables loaded by an earlier run.
		/// </summary>
		private void ReplayDebugBattle()
		{
			Singleton<BattleClient>.me.Reset();
			InitBattleData(true);
		}
    	 
        /// <summary>
        /// The start buttons are drawn only while BattleClient is not initialised, and the save
        /// button only once it is.
        /// </summary>
        void OnGUI()
		{
            if(!Singleton<BattleClient>.me.hasInit)
			{
                // The button label shows the battle type that StartDebugBattle will use.
                string strRunner = "Init" + '\n' + GetBattleTypeName(battleConfig.battleType);
				if(GUI.Button(new Rect(0, 0, 100, 100), strRunner))
				{
					StartDebugBattle();   
				}
				if(GUI.Button(new Rect(100, 0, 100, 100), "Replay"))
				{
					ReplayDebugBattle();   
				}
				if(GUI.Button(new Rect(500, 0, 100, 100), "RandomTest"))
				{
					StartSingleRondomTest();   
				}
				if(GUI.Button(new Rect(600, 0, 100, 100), "ShowInputBox"))
				{
					showInputBox = !showInputBox;   
				}
				if(showInputBox)
				{
					inputString = GUI.TextArea(new Rect(0, 100, 600, 200), inputString);
					if(GUI.Button(new Rect(600, 100, 100, 100), "CheckBattle"))
					{
						CheckBattle(inputString);   
					}
				}
				if(GUI.Button(new Rect(0, 100, 100, 100), "StartKOF"))
				{
					StartKOFDebugBattle();   
				}

				if (GUI.Button(new Rect(0, 500, 150, 50), "LoadBattleData"))
				{
					Singleton<BattleClient>.me.LoadFakeBattleData();
				}
			}
			if(Singleton<BattleClient>.me.hasInit)
			{
				if (GUI.Button(new Rect(0, 400, 150, 50), "SaveBattleData"))
				{
					Singleton<BattleClient>.me.SaveBattleData();
				}
			}
		}
		
		/// <summary>
		/// Opens the shared Logger on a file in a fixed folder. CheckPVEResult passes true to get
		/// the server log name; the other callers use the client name.
		/// </summary>
		public  void DebugHostInit(bool server = false)
		{
			UnityEngine.Debug.Log("DebugHostInit:");
            string folder = "D:/BattleCheckLog/";
            string name = server ? "Server.log" : "Client.log";
            ParameterDef.CreateDirectory(folder);
            Singleton<Logger>.me.Open(folder + name);
		}
		/// <summary>
		/// 在服务器上面验证
		/// </summary>
		public IEnumerator CheckBattleSever(string json)
		{
			// The JSON is URL-escaped into the query string; null is sent as an empty value.
			string url = "http://203.0.113.51:2090/pvpget?data=" + System.Uri.EscapeDataString(json ?? string.Empty);
			WWW www = new WWW (url);
			// Waits until the request finishes.
			yield return www;
		}
		/// <summary>
		/// 在本地上面验证
		/// </summary>
		public void CheckBattle(string json)
		{
			StartCoroutine (CheckBattleSever (json));
			LoadTable ();
			DebugHostInit(false);
			PVPServerBattleData pvpObj = Net.MsgJson.JsonDeserializeObject<PVPServerBattleData> (json); 
			BattleInterface.InputData inputData = ConvertPVPServerBattleDataToInputData (pvpObj);

			BattleInterface.BattleResult result = BattleInterface.GetHost.Get().GetBattleResult(inputData);
			Singleton<Logger>.me.Close();
		}

		/// <summary>
		/// Self roles are keyed 0, 1, 2 and so on, and target roles from 9: the second target gets
		/// key 10. A role whose conversion returns null leaves its key missing.
		/// </summary>
		private BattleInterface.InputData ConvertPVPServerBattleDataToInputData(PVPServerBattleData pvpObj)
		{
			BattleInterface.InputData inputData = new BattleInterface.InputData ();
			// Assumes the server's numeric battle type matches BattleInterface.BattleType.
			inputData.battleType = (BattleInterface.BattleType)pvpObj.BattleType;
			inputData.isAutoBattle = true;
			inputData.roles = new Dictionary<int, BattleInterface.RoleData> ();
			inputData.seed = pvpObj.Seed;
			for (int i = 0; i < pvpObj.Self.Count; i++) 
			{
				BattleInterface.RoleData data = DataConvert1.ToBattle(pvpObj.Self[i]);
				if(null != data)
				{
					inputData.roles [i] = data;
				}
			}
			for (int i = 0; i < pvpObj.Target.Count; i++) 
			{
				BattleInterface.RoleData data = DataConvert1.ToBattle(pvpObj.Target[i]);
				if(null != data)
				{
					inputData.roles [9+i] = data;
				}
			}
			return inputData;
		}

        /// <summary>
        /// Changes battleConfig.battleType for good, so later Init and Replay presses also run KOF.
        /// </summary>
        private void StartKOFDebugBattle()
        {
            battleConfig.battleType = BattleType.BattleType_KOF;
            StartDebugBattle();
        }

		/// <summary>
		/// Polls once per frame until the async load is done, then builds the battle objects in the
		/// new scene.
		/// </summary>
		private IEnumerator _LoadingScene(string strName)
        {
            var op = SceneManager.LoadSceneAsync(strName);
            while (!op.isDone)
            {
                yield return 0;
            }
            _LoadSceneOver();
            yield return 0;
        }
        /// <summary>
        /// Destroys any existing BattleClientSystem's GameObject right away, then creates a new
        /// object carrying both system components before starting the game.
        /// </summary>
        private void _LoadSceneOver()
        {
			if(null != BattleClientSystem.GetInstance)
            {
                GameObject.DestroyImmediate (BattleClientSystem.GetInstance.gameObject);
			}
			GameObject bx = new GameObject();
			bx.name = "BattleXSystemNoDestroy(Clone)";
			bx.AddComponent<BattleClientSystem>(); 
			bx.AddComponent<BattleClientScene>();
            _RealStartGame();
        }
        
		private void _DonnotDestroy()
		{
			DontDestroyOnLoad(UIUtility.GetInstance().rootPanel);
			DontDestroyOnLoad(gameObject);
		}

        /// <summary>
        /// Closes the log and hides panels, then after two seconds loads the "Empty" scene.
        /// </summary>
        public void BackToBattleDebug()
        {
            Singleton<Logger>.me.Close();
            PanelManage.me.HideAll();
            StartCoroutine (_DestroyForDebug (2f));
        }

        private IEnumerator _DestroyForDebug(float fTime)
        {
            yield return new WaitForSeconds(fTime);
            var op = SceneManager.LoadSceneAsync("Empty");
            while (!op.isDone)
            {
                // Clears hasInit while the load runs, so OnGUI draws the start buttons again.
                Singleton<BattleClient>.me.hasInit = false;
                yield return 0;
            }
        }

        /// <summary>
        /// Returns a display label for each listed battle type, and an empty string for any other
        /// value.
        /// </summary>
        private string GetBattleTypeName(BattleType eBattleType)
        {
            string strResult = string.Empty;
            switch(eBattleType)
            {
                case BattleType.BattleType_None:
                    strResult = "正常Pve";
                    break;
                case BattleType.BattleType_Exped:
                    strResult = "远征";
                    break;
                case BattleType.BattleType_Arena:
                    strResult = "竞技场";
                    break;
                case BattleType.BattleType_Trial:
                    strResult = "试炼";
                    break;
                case BattleType.BattleType_Trian:
                    strResult = "修行之地";
                    break;
                case BattleType.BattleType_GodAnimal:
                    strResult = "神兽副本";
                    break;
                case BattleType.BattleType_FakeBattle:
                    strResult = "假战斗";
                    break;
                case BattleType.BattleType_EscortLand:
                    strResult = "伟大航路抢岛";
                    break;
                case BattleType.BattleType_EscortShip:
                    strResult = "伟大航路枪船";
                    break;
                case BattleType.BattleType_KOF:
                    strResult = "拳皇争霸";
                    break;
                case BattleType.BattleType_LabourIns:
                    strResult = "公会副本";
                    break;
                case BattleType.BattleType_HeroTrain:
                    strResult = "英雄培养";
                    break;
                case BattleType.BattleType_WorldBoss:
                    strResult = "世界BOSS";
                    break;
            }
            return strResult;
        }
		/// <summary>
		/// 检测单机PVE的战斗结果	
		/// </summary>
		public void CheckPVEResult()
		{
			if(GetInstance() != null ){
				if (Singleton<BattleClient>.me.battleType == BattleType.BattleType_LabourIns) {
					Queue<BattleInterface.ManualInputData> _manualDataQueue =	BattleInterface.GetHost.Get ().GetManualQueue ();
					DebugHostInit (true);
					currentInputdata.manuals = _manualDataQueue;
					BattleInterface.BattleResult result = BattleInterface.GetHost.Get ().GetBattleResult (currentInputdata);
					Singleton<BattleClient>.me.ShowHostResult (result);
					Singleton<Logger>.me.Close ();
				}
			}
		}
        /// <summary>
        /// 测试正式战斗玩法专用
        /// </summary>
        public void StartNewBattleDebug()
        {
			Debuger.LogWarning("StartNewBattleDebug:");
			inputData = SingletonMonoBehaviour<NewBattleDebug>.me.GetInputData();
            currentBattleData = SingletonMonoBehaviour<NewBattleDebug>.me.GetClientBattleData();
			Singleton<BattleClient>.me.Reset();
			Singleton<BattleClient>.me.replay = false;

            LoadTable();
		
			InitData initData = HostHelper.DefaultInitData();
			initData.debug = true;
			initData.log = Singleton<BattleClient>.me.HostDebug;
			BattleInterface.GetHost.Get().Init(initData);
            _DonnotDestroy();
            StartCoroutine(_LoadingSceneNew(currentBattleData.battleSceneForOnlyOneWave));
        }

		/// <summary>
		/// Same loading loop as _LoadingScene, but it continues on the NewBattleDebug start path.
		/// </summary>
		private IEnumerator _LoadingSceneNew(string strName)
		{
			var op = SceneManager.LoadSceneAsync(strName);
			while (!op.isDone)
			{
				yield return 0;
			}
			_LoadSceneOverNew();
			yield return 0;
		}

		/// <summary>
		/// Same object setup as _LoadSceneOver, followed by the debug start.
		/// </summary>
		private void _LoadSceneOverNew()
		{
			if(null != BattleClientSystem.GetInstance)
			{
				GameObject.DestroyImmediate (BattleClientSystem.GetInstance.gameObject);
			}
			GameObject bx = new GameObject();
			bx.name = "BattleXSystemNoDestroy(Clone)";
			bx.AddComponent<BattleClientSystem>(); 
			bx.AddComponent<BattleClientScene>();
			_RealStartGameNew();
		}

		/// <summary>
		/// Matches _RealStartGame, except that BattleClient is started with InitBattleDebugSystem
		/// and the host inputData.
		/// </summary>
		private void _RealStartGameNew()
		{

			BattleClientSystem.GetInstance.CreateUIDynamicPanel();
			BattleClientScene.GetInstance().InitBattleScene(currentBattleData.battleType);
			Singleton<BattleClient>.me.InitBattleDebugSystem(currentBattleData,inputData);
			BattleClientSystem.GetInstance.InitBattleConfigAndUI(true);
			UI.PanelManage.me.getPanelById(PanelID.BattlePanelClient).SetVisible(true);
			if(Singleton<BattleClient>.me.battleType == BattleType.BattleType_KOF)
			{
				UI.PanelManage.me.GetPanel<UIBattleKOFClient>(PanelID.BattleKOFPanelClient).InitBattleKOF(currentBattleData);
			}
			else
			{
				UI.PanelManage.me.GetPanel<UIBattleXClient>(PanelID.BattlePanelClient).UpdateBattleXRolesIcon(currentBattleData);
			}
		}
	}
}
