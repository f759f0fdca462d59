/*
 * Represents one battle role on the client. It keeps a working copy and an initial copy of the
 * role's data, a table of skills keyed by slot index, a list of attached buffs, a bit mask of
 * display flags, and the Unity objects that show the role. Battle results arrive as OutBase
 * records through ProcessOutBaseData, which hands each one to a handler that updates data, buffs,
 * skills, death timing or the model, and then sends battle events to per-role update helpers,
 * panels and HP bars. The helpers exist only after LoadModel runs. Ticker must run each frame so
 * the delayed death and hide timers can fire.
 */
using UnityEngine;
using System.Collections.Generic;
using BattleInterface;
using UI;
using DataMgr;

namespace BattleClient
{
    /// <summary>
    /// One role on the client side. It is built from a RoleData and a station, and then driven by
    /// OutBase records and by per-frame Ticker calls.
    /// </summary>
    public class ClientRole
    {
        /// <summary>
        /// Copy taken at construction. No method shown here writes to it, while property-changed
        /// records write to data.
        /// </summary>
        public BattleInterface.RoleData originaldata;
        public BattleInterface.RoleData data;
        public RoleType type;

        /// <summary>
        /// Cleared at the end of the constructor.
        /// </summary>
        public List<int> dropItems = new List<int>();

        public ClientCamp camp;
        public ClientCamp foeCamp;
        /// <summary>
        /// Can hold null slots, because RemoveBuff nulls an entry instead of removing it.
        /// UpdateBuffs later compacts the list. The list is created only when the constructor
        /// receives non-null data.
        /// </summary>
        public List<ClientBuff> buffs;

        public float bedamageValue;
        public int bedamageExpCoinValue;
		/// <summary>
		/// Built from the first skill script and replaced when a switch-script record names a
		/// different script.
		/// </summary>
		public ExpGroupSet expGroupSet;

        /// <summary>
        /// The station's integer value also serves as roleIndex. Stations at or above MonsterIndex0
        /// are candidates for mirroring in MakeMirror.
        /// </summary>
        public Stations statioin;

        /// <summary>
        /// Skills keyed by slot index. AddSkill keeps the first skill stored for an index and
        /// ignores later ones.
        /// </summary>
        private Dictionary<int, Skill> m_mapSkills = new Dictionary<int, Skill>();

        /// <summary>
        /// model is the container object created in LoadModel and parented under the station
        /// transform. realmodel is the one active child taken from m_mapRealModels.
        /// </summary>
        public GameObject model;
        public GameObject realmodel;
		
		public GameObject modelTemporary;
        /// <summary>
        /// Cache of instantiated model objects by name. Inactive entries stay parented under model,
        /// so ChangeModel can switch to a cached name without instantiating again.
        /// </summary>
        private Dictionary<string, GameObject> m_mapRealModels = new Dictionary<string, GameObject>();

        /// <summary>
        /// Replaced on every successful ProcessDoSkill call. IsAttackFlySkill and
        /// ProcessDataOutRoleDeath read the slot index of its skill.
        /// </summary>
        public SkillProcessData skillProcessData;
		
		/// <summary>
		/// Bit set of RoleMask flags. SetMask and ClearMask notify the helpers; the enter-battle
		/// and leave-battle handlers write the bits directly without any events.
		/// </summary>
		public int mask;

        /// <summary>
        /// Armed by ReadyToDeath with a delay. Ticker polls it and calls Death when it fires.
        /// </summary>
        TimePoint timeToDeath = new TimePoint();
        /// <summary>
        /// Polled by Ticker; when it fires, the ModelVisible flag is cleared.
        /// </summary>
        TimePoint timeToDeathHide = new TimePoint();
        /// <summary>
        /// Set by Death. isAlive is its negation, and ChangeModel uses it to replay the death
        /// animation.
        /// </summary>
        public bool hasDeath = false;

        public Skill lastskill = null;
        public Skill nextskill = null;
        public bool isNextSkillFirstAnimalAttack;
        public SkillType currentSkillType = SkillType.Normal;

        public bool isRemoved = false;
        public bool isSpecialBoss = false;
        public bool isHadInBattle = false;
        public bool isHaveDeathSkill = false;               // 是否有有死亡技能

        /// <summary>
        /// Last damage source recorded by BeDamage: the bullet's caster, or the direct attacker
        /// when there is no bullet.
        /// </summary>
        public ClientRole killer;

        /// <summary>
        /// Kept in step with the negative x scale applied by MakeMirror.
        /// </summary>
        public bool shouldMirror = false;

        /// <summary>
        /// Starts as true, but the constructor overwrites it with bIsInBattle, which defaults to
        /// false, whenever data is non-null.
        /// </summary>
        private bool _isInBattle = true;
        public bool isNextSkillNeedChangeMp = true;

        private RoleExpressionLogic expressionRoleLogic;
		
		public UpdateRoleAnimation updateRoleAnim;
        private UpdateRoleState updateRoleStateEffect;
        private UpdateRoleColor updateRoleColor;
        private UpdateRoleVisible updateRoleVisible;
        private UpdateRolePropertity updateRoleProertity;
        public UpdateRoleShader updateRoleShader;

        public RoleBuffExecute buffExecute;

        /// <summary>
        /// Sets up buffs, mask and skills from the given data. Helpers and models are created later
        /// by LoadModel.
        /// </summary>
        public ClientRole(BattleInterface.RoleData data, Stations statioins, RoleType type, bool bIsInBattle = false)
        {
            Debuger.Log("Role:ID(" + data.Id + "),SkillScript(" + data.SkillScript[0] + "),statioins(" + statioins + "),Level(" + data.Level + "),bIsInBattle(" + bIsInBattle + ")");

            this.type = type;

            statioin = statioins;

            if (data != null)
            {
                buffs = new List<ClientBuff>();
                buffExecute = new RoleBuffExecute();
                buffExecute.targetRole = this;

                // The helpers are still null at this point, so these SetMask calls only set the
                // ShowBuffEffect and ModelVisible bits and send no events.
                mask = 0;
                SetMask(RoleMask.ShowBuffEffect);
                SetMask(RoleMask.ModelVisible);

                // Both copies come from Utils.DeepCopy. Later property updates write only to data,
                // so originaldata keeps the construction-time values.
                this.data = (BattleInterface.RoleData)Utils.DeepCopy(data);
                originaldata = (BattleInterface.RoleData)Utils.DeepCopy(data);

                // Uses the first skill script, so SkillScript needs at least one entry.
                expGroupSet = new ExpGroupSet(this, data.SkillScript[0]);

                // Must come after the copy into this.data, because InitAllSkill reads the skill
                // ids from that field.
                InitAllSkill();
                _isInBattle = bIsInBattle;
            }

            dropItems.Clear();
        }

        public bool isAlive
        {
            get
            {
                return !hasDeath;
            }
        }

        public bool isInBattle
        {
            get
            {
                return _isInBattle;
            }
        }

        /// <summary>
        /// Plain integer cast of the station. MakeMirror compares it with MonsterIndex0, and the
        /// log lines print it.
        /// </summary>
        public int roleIndex
        {
            get
            {
                return (int)statioin;
            }
        }

        /// <summary>
        /// Sets the in-battle flag and sends RoleEnable or RoleDisable to the visible helper and
        /// the state-effect helper. Both helpers are created in LoadModel, so this needs LoadModel
        /// to have run first.
        /// </summary>
        public void SetEnable(bool enable)
        {
            if (enable)
            {
                _isInBattle = true;
                BattleEvent evenUpdate = new BattleEvent(BattleEventType.RoleEnable);
                this.updateRoleVisible.onEvent(evenUpdate);
                this.updateRoleStateEffect.onEvent(evenUpdate);
            }
            else
            {
                _isInBattle = false;
                BattleEvent evenUpdate = new BattleEvent(BattleEventType.RoleDisable);
                this.updateRoleVisible.onEvent(evenUpdate);
                this.updateRoleStateEffect.onEvent(evenUpdate);
            }
        }

        public void EnterBattle()
        {

        }

        public void LeaveBattle()
        {

        }

        /// <summary>
        /// ORs the flag bits into mask and sends a Gain mask-changed event to whichever of the
        /// expression, state-effect and visible helpers exist. Setting a flag that is already set
        /// still sends the event.
        /// </summary>
        public void SetMask(RoleMask inputMask)
        {
            mask |= (int)inputMask;
            BattleEvent_RoleMaskChanged evt = new BattleEvent_RoleMaskChanged(this, inputMask, BattleInterface.GainLose.Gain);
            if (expressionRoleLogic != null)
            {
                expressionRoleLogic.onEvent(evt);
            }
            if (updateRoleStateEffect != null)
            {
                updateRoleStateEffect.onEvent(evt);
            }

            if (updateRoleVisible != null)
            {
                this.updateRoleVisible.onEvent(evt);   
            }
            
        }

        /// <summary>
        /// The parameter hides the field, which is why the field is written through this.mask.
        /// Clears the bits and sends a Lose event to the same three helpers, skipping any that are
        /// null.
        /// </summary>
        public void ClearMask(RoleMask mask)
        {
            (this.mask) &= ~(int)mask;
            BattleEvent_RoleMaskChanged evt = new BattleEvent_RoleMaskChanged(this, mask, BattleInterface.GainLose.Lose);
            if (expressionRoleLogic != null)
            {
                expressionRoleLogic.onEvent(evt);
            }
            if (updateRoleStateEffect != null)
            {
                updateRoleStateEffect.onEvent(evt);
            }

            if (updateRoleVisible != null)
            {
                this.updateRoleVisible.onEvent(evt);
            }
            
        }

        /// <summary>
        /// Returns true if any bit of inputMask is set. With a combined flag value, a single
        /// matching bit is enough.
        /// </summary>
        public bool TestMask(RoleMask inputMask)
        {
            return !(0 == (mask & (int)inputMask));
        }

        /// <summary>
        /// Slots 0 to 4 take Skill0 to Skill4. Slots 11, 12, 7, 8, 13 and 10 all reuse Skill0's id.
        /// Slot 14 gets a skill without table data. A zero id leaves its slot empty, because
        /// CreateSkill returns null for it.
        /// </summary>
        private void InitAllSkill()
        {
            this.m_mapSkills.Clear();
            
            this.AddSkill(data.Skill0, 0);
            this.AddSkill(data.Skill1, 1);
            this.AddSkill(data.Skill2, 2);
            this.AddSkill(data.Skill3, 3);
            this.AddSkill(data.Skill4, 4);
            this.AddSkill(data.Skill0, 11);
            this.AddSkill(data.Skill0, 12);
            this.AddSkill(data.Skill0, 7);      // 击飞技能
            this.AddSkill(data.Skill0, 8);      // 浮空技能
            this.AddSkill(data.Skill0, 13);     // 锤地技能
            this.AddSkill(data.Skill0, 10);     // 死亡技能
            this.AddSkill(-1, 14);
        }

		/// <summary>
		/// True only when the BigSkill slot holds a skill whose bIsExistExp flag is set. An empty
		/// slot gives false.
		/// </summary>
		public bool IsExistSkillExp()
        {
            Skill tSkill = GetSkillFromIndex((int)SkillIndex.BigSkill);
			if( tSkill != null && tSkill.bIsExistExp )
			{
				return true;
			}
			
			return false;
		}
        #region skill
        /// <summary>
        /// An id of -1 creates a skill without table data; any other id goes through the table
        /// lookup. Null results are dropped, and the first skill stored for an index wins.
        /// </summary>
        private void AddSkill(int skillId, int index)
        {
            Skill skill = skillId == -1 ? this.CreateSkill(index) : this.CreateSkill(skillId, index);
            if (skill != null && !this.m_mapSkills.ContainsKey(index))
            {
                this.m_mapSkills[index] = skill;
            }
        }

        /// <summary>
        /// Builds a Skill with null data for the given slot.
        /// </summary>
        private Skill CreateSkill(int index)
        {
            Skill skill = new Skill(null, this, index);
            return skill;
        }

        // 创建对应技能
        private Skill CreateSkill(int skillId, int index)
        {
            Skill skill = null;
            if (skillId != 0)
            {
                // Slots up to BigSkill read SkillTableData and later slots read
                // PassiveSkillTableData. The override below then reloads slots at or above
                // AttackFlightSkill from SkillTableData, so only slots between BigSkill and
                // AttackFlightSkill keep the passive-table data.
                SkillData tSkillData =
                    index <= (int)SkillIndex.BigSkill
                        ? DataConvert1.ToBattle(Singleton<Table<SkillTableData>>.me.GetById(skillId))
                        : DataConvert1.ToBattle(Singleton<Table<PassiveSkillTableData>>.me.GetById(skillId));

                // 受击爆衣技能和死亡技能客户端需要的效果数据还是表SkillEffect里面中的信息，所以要用SkillTableData拿到
                if (index >= (int)SkillIndex.AttackFlightSkill)
                {
                    tSkillData = DataConvert1.ToBattle(Singleton<Table<SkillTableData>>.me.GetById(skillId));
                }

                if (tSkillData != null)
                {
                    skill = new Skill
                        (tSkillData, this, index);
                }
                else
                {
                    // The null skill returned here makes AddSkill leave the slot empty.
                    Debuger.LogWarning("load skill data is null , skill id is " + skillId);
                }
            }
            return skill;
        }
        #endregion
        // 加载Model数据
        public void LoadModel()
        {
            if (data != null)
            {
                // Has to exist before CreateRealModel, which parents each instance under
                // model.transform.
                model = new GameObject("Model");

                // 创建装备，为组合Model做准备
                for (int i = 0; i < this.data.Model.Length; i++)
                {
                    string objName = this.data.Model[i];
                    // 遍历装备,通过装备名去找prefab(缓存起来，为换装备做准备),并将装备放到Model物体下
                    GameObject tObject = CreateRealModel(objName);
                    // If a name appears twice in data.Model, only the first instance is cached,
                    // but the second one still stays hidden under model.
                    tObject.SetActive(false);

                    if (!m_mapRealModels.ContainsKey(objName))
                    {
                        m_mapRealModels[objName] = tObject;
                    }
                }


                // Needs data.Model to be non-empty. The entry for Model[0] becomes the visible
                // model.
                realmodel = m_mapRealModels[this.data.Model[0]];
                realmodel.SetActive(true);

                Transform transform = BattleClientScene.GetInstance().GetRoleTransform(statioin);
                model.transform.parent = transform;
                model.transform.localScale = new Vector3(data.ModelScale, data.ModelScale, data.ModelScale);
                model.transform.localPosition = Vector3.zero;
                model.transform.localRotation = Quaternion.identity;

                // Every helper is created here. SetEnable, ChangeModel, the buff methods,
                // BeDamage, Death and most record handlers call these helpers without null checks.
                updateRoleAnim = new UpdateRoleAnimation(this);
                updateRoleStateEffect = new UpdateRoleState(this);
                updateRoleVisible = new UpdateRoleVisible(this);
               updateRoleColor = new UpdateRoleColor(this);
                updateRoleProertity = new UpdateRolePropertity(this);
                expressionRoleLogic = new RoleExpressionLogic(this);
                this.updateRoleShader = new UpdateRoleShader(this);

                ModelConfig tModelConfig = Singleton<Table<ModelConfig>>.me.GetByKey<string>("ModelName", data.Model[0]);
                // Without a configuration row for the first model name, the lift falls back to a
                // height of 2.0 and a fall time of 0.3.
                if (tModelConfig != null)
                    expressionRoleLogic.InitPlayLift(tModelConfig.Height, tModelConfig.FallTime);
                else
                    expressionRoleLogic.InitPlayLift(2.0f, 0.3f);
                // Runs after the uniform scale is set, so for monster stations it can replace that
                // scale with a mirrored one.
                this.MakeMirror(tModelConfig);

                Transform transformDummy01 = realmodel.transform.Find("Dummy01");
                if (transformDummy01 != null)
                {
                    transformDummy01.ResetLocal();
                }

                Transform transformWTop = realmodel.transform.Find("w_top"); 
                if (transformWTop != null)
                {
                    transformWTop.ResetRotation();
                }

                // The model is hidden unless the role is in battle and of type Card. Because the
                // helpers exist by now, ClearMask also notifies them.
                if (!isInBattle || type != RoleType.Card)
                {
                    ClearMask(RoleMask.ModelVisible);
                }
            }
        }

        /// <summary>
        /// Only affects stations at or above MonsterIndex0. A missing configuration row or IfMirror
        /// equal to 1 flips the x scale; for example, ModelScale 1.5 becomes (-1.5, 1.5, 1.5). Any
        /// other IfMirror value restores the normal scale. Other stations are left untouched.
        /// </summary>
        public void MakeMirror(ModelConfig mc)
        {
            if (roleIndex >= (int)Stations.MonsterIndex0)
            {
                if (mc == null || (mc != null && mc.IfMirror == 1))
                {
                    model.transform.localScale = new Vector3(-data.ModelScale, data.ModelScale, data.ModelScale);
                    shouldMirror = true;
                }
                else
                {
                    model.transform.localScale = new Vector3(data.ModelScale, data.ModelScale, data.ModelScale);
                    shouldMirror = false;
                }
            }
        }

        public void UnloadModel()
        {
            // Destroying the container also destroys the Unity child objects under it, including
            // every cached model instance.
            Object.Destroy(model);
        }

        /// <summary>
        /// Instantiates the named actor prefab as a child of model, with its local transform reset.
        /// The model container must already exist.
        /// </summary>
        private GameObject CreateRealModel(string strModelName)
        {
            GameObject tPrefab = Singleton<ActorResMgr>.me.GetActorRes(strModelName);
            if (tPrefab == null)
            {
                Debuger.LogWarning("CreateRealModel:Model(" + strModelName + ")");
            }
            GameObject tObject = Object.Instantiate(tPrefab) as GameObject;
            Animation animation = tObject.GetComponent<Animation>();

            // AlwaysAnimate keeps the Animation component running even when the renderer is
            // off-screen.
            animation.cullingType = AnimationCullingType.AlwaysAnimate;

            tObject.transform.parent = model.transform;
            tObject.transform.ResetLocal();
            // Naming the instance after the model name keeps realmodel.name equal to the cache
            // key. ProcessDataOutRoleSwitchScript relies on that when it compares names.
            tObject.name = strModelName;
            return tObject;
        }

        /// <summary>
        /// Switches to a cached instance, or instantiates and caches a new one. It then reapplies
        /// mirroring from the new model's configuration, resets the _AddColor tint, and notifies
        /// the animation and color helpers.
        /// </summary>
        public void ChangeModel(string modelname, bool isDestroy = true)
        {
            if (m_mapRealModels.ContainsKey(modelname))
            {
                realmodel.SetActive(false);
                realmodel = m_mapRealModels[modelname];
                realmodel.SetActive(true);
            }
            else
            {
                realmodel.SetActive(false);

                GameObject objHide = realmodel;
                // Puts the current model back into the cache under its own name before it is
                // replaced.
                m_mapRealModels[objHide.name] = objHide;

                realmodel = CreateRealModel(modelname);
                m_mapRealModels[realmodel.name] = realmodel;
                realmodel.SetActive(true);
            }

            ModelConfig tModelConfig = Singleton<Table<ModelConfig>>.me.GetByKey<string>("ModelName", modelname);
            MakeMirror(tModelConfig);

            // Renderer.material gives this renderer its own material instance, so resetting
            // _AddColor to black affects only this model.
            SkinnedMeshRenderer skinnedMeshRenderer = realmodel.GetComponentInChildren<SkinnedMeshRenderer>();
            if(null != skinnedMeshRenderer)
            {
                skinnedMeshRenderer.material.SetColor("_AddColor", Color.black);
            }

            BattleEvent eventUpdate = new BattleEvent(BattleEventType.RoleModelChanged);
            this.updateRoleAnim.onEvent(eventUpdate);
            this.updateRoleColor.onEvent(eventUpdate);

            // A dead role that changes model keeps showing the death animation on the new model.
            if (hasDeath)
            {
                updateRoleAnim.StopAll();
                updateRoleAnim.AnimPlay("death");
            }
        }

        public void DestroyTemporaryModel()
        {
            if (modelTemporary != null)
            {
                Object.Destroy(modelTemporary);
                modelTemporary = null;
            }
        }

        /// <summary>
        /// Per-frame update. The color and animation helpers run only once a model is loaded. The
        /// death timer is checked before the hide timer, so both can act in the same tick.
        /// </summary>
        public void Ticker()
        {
            if (data != null)
            {
                if (model != null)
                {
                    if (updateRoleColor != null)
                    {
                        updateRoleColor.OnUpdate();

                    }

                    if (this.updateRoleAnim != null)
                    {
                        this.updateRoleAnim.OnUpdate();
                    }
                }
                if (timeToDeath.Try())
                {
                    Death();
                }

                if (timeToDeathHide.Try())
                {
                    ClearMask(RoleMask.ModelVisible);
                }
            }
        }

        /// <summary>
        /// Removes the null slots left by RemoveBuff. It walks backwards so that RemoveAt never
        /// shifts an entry it has not checked yet.
        /// </summary>
        public void UpdateBuffs()
        {
            for (int i = buffs.Count - 1; i >= 0; i--)
            {
                if (buffs[i] == null)
                {
                    buffs.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Adds one more condition to CanUseSmallSkill: the absolute MP change must not exceed
        /// current MP. For example, DeitaMp -30 with Mp 20 fails. A positive DeitaMp of 30 also
        /// fails with Mp 20, even though it would pass the basic check.
        /// </summary>
        public bool CanAnimalUseSmallSkill()
        {
            Skill skillSmall = this.GetSkillFromIndex((int)SkillIndex.SmallSkill);
            if (skillSmall == null)
            {
                return false;
            }
            bool can = CanUseSmallSkill() && CanAttack() && !(Mathf.Abs(skillSmall.data.DeitaMp) > data.Mp);
            return can;
        }

        /// <summary>
        /// False while the role has a Frozen, Lifting or ShiHua buff; true otherwise.
        /// </summary>
        public bool CanPlayHitAnimation
        {
            get
            {
                // 如果处于特殊技能动画中免疫碎死亡动作
                if (HasBuffOfType(BuffStatusType.Frozen))
                {
                    return false;
                }

                // 如果处于击飞状态免疫碎死亡动作
                if (HasBuffOfType(BuffStatusType.Lifting))
                {
                    return false;
                }

                // 如果处于霸体状态免疫碎死亡动作
                if (HasBuffOfType(BuffStatusType.ShiHua))
                {
                    return false;
                }

                return true;
            }
        }

        // 能否攻击
        public bool CanAttack()
        {
            return
                data.Hp > 0 &&
                isInBattle &&
                !HasBuffOfType(BuffStatusType.Frozen) && 
                !HasBuffOfType(BuffStatusType.Stagger) &&
                !HasBuffOfType(BuffStatusType.Lifting) && 
                !HasBuffOfType(BuffStatusType.JinGu) &&           
                !HasBuffOfType(BuffStatusType.Shufu) &&    
                !HasBuffOfType(BuffStatusType.BianYang) && 
                !HasBuffOfType(BuffStatusType.DingShen) &&     
                !HasBuffOfType(BuffStatusType.ShiHua); 

        }

        /// <summary>
        /// Checks, in order: the skill slot exists, the role can attack, it is not Silent, and
        /// DeitaMp plus Mp is at least zero. For example, DeitaMp -40 with Mp 30 gives -10, which
        /// fails. A role of any type other than CardAnimal also logs a warning in that case.
        /// </summary>
        public bool CanUseSmallSkill()
        {
            Skill skillSmall = this.GetSkillFromIndex((int)SkillIndex.SmallSkill);
            if (skillSmall == null)
            {
                return false;
            }
            // 角色不可攻击
            if (!CanAttack())
            {
                return false;
            }

            // 角色禁魔中
            if (HasBuffOfType(BuffStatusType.Silent))
            {
                return false;
            }

            // 角色Mp不够
            if (skillSmall.data.DeitaMp + data.Mp < 0)
            {
                if (type != RoleType.CardAnimal)
                {
                    Debug.LogWarning("Small skill need mp.");
                }
                return false;
            }

            return true;
        }

        /// <summary>
        /// Same checks as CanUseSmallSkill, applied to the BigSkill slot and without the warning.
        /// </summary>
        public bool CanUseBigSkill()
        {
            Skill skillBig = this.GetSkillFromIndex((int)SkillIndex.BigSkill);
            if (skillBig == null)
            {
                return false;
            }
            // 角色不可攻击
            if (!CanAttack())
            {
                return false;
            }

            // 角色禁魔中
            if (HasBuffOfType(BuffStatusType.Silent))
            {
                return false;
            }

            // 角色Mp不够
            if (skillBig.data.DeitaMp + data.Mp < 0)
            {
                return false;
            }

            return true;
        }

        #region buff
        // 挂一个Buff
        public void AddBuff(ClientBuff buff)
        {
            bool oldHasBuff = HasBuffOfType(buff.type);

            buff.suffer = this;
            buffs.Add(buff);

            BattleEvent_RoleBuffAttached evt = new BattleEvent_RoleBuffAttached(BattleEventType.RoleBuffAttached, this, buff);
            this.updateRoleProertity.onEvent(evt);
            updateRoleStateEffect.onEvent(evt);
            buffExecute.onEvent(evt);

            if (Singleton<BattleClient>.me.battleType == BattleType.BattleType_KOF)
            {
                PanelManage.me.GetPanel<UIBattleKOFClient>(PanelID.BattleKOFPanelClient).SetBuff(this);
            }
            else
            {
                UIHpBar.SetRoleBuffs(this);

                var uc = PanelManage.me.GetPanel<UIBattleXClient>(PanelID.BattlePanelClient);
                uc.onEvent(evt);
            }

			// The shader hears about a state change only when a non-None type goes from absent to
			// present. Adding a second buff of a type that is already present sends nothing, and
			// after an add the change can only be Add.
			if(buff.type != BuffStatusType.None)
			{
				bool newHasBuff = HasBuffOfType(buff.type);
				if(oldHasBuff != newHasBuff)
				{
					BattleEvent_RoleStateChanged brsce = new BattleEvent_RoleStateChanged( this, buff.caster, 
						newHasBuff ? RoleStatusChangeType.Add : RoleStatusChangeType.Remove,
						buff.type);
                    this.updateRoleShader.onEvent(brsce);
				}
			}
        }

        /// <summary>
        /// Compares references and returns the first matching slot, or -1 when there is no match.
        /// </summary>
        public int FindBuffIndex(ClientBuff buff)
        {
            for (int i = 0; i < buffs.Count; i++)
            {
                if (this.buffs[i] == buff)
                {
                    return i;
                }
            }
            return -1;
        }

        // 删除一个Buff
        public void RemoveBuff(ClientBuff buff)
        {
            if (buff == null)
            {
                Debuger.LogError("RemoveBuff");
                return;
            }
            bool oldHasBuff = HasBuffOfType(buff.type);

            int buffIndex = this.FindBuffIndex(buff);
            if (buffIndex == -1)
            {
                return;
            }

            buff.BuffDestroy();
            // Nulling the slot instead of removing it keeps the indices stable for the loops in
            // ClearBuff and ClearAllBuff. UpdateBuffs compacts the list later.
            buffs[buffIndex] = null;

            // Computed after the slot is nulled, so the shader gets Remove only when the last buff
            // of this non-None type is gone.
            bool newHasBuff = HasBuffOfType(buff.type);
            if(buff.type!=BuffStatusType.None)
            {
                if(oldHasBuff!=newHasBuff)
                {
                    BattleEvent_RoleStateChanged brsce = new BattleEvent_RoleStateChanged( this, buff.caster,                        
                        newHasBuff ? RoleStatusChangeType.Add : RoleStatusChangeType.Remove,
                    buff.type);
                    this.updateRoleShader.onEvent(brsce);
                }
            }

            BattleEvent_RoleBuffRemoved eventRemove = new BattleEvent_RoleBuffRemoved(this, buff);
            buffExecute.onEvent(eventRemove);
            updateRoleStateEffect.onEvent(eventRemove);
            updateRoleAnim.onEvent(eventRemove);

            if (Singleton<BattleClient>.me.battleType == BattleType.BattleType_KOF)
            {
                PanelManage.me.GetPanel<UIBattleKOFClient>(PanelID.BattleKOFPanelClient).SetBuff(this);
            }
            else
            {
                UIHpBar.SetRoleBuffs(this);
                var uc = PanelManage.me.GetPanel<UIBattleXClient>(PanelID.BattlePanelClient);
                uc.onEvent(eventRemove);
            }     
        }

        /// <summary>
        /// Removes every buff except those of type JiSi, then clears the buff effects. The forward
        /// loop is safe because RemoveBuff never shortens the list.
        /// </summary>
        public void ClearBuff()
        {
            for (int i = 0; i < buffs.Count; i++)
            {
                if (buffs[i] != null && buffs[i].type != BuffStatusType.JiSi)
                {
                    RemoveBuff(buffs[i]);
                }
            }

            updateRoleStateEffect.ClearBuffEffect();
        }

        /// <summary>
        /// Removes every buff, JiSi included. Unlike ClearBuff, it does not call ClearBuffEffect.
        /// </summary>
        public void ClearAllBuff()
        {
            for (int i = this.buffs.Count - 1; i >= 0; i--)
            {
                ClientBuff obj = this.buffs[i];
                if (obj != null)
                {
                    RemoveBuff(obj);
                }
            }
        }

        // 检测是否有某种类型的Buff
        public bool HasBuffOfType(BuffStatusType buffType)
        {
            for (int i = 0; i < this.buffs.Count; i++)
            {
                if (this.buffs[i] != null && this.buffs[i].type == buffType)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion


        #region be function
        public void BeCure(BeCureData beCureData)
        {
        }

        /// <summary>
        /// Runs the defender's behit-skill expressions first, then the damage source's expressions:
        /// the bullet caster's skill, or the attacking skill when there is no bullet. The same
        /// branch records killer. It then routes the event to animation or to a fly skill, and to
        /// the color helper, the battle client and the drop manager.
        /// </summary>
        public void BeDamage(BeDamageData beDamageData)
        {
            if (beDamageData.selfbehitskill.expParserGroup != null)
            {
                beDamageData.selfbehitskill.expParserGroup.DoBehit(this);
            }
            
            if (beDamageData.bullet != null)
            {
                beDamageData.bullet.casterSkill.expParserGroup.DoBehit(this);
                killer = beDamageData.bullet.caster;
            }
            else
            {
                beDamageData.skill.expParserGroup.DoBehit(this);
                killer = beDamageData.attacker;
            }

            BattleEvent_RoleBeDamage evt = new BattleEvent_RoleBeDamage(this, beDamageData);

            // A flying hit plays one of the role's own skills instead of the hit animation:
            // FlyMiddle for RepeatFly, BeHitDown for HitDown, and FlyStart otherwise. The
            // SkillType value is used directly as the slot index, and ProcessDoSkill replaces
            // skillProcessData.
            if (beDamageData.flyStatus != FlyStatus.Normal)
            {
                SkillType skillUse = SkillType.FlyStart;
                if (beDamageData.flyStatus == FlyStatus.RepeatFly)
                {
                    skillUse = SkillType.FlyMiddle;
                }
                else if (beDamageData.flyStatus == FlyStatus.HitDown)
                {
                    skillUse = SkillType.BeHitDown;
                }
                ProcessDoSkill((int)skillUse, null);
            }
            else
            {
                updateRoleAnim.onEvent(evt);
            }

            updateRoleColor.onEvent(evt);
            Singleton<BattleClient>.me.ProcessEvent(evt);
            // The battle panel sees damage events here only in a fake battle.
            if (Singleton<BattleClient>.me.IsFakeBattle())
            {
                var uc = PanelManage.me.GetPanel<UIBattleXClient>(PanelID.BattlePanelClient);
                uc.onEvent(evt);
            }
            if (BattleDropManager.GetInstance() != null)
            {
                BattleDropManager.GetInstance().onEvent(evt);
            }
        }

        /// <summary>
        /// False when no skill is in progress. Otherwise true when the current skill's slot index
        /// is at or above AttackFlightSkill.
        /// </summary>
        public bool IsAttackFlySkill()
        {
            // 小心大小技能被配置成击飞技能会导致错误结果
            if (this.skillProcessData != null && this.skillProcessData.skill.index >= (int)SkillIndex.AttackFlightSkill)
            {
                return true;
            }
            return false;
        }

        public void BeHit(BeHitData beHitData)
        {
            if (beHitData.bullet != null)
            {
               
            }
        }

        public void Dodge(ClientBullet bullet)
        {

        }

        public void Dodge(Skill skill)
        {

        }
        #endregion

        /// <summary>
        /// A delay of 0.0001 or less kills the role immediately. A longer delay, for example 1.2,
        /// arms timeToDeath, and Ticker calls Death once TimePoint reports that the delay has
        /// passed.
        /// </summary>
        public void ReadyToDeath(float deathDelay = 0)
        {
            if (deathDelay <= 0.0001f)
            {
                Death();
            }
            else
            {
                timeToDeath.Reset(deathDelay);
            }
        }

        /// <summary>
        /// Acts only while the role is alive, so repeated calls do nothing. The two listed role ids
        /// take a separate path: fog off, camera and MoveDragon calls, and 10 added to stateTimer,
        /// with no RoleDeath event. Every other role sends RoleDeath to its helpers, to the battle
        /// panel outside KOF, and to the drop manager.
        /// </summary>
        void Death()
        {
            if (isAlive)
            {
                Debuger.Log("Death:roleIndex(" + roleIndex + "),Role(" + data.Name + ")");
                hasDeath = true;
                if (data.Id == 39991 || data.Id == 39992)
                {
                    RenderSettings.fog = false;
                    BattleClientScene.GetInstance().MoveCamera();
                    BattleClientScene.GetInstance().MoveDragon(this);
                    Singleton<BattleClient>.me.stateTimer += 10;
                }
                else
                {
                    BattleEvent_Role eventRoleDeath = new BattleEvent_Role(BattleEventType.RoleDeath, this);
                    this.updateRoleAnim.onEvent(eventRoleDeath);

                    expressionRoleLogic.onEvent(eventRoleDeath);

                    updateRoleVisible.onEvent(eventRoleDeath);

                    if (Singleton<BattleClient>.me.battleType != BattleType.BattleType_KOF)
                    {
                        var uc = PanelManage.me.GetPanel<UIBattleXClient>(PanelID.BattlePanelClient);
                        uc.onEvent(eventRoleDeath);
                    }

                    if (BattleDropManager.GetInstance() != null)
                    {
                        BattleDropManager.GetInstance().onEvent(eventRoleDeath);
                    }
                }
            }
        }

        #region client
        /// <summary>
        /// Zeroes Hp and Mp in data and dies immediately, without sending any property-changed
        /// event.
        /// </summary>
        public void ExpdBattleToDeath()
        {
            data.Hp = 0;
            data.Mp = 0;
            ReadyToDeath(0);
        }

        /// <summary>
        /// Dispatches on outType. Each as cast yields null if the record's runtime type does not
        /// match its outType. Bullet, animal enter, animal leave and remove-skill records are
        /// ignored, and any unlisted type only logs a warning.
        /// </summary>
        public void ProcessOutBaseData(OutBase baseOut)
        {
            switch (baseOut.outType)
            {
                case OutType.OutFireSkill:
                    ProcessDataOutFireSkill(baseOut as OutFireSkill);
                    break;
                case OutType.OutReleaseSkill:
                    ProcessDataOutReleaseSkill(baseOut as OutReleaseSkill);
                    break;
                case OutType.OutRolePropertityChanged:
                    ProcessDataOutPropertityChanged(baseOut as OutRolePropertityChanged);
                    break;
                case OutType.OutBuffChanged:
                    ProcessDataOutBuffChanged(baseOut as OutBuffChanged);
                    break;
                case OutType.OutRoleDeath:
                    ProcessDataOutRoleDeath(baseOut as OutRoleDeath);
                    break;
                case OutType.OutCombo:
                    ProcessDataOutCombo(baseOut as OutCombo);
                    break;
                case OutType.OutRoleEnterBattle:
                    ProcessDataOutEnterBattle(baseOut as OutRoleEnterBattle);
                    break;
                case OutType.OutRoleLeaveBattle:
                    ProcessDataOutLeaveBattle(baseOut as OutRoleLeaveBattle);
                    break;
                case OutType.OutRelaseBullet:
                    break;
                case OutType.OutAnimalEnter:
                    break;
                case OutType.OutAnimalLeave:
                    break;
                case OutType.OutRemoveSkill:
                    break;
                case OutType.OutBuffTrigger:
                    ProcessDataOutBuffTrigger(baseOut as OutBuffTrigger);
                    break;
                case OutType.OutSpeciallBoss:
                    ProcessDataOutSpeciallBoss(baseOut as OutSpeciallBoss);
                    break;
                case OutType.OutSacrifice:
                    ProcessDataOutSacrifice(baseOut as OutSacrifice);
                    break;
                case OutType.OutChangeSkill:
                    ProcessDataOutChangeSkill(baseOut as OutChangeSkill);
                    break;
                case OutType.OutRoleSwitchScript:
                    ProcessDataOutRoleSwitchScript(baseOut as OutRoleSwitchScript);
                    break;
                default:
                    Debug.LogWarning("Warning ProcessOutBaseData:outType(" + baseOut.outType + ")");
                    break;
            }
        }

        /// <summary>
        /// Uses iChangeScript as an index into data.Model and data.SkillScript, falling back to
        /// entry 0 when it is past the end. For example, with two models and iChangeScript 3,
        /// Model[0] is used.
        /// </summary>
        private void ProcessDataOutRoleSwitchScript(OutRoleSwitchScript outRoleSwitchScript)
        {
            Debuger.LogWarning("ProcessDataOutRoleSwitchScript:roleIndex(" + roleIndex + "),scriptName(" + outRoleSwitchScript.iChangeScript + ")");
            string strModelName = data.Model[0];
            if (outRoleSwitchScript.iChangeScript < data.Model.Length)
            {
                strModelName = data.Model[outRoleSwitchScript.iChangeScript];
            }
            string strScriptName = data.SkillScript[0];
            if (outRoleSwitchScript.iChangeScript < data.SkillScript.Length)
            {
                strScriptName = data.SkillScript[outRoleSwitchScript.iChangeScript];
            }

            Debuger.LogWarning("ProcessDataOutRoleSwitchScript:roleIndex(" + roleIndex + "),strModelName(" + strModelName + "),strScriptName(" + strScriptName + ")");

            // The model is changed only if the name differs from the current instance's name,
            // which CreateRealModel set to the model name.
            if (realmodel.name != strModelName)
            {
                ChangeModel(strModelName);
            }

            // A new script rebuilds expGroupSet and switches slots 0, 1 and 2. The other slots
            // keep their current scripts.
            if (expGroupSet.m_strScriptName != strScriptName)
            {
                this.expGroupSet = new ExpGroupSet(this, strScriptName);

                Skill skillA = GetSkillFromIndex(0);
                Skill skillB = GetSkillFromIndex(1);
                Skill skillS = GetSkillFromIndex(2);

                if (skillA != null)
                {
                    skillA.SwitchSillScript(strScriptName);
                }

                if (skillB != null)
                {
                    skillB.SwitchSillScript(strScriptName);
                }

                if (skillS != null)
                {
                    skillS.SwitchSillScript(strScriptName);
                }
            }
        }

        /// <summary>
        /// Replaces the data of the skill already stored in the given slot; the Skill object itself
        /// is kept.
        /// </summary>
        private void ProcessDataOutChangeSkill(OutChangeSkill outChangeSkill)
        {
            Debuger.LogWarning("ProcessDataOutChangeSkill:roleIndex(" + roleIndex + "),skillIndex(" + outChangeSkill.skillIndex + "),skillData.Id(" + outChangeSkill.skillData.Id + ")");
            Skill skill = GetSkillFromIndex(outChangeSkill.skillIndex);
            skill.data = outChangeSkill.skillData;
        }

        /// <summary>
        /// Flags the role as a special boss, shows the boss HP bar, and sends the panel an Hp event
        /// with GainLose.None and a zero delta.
        /// </summary>
        private void ProcessDataOutSpeciallBoss(OutSpeciallBoss outSpeciallBoss)
        {
            Debuger.LogWarning("ProcessDataOutSpeciallBoss:roleIndex(" + roleIndex + ")");
            this.isSpecialBoss = true;
            BattleEvent_RolePropertyChanged evt = new BattleEvent_RolePropertyChanged(
                this,
                RoleProperty.Hp,
                GainLose.None,
                0.0f,
                BattleInterface.ChangePropertyByWayType.None,
                BattleInterface.BuffStatusType.None
                );

            var uc = PanelManage.me.GetPanel<UIBattleXClient>(PanelID.BattlePanelClient);
            uc.ShowBossHpBar(true);
            uc.onEvent(evt);
        }

        /// <summary>
        /// Aims at the special boss from camp 1. If there is none, the target stays at
        /// Vector3.zero. The boss position's z is forced to 2.
        /// </summary>
        private void ProcessDataOutSacrifice(OutSacrifice outSacrifice)
        {
            Debuger.LogWarning("ProcessDataOutSacrifice:roleIndex(" + roleIndex + ")");
            var bossRole = Singleton<BattleClient>.me.camps[1].GetSpecialBoss();
            Vector3 bossRolePosition = Vector3.zero;
            if (bossRole != null)
            {
                bossRolePosition = bossRole.realmodel.transform.position;
                bossRolePosition.z = 2f;
            }
            var goTrail = Singleton<ObjectsPoolMgr>.me.CreateEffectObject("Effects/", "Degula_Xiaobianfu_Trail", true);
            goTrail.transform.ResetLocal();
            // realmodel's parent is model, and model's parent is the station transform, so the
            // trail starts at the station.
            goTrail.transform.position = this.realmodel.transform.parent.parent.position;
           
            goTrail.SetActive(true);
            // The trail waits 2 seconds, moves over 2 seconds, and its DestroyByTimeCtrl duation
            // is set to 3.
            iTween.MoveTo(goTrail, iTween.Hash("position", bossRolePosition, "delay", 2f, "time", 2f));
            var dby = Utils.getComponentSingleton<DestroyByTimeCtrl>(goTrail);
            dby.Init(true, "Effects/", 0f);
            dby.duation = 3;
        }

        /// <summary>
        /// Only passive-skill buffs are handled. They float the passive skill's name when the
        /// trigger is Dead or the role still has Hp above zero.
        /// </summary>
        private void ProcessDataOutBuffTrigger(OutBuffTrigger outBuffTrigger)
        {
            var buffData = DataConvert1.ToBattle( Singleton<Table<BuffTableData>>.me.GetById(outBuffTrigger.buffid) );
            if (buffData.BuffType == BuffType.PassiveSkill)
            {              
                if (buffData.Trigger == TriggerType.Dead || data.Hp > 0)
                {
                    // The first eight decimal digits of the buff id form the passive skill id. For
                    // example, 1234567801 gives 12345678. Ids with fewer than eight digits show
                    // nothing.
                    string passivesectsStr = buffData.Id.ToString();
                    if(passivesectsStr.Length >= 8)
                    {
                        passivesectsStr = passivesectsStr.Substring(0, 8);
                        int passiveskillid = int.Parse(passivesectsStr);
                        PassiveSkillTableData passiveskilltable = Singleton<Table<PassiveSkillTableData>>.me.GetById(passiveskillid);
                        if (passiveskilltable != null)
                        {                            
                            UiFloatEffect.Begin(this, FloatEffectType.PassiveSkill, 0, false, passiveskilltable.SkillName);
                        }
                    }
                }
            }
        }

        private void ProcessDataOutFireSkill(OutFireSkill dataOutFireSkill)
        {
            Debuger.LogWarning("ProcessDataOutFireSkill:roleIndex(" + roleIndex + "),skillIndex(" + dataOutFireSkill.skillIndex + ")");
            // Starts the skill in the given slot, with the record's target indices resolved to
            // roles.
            ProcessDoSkill(dataOutFireSkill.skillIndex, dataOutFireSkill.targets);
        }

        /// <summary>
        /// Looks up attacker and defender by the indices in the record instead of using this role.
        /// Damage goes through only when there is no dodge or immunity and the damage is nonzero. A
        /// JiSi flag does not block it.
        /// </summary>
        private void ProcessDataOutReleaseSkill(OutReleaseSkill dataOutReleaseSkill)
        {
            bool bIsDamage = !dataOutReleaseSkill.isDodge && !dataOutReleaseSkill.isInvincibleImmune && !dataOutReleaseSkill.isPhysicImmune && !dataOutReleaseSkill.isMagicImmune && !dataOutReleaseSkill.isSkillImmune;
            if (bIsDamage && dataOutReleaseSkill.damage != 0)
            {
                BeDamageData tBeDamageData = new BeDamageData();

                ClientRole attackRole = Singleton<BattleClient>.me.GetRoleFromIndex(dataOutReleaseSkill.attackerIndex);
                ClientRole definder = Singleton<BattleClient>.me.GetRoleFromIndex(dataOutReleaseSkill.definderIndex);
                tBeDamageData.attacker = attackRole;
                tBeDamageData.skill = attackRole.GetSkillFromIndex(dataOutReleaseSkill.skillIndex);
                // The defender's BehitSkill slot supplies the expressions that BeDamage runs on
                // the defender itself.
                tBeDamageData.selfbehitskill = definder.GetSkillFromIndex((int)SkillIndex.BehitSkill);
                tBeDamageData.isFirstRelease = dataOutReleaseSkill.isFirstHit;
                tBeDamageData.isLastRelease = dataOutReleaseSkill.isLastHit;
                tBeDamageData.damage = dataOutReleaseSkill.damage;
                tBeDamageData.isCritical = dataOutReleaseSkill.isCritical;
                tBeDamageData.isAddDamage = dataOutReleaseSkill.isAddDamage;
                tBeDamageData.isSubDamage = dataOutReleaseSkill.isSubDamage;
                tBeDamageData.flyStatus = dataOutReleaseSkill.flyStatus;

                Debuger.Log("ProcessDataOutReleaseSkill.bIsDamage:isAddDamage(" + tBeDamageData.isAddDamage + "),isCritical(" + tBeDamageData.isCritical + "),flyStatus(" + tBeDamageData.flyStatus + ")");

                definder.BeDamage(tBeDamageData);
            }

            // Looked up again with a null check, so the float text appears even when no damage was
            // applied.
            ClientRole definderRole = Singleton<BattleClient>.me.GetRoleFromIndex(dataOutReleaseSkill.definderIndex);
            if (definderRole != null)
            {
                // Only the first matching flag sets the text, in this order: invincible, physical,
                // magic, skill immunity, dodge, JiSi. For example, dodge together with physical
                // immunity shows PhysicImmune.
                FloatEffectType floatEffectType = FloatEffectType.None;
                if (dataOutReleaseSkill.isInvincibleImmune)
                {
                    floatEffectType = FloatEffectType.Invincible;
                }
                else if (dataOutReleaseSkill.isPhysicImmune)
                {
                    floatEffectType = FloatEffectType.PhysicImmune;
                }
                else if (dataOutReleaseSkill.isMagicImmune)
                {
                    floatEffectType = FloatEffectType.MigicImmune;
                }
                else if (dataOutReleaseSkill.isSkillImmune)
                {
                    floatEffectType = FloatEffectType.SkillImmune;
                }
                else if (dataOutReleaseSkill.isDodge)
                {
                    floatEffectType = FloatEffectType.Dodge;
                }
                else if (dataOutReleaseSkill.isJiSi)
                {
                    floatEffectType = FloatEffectType.JiSi;
                }
                if (floatEffectType != FloatEffectType.None)
                {
                    UiFloatEffect.Begin(definderRole, floatEffectType, 0, false, null);
                    if (definderRole.model != null)
                    {
                        DebugUiFloatEffect.Begin(definderRole.model, floatEffectType);
                    }
                }
            }
        }

        // 角色数值更新
        private void ProcessDataOutPropertityChanged(OutRolePropertityChanged dataOutPropertityChanged)
        {
            switch (dataOutPropertityChanged.roleProperty)
            {
                case RoleProperty.Hp:
                    this.data.Hp = dataOutPropertityChanged.current;
                    break;
                case RoleProperty.Mp:
                    this.data.Mp = dataOutPropertityChanged.current;
                    break;
                case RoleProperty.MaxHp:
                    this.data.MaxHp = dataOutPropertityChanged.current;
                    break;
                case RoleProperty.MaxMp:
                    this.data.MaxMp = dataOutPropertityChanged.current;
                    break;
                case RoleProperty.Ap:
                    this.data.Ap = dataOutPropertityChanged.current;
                    break;
                case RoleProperty.Dmp:
                    this.data.Dmp = dataOutPropertityChanged.current;
                    break;
                case RoleProperty.Dpp:
                    this.data.Dpp = dataOutPropertityChanged.current;
                    break;
                case RoleProperty.Sp:
                    this.data.Sp = dataOutPropertityChanged.current;
                    break;
                case RoleProperty.Cp:
                    this.data.Cp = dataOutPropertityChanged.current;
                    break;
                case RoleProperty.Dcp:
                    this.data.Dcp = dataOutPropertityChanged.current;
                    break;
                case RoleProperty.Tp:
                    this.data.Tp = dataOutPropertityChanged.current;
                    break;
                case RoleProperty.Dtp:
                    this.data.Dtp = dataOutPropertityChanged.current;
                    break;
                case RoleProperty.Efb:
                    this.data.Efb = dataOutPropertityChanged.current;
                    break;
                default:
                    Debug.LogWarning("Warning ProcessDataOutPropertityChanged:roleProperty(" + dataOutPropertityChanged.roleProperty + ")");
                    break;
            }
            // 处理属性
            var gainlose = GainLose.None;
            // The sign of the delta picks the event's direction: -25 gives Lose, +25 gives Gain,
            // and 0 stays None.
            if (dataOutPropertityChanged.deita > 0)
            {
                gainlose = GainLose.Gain;
            }
            else if (dataOutPropertityChanged.deita < 0)
            {
                gainlose = GainLose.Lose;
            }

            BattleInterface.ChangePropertyByWayType changeType = BattleInterface.ChangePropertyByWayType.None;
            BattleInterface.BuffStatusType buffStatusType = BattleInterface.BuffStatusType.None;
            // Without a reason, the change type and buff type stay None.
            if (dataOutPropertityChanged.reson != null)
            {
                changeType = dataOutPropertityChanged.reson.byway;
                buffStatusType = dataOutPropertityChanged.reson.type;
            }

            var evt = new BattleEvent_RolePropertyChanged(this, dataOutPropertityChanged.roleProperty, gainlose, dataOutPropertityChanged.deita, changeType, buffStatusType);

            // 先执行sp技能 后执行buff对其伤害数值的影响
            if (dataOutPropertityChanged.reson == null ||
                dataOutPropertityChanged.reson != null && dataOutPropertityChanged.reson.byway != BattleInterface.ChangePropertyByWayType.ChangeByBuff)
            {
                Singleton<BattleClient>.me.ProcessEvent(evt);
                updateRoleStateEffect.onEvent(evt);
            }

            if (Singleton<BattleClient>.me.battleType != BattleType.BattleType_KOF)
            {
                var uc = PanelManage.me.GetPanel<UIBattleXClient>(PanelID.BattlePanelClient);
                uc.onEvent(evt);
            }

            DebugUiFloatEffect.Begin(this.model, dataOutPropertityChanged.roleProperty + ":" + dataOutPropertityChanged.deita);

            // KOF refreshes its panel only for Hp and Mp changes. Every other battle type
            // refreshes the HP bar for any property.
            if (Singleton<BattleClient>.me.battleType == BattleType.BattleType_KOF)
            {
                if (dataOutPropertityChanged.roleProperty == RoleProperty.Hp ||
                    dataOutPropertityChanged.roleProperty == RoleProperty.Mp)
                {
                    var uc = PanelManage.me.GetPanel<UIBattleKOFClient>(PanelID.BattleKOFPanelClient);
                    uc.SetHpAndMp(this);
                }
            }
            else
            {
                UIHpBar.SetRole(this);
            }
           
            expressionRoleLogic.onEvent(evt);
        }


        /// <summary>
        /// A Gain builds a ClientBuff from the buff table row and the record's uid; a missing row
        /// adds nothing. A Lose finds the buff by uid and removes it. Any other value only logs a
        /// warning.
        /// </summary>
        private void ProcessDataOutBuffChanged(OutBuffChanged dataOutBuffChanged)
        {
            if (dataOutBuffChanged.gainlose == GainLose.Gain)
            {
                BuffData buffData = DataConvert1.ToBattle( Singleton<Table<BuffTableData>>.me.GetById(dataOutBuffChanged.buffid) );
                if (buffData != null)
                {
                    var buffClient = new ClientBuff(buffData, this, dataOutBuffChanged.uid, null);
                    this.AddBuff(buffClient);
                }
            }
            else if (dataOutBuffChanged.gainlose == GainLose.Lose)
            {
                ClientBuff buffClient = this.GetBuffFromUID(dataOutBuffChanged.uid);
                RemoveBuff(buffClient);
            }
            else
            {
                Debug.LogWarning("Warning ProcessDataOutBuffChanged:gainlose(" + dataOutBuffChanged.gainlose + "),buffid(" + dataOutBuffChanged.buffid + "),roleIndex(" + roleIndex + ")");
            }

            // Compacts the null slot that a removal leaves, so the list has no nulls once each
            // record is handled.
            UpdateBuffs();
        }

        /// <summary>
        /// If the current skill is in the DeathSkill slot, the delay is that skill's total duration
        /// and isHaveDeathSkill is set. Otherwise the animation helper supplies the delay.
        /// </summary>
        private void ProcessDataOutRoleDeath(OutRoleDeath dataOutRoleDeath)
        {
            float time = 0;
            if (skillProcessData != null && skillProcessData.skill!=null && skillProcessData.skill.index == (int)SkillIndex.DeathSkill)
            {
                time = skillProcessData.skill.GetTotalDuration();
                this.isHaveDeathSkill = true;
            }
            else
            {
                time = updateRoleAnim.GetDelayTimeFromPlayAnim();
            }
            ReadyToDeath(time);
        }

        // 处理技能连击
        private void ProcessDataOutCombo(OutCombo dataOutCombo)
        {
            if (BattleClientDebug.GetInstance() == null)
            {
                DataMgr.DataManager.getComboData().SendGetMailMsg(dataOutCombo.comboId);
            }

            if (Singleton<BattleClient>.me.battleType != BattleType.BattleType_KOF)
            {
                UIHpBar.SetSkillCombo(this, dataOutCombo.comboId, dataOutCombo.comboNum);
                SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui/U_0030", AudioManager.ChannelName.Sound, false, false);
            }
        }

        /// <summary>
        /// Re-enables the role and sets the visibility bits directly, so no mask-changed events are
        /// sent for them.
        /// </summary>
        public void ProcessDataOutEnterBattle(OutRoleEnterBattle dataOutEnterBattle)
        {
            Debuger.LogWarning("ProcessDataOutEnterBattle:roleIndex(" + dataOutEnterBattle.roleIndex + ")"); 
            SetEnable(true);
            mask |= (int)RoleMask.ModelVisible;
            mask |= (int)RoleMask.ShowBuffEffect;

            // The spawn effect plays only after step 0: in KOF with a lifetime of 3, in
            // BattleType_None with 1, and not at all in other battle types.
            if (Singleton<BattleClient>.me.battleType == BattleType.BattleType_KOF)
            {
                if (Singleton<BattleClient>.me.step > 0)
                {
                    Singleton<BattleClient>.me.GetEffectManager().PlayEffect("s_guai_chusheng", this.model.transform.position, Quaternion.identity, 3f,"Effects/s_buff/");
                }
            }
            else
            {
                if (Singleton<BattleClient>.me.battleType == BattleType.BattleType_None && Singleton<BattleClient>.me.step > 0)
                {
                    Singleton<BattleClient>.me.GetEffectManager().PlayEffect("s_guai_chusheng", this.model.transform.position, Quaternion.identity, 1f, "Effects/s_buff/");
                }
                UIHpBar.SetRole(this);
            }
        }


        /// <summary>
        /// Disables the role and zeroes every mask bit at once, without sending mask-changed
        /// events.
        /// </summary>
        public void ProcessDataOutLeaveBattle(OutRoleLeaveBattle dataOutLeaveBattle)
        {
            SetEnable(false);
            mask = 0;
        }
        #endregion
        /// <summary>
        /// Returns null for an empty slot. Callers such as CanUseSmallSkill and ProcessDoSkill
        /// check for that.
        /// </summary>
        public Skill GetSkillFromIndex(int iSkillIndex)
        {
            if (this.m_mapSkills.ContainsKey(iSkillIndex))
            {
                return this.m_mapSkills[iSkillIndex];
            }
            return null;
        }

        /// <summary>
        /// Returns the first non-null buff with the given uid, or null after logging a warning.
        /// </summary>
        private ClientBuff GetBuffFromUID(int iUID)
        {
            ClientBuff tClientBuff = null;
            for (int i = 0; i < buffs.Count; i++)
            {
                if (buffs[i]!=null && buffs[i].m_iUID == iUID)
                {
                    tClientBuff = buffs[i];
                    break;
                }
            }
            if (tClientBuff == null)
            {
                Debuger.LogWarning("GetBuffFromUID:iUID(" + iUID + ")");
            }

            return tClientBuff;
        }

        /// <summary>
        /// A missing slot logs an error and keeps the previous skillProcessData. Otherwise it
        /// builds new process data with the resolved targets, resumes the state timer, and runs the
        /// skill's expression group.
        /// </summary>
        private void ProcessDoSkill(int iSkillIndex, List<int> listSkillTargets)
        {
            Skill skill = GetSkillFromIndex(iSkillIndex);
            if (skill == null)
            {
                Debuger.LogError("Error ProcessDoSkill:iSkillIndex(" + iSkillIndex + ")");
                return;
            }
            skillProcessData = new SkillProcessData();
            skillProcessData.attacker = this;

            skillProcessData.skill = skill;

            int iSkillTargetCount = 0;
            if (listSkillTargets != null)
            {
                iSkillTargetCount = listSkillTargets.Count;
            }
            // A null or empty target list leaves skillTargets and curSkillTarget unset. Otherwise
            // the first resolved target becomes the current one.
            if (iSkillTargetCount > 0)
            {
                skillProcessData.skillTargets = new ClientRole[iSkillTargetCount];
                for (int i = 0; i < iSkillTargetCount; i++)
                {
                    skillProcessData.skillTargets[i] = Singleton<BattleClient>.me.GetRoleFromIndex(listSkillTargets[i]);
                }
            
                skillProcessData.curSkillTarget = skillProcessData.skillTargets[0];
            }
            Singleton<BattleClient>.me.ResumeStateTimer(skill);
            if (skill.expParserGroup != null)
            {
                skill.expParserGroup.Do(skillProcessData);
            }
            else
            {
                Debuger.LogError("Error ProcessDoSkill:iSkillIndex(" + iSkillIndex + ")");
            }
        }
        #region 锚点操作
        // 取得锚点的位置
        public Vector3 GetBonePosition(string strTargetBone)
        {
            return GetBoneTransform(strTargetBone).position;
        }
        // 取得锚点的
        public Transform GetBoneTransform(string strTargetBone)
        {
            Transform tTransform = model.transform;

            GameObject tGameObject = Utils.FindGameObjectInChildren(strTargetBone, tTransform);
            if (tGameObject != null)
            {
                tTransform = tGameObject.transform;
            }
            else
            {
                Debuger.LogWarning("Warning GetAnchor:name(" + tTransform.name + "),strAnchor(" + strTargetBone + ")");
            }
            return tTransform;
        }
        #endregion


        /// <summary>
        /// Queues an animation on the animation helper, so LoadModel must have run first.
        /// </summary>
        public void AddPlayAnim(string strAnim, float fDuation, float fDelay = 0f)
        {
            updateRoleAnim.AddAnim(strAnim, fDuation, fDelay);
        }

        /// <summary>
        /// Works from the id and station alone, independently of the isSpecialBoss field. Ids from
        /// 30000 to 39999 qualify when their last three digits exceed 40. For example, 31045 is
        /// true and 31040 is false. Any monster station in an escort-ship battle also qualifies.
        /// </summary>
        public bool IsSpecialBoss()
        {
            int roleId = data.Id;
            if (roleId % 1000 > 40 && roleId / 10000 == 3)
            {
                return true;
            }
            if (Singleton<BattleClient>.me.battleType == BattleType.BattleType_EscortShip && roleIndex >= (int)Stations.MonsterIndex0)
            {
                return true;
            }
            return false;
        }
    }

}
