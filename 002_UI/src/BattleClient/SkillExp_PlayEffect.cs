using UnityEngine;
using BattleInterface;

namespace BattleClient
{
    // 特效播放
    // --- 脚本格式 ---
    // = 类型名 延时 特效名(Effects/下) 挂点 持续时间
    // --- 示例 ---
    // = PlayEffect 0.1 s_fire_hand hand 1.5
    // - 特效挂在施法者的挂点上，持续时间后回到缓存池
    class SkillExp_PlayEffect : SkillExpParser
    {
        public string effect;
        public string anchor;
        public float duation;

        public SkillExp_PlayEffect() : this(SkillExpType.PlayEffect)
        {
        }

        protected SkillExp_PlayEffect(SkillExpType type) : base(type)
        {
        }

        /// <summary>
        /// The anchor and duration may be left off: the effect then sits on the model's root and
        /// lasts 2 s.
        /// </summary>
        public override void Parse(string[] words)
        {
            base.Parse(words);
            effect = words[2];
            anchor = words.Length > 3 ? words[3] : null;
            duation = 2f;
            if (words.Length > 4)
            {
                float.TryParse(words[4], out duation);
            }
        }

        public override void Do(SkillProcessData skillProcessData)
        {
            PlayOn(skillProcessData.attacker);
        }

        /// <summary>
        /// Shows the effect on the role's anchor once delay has passed.
        /// </summary>
        protected void PlayOn(ClientRole target)
        {
            DelayOperation op = target.model.AddComponent<DelayOperation>();
            op.delay = delay;
            op.operFunc = () =>
                {
                    Transform trsAnchor = string.IsNullOrEmpty(anchor) ? target.model.transform : target.GetBoneTransform(anchor);
                    GameObject objEffect = Show(trsAnchor.position, trsAnchor.rotation);
                    if (objEffect == null)
                    {
                        return;
                    }
                    objEffect.transform.parent = trsAnchor;
                    DestroyByTimeCtrl ctrl = Utils.getComponentSingleton<DestroyByTimeCtrl>(objEffect);
                    ctrl.Init(true, "Effects/", 0f);
                    ctrl.duation = duation;
                };
        }

        /// <summary>
        /// A pooled instance of the effect at the given place (null when it is missing).
        /// </summary>
        protected GameObject Show(Vector3 position, Quaternion rotation)
        {
            GameObject objEffect = ObjectsPoolMgr.me.CreateEffectObject("Effects/", effect, true);
            if (objEffect != null)
            {
                objEffect.transform.position = position;
                objEffect.transform.rotation = rotation;
                objEffect.SetActive(true);
            }
            return objEffect;
        }
    }

    // 受击特效
    // --- 脚本格式 ---
    // = 类型名 延时 特效名(Effects/下) 挂点 持续时间
    // --- 示例 ---
    // = BehitEffect 0 s_hit01 chest 1
    // - 技能每命中一个角色，特效在该角色的挂点上播放；施放时不播放
    class SkillExp_BehitEffect : SkillExp_PlayEffect
    {
        public SkillExp_BehitEffect() : base(SkillExpType.BehitEffect)
        {
        }

        public override void Do(SkillProcessData skillProcessData)
        {
        }

        public override void DoBehit(ClientRole defender)
        {
            PlayOn(defender);
        }
    }

    // 目标处特效（必杀）
    // --- 脚本格式 ---
    // = 类型名 延时 特效名(Effects/下)
    // --- 示例 ---
    // = DestEffect 0.5 s_bigskill_ground
    // - 特效放在技能目标的中间，留到本回合结束
    class SkillExp_DestEffect : SkillExp_PlayEffect
    {
        public SkillExp_DestEffect() : base(SkillExpType.DestEffect)
        {
        }

        public override void Do(SkillProcessData skillProcessData)
        {
            ClientRole[] targets = skillProcessData.skillTargets;
            if (targets == null || targets.Length == 0)
            {
                return;
            }
            DelayOperation op = skillProcessData.attacker.model.AddComponent<DelayOperation>();
            op.delay = delay;
            op.operFunc = () =>
                {
                    Vector3 center = Vector3.zero;
                    for (int i = 0; i < targets.Length; i++)
                    {
                        center += targets[i].model.transform.position;
                    }
                    GameObject objEffect = Show(center / targets.Length, Quaternion.identity);
                    if (objEffect != null)
                    {
                        BattleClientScene.GetInstance().AddBigDestEffect(objEffect);
                    }
                };
        }
    }
}
