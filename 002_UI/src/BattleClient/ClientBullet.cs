/*
 * Drives one projectile effect from a caster to one target or a group of targets. The constructor
 * records the start time and an end time Duation seconds later, then LoadModel spawns a pooled
 * effect at the caster's anchor and tweens it to the target point over that same duration. The
 * battle loop calls Ticker; once the end time passes, the bullet runs Explosion for its target or
 * targets and removes itself from the battle's bullet list.
 */
using UnityEngine;
using BattleInterface;
using BattleX;

namespace BattleClient
{
    public class ClientBullet : ITickerable
    {
        /// <summary>
        /// Shared by every member; bulletType picks between the single target field and the targets
        /// array, so the matching constructor must be used.
        /// </summary>
        BulletData data;
        public ClientRole target;
        public ClientRole[] targets;
        public ClientRole caster;
        public Skill casterSkill;
        /// <summary>
        /// Only decremented in Ticker; nothing shown reads it.
        /// </summary>
        public int counter = 0;
        public float startTime;
        public float endTime;

        public ClientBullet(BulletData data, ClientRole caster, ClientRole target)
        {
            this.data = data;
            this.caster = caster;
            this.target = target;
            startTime = Time.time;
            endTime = startTime + data.Duation;
            LoadModel();
        }

        public ClientBullet(BulletData data, ClientRole caster, ClientRole[] targets)
        {
            this.data = data;
            this.caster = caster;
            this.targets = targets;
            startTime = Time.time;
            endTime = startTime + data.Duation;
            LoadModel();
        }

        /// <summary>
        /// Searches the model and its active descendants for the first transform whose name equals
        /// anchor, and falls back to the model root when none matches, so a missing anchor name
        /// never yields null.
        /// </summary>
        public Transform GetAnchor(Transform model,string anchor)
        {
            Transform[] ts = model.GetComponentsInChildren<Transform>();
            for (int i = 0; i < ts.Length; i++)
            {
                if(ts[i].name==anchor)
                {
                    return ts[i].transform;
                }
            }
            return model;
        }

        /// <summary>
        /// Single aims at the target's anchor; Bomb aims at the average of all target anchors, e.g.
        /// two targets at x=0 and x=4 give x=2. Any other type logs a warning and returns the
        /// origin.
        /// </summary>
        UnityEngine.Vector3 GetTargetPosition()
        {
            if (data.bulletType == BulletType.Single)
            {
                Transform ts = GetAnchor(target.model.transform, data.targetAnchor);
                return ts.position;
                
            }
            else if (data.bulletType == BulletType.Bomb)
            {
                Vector3 pos = Vector3.zero;
                for (int i = 0; i < targets.Length; i++)
                {
                    ClientRole c = targets[i];
                    pos += GetAnchor(c.model.transform, data.targetAnchor).position;
                    
                }
                pos /= targets.Length;
                return pos;
            }
            Debug.LogWarning("The Bullet can't get target position");
            return Vector3.zero;
        }

        /// <summary>
        /// An empty Model name skips the visual entirely, but the bullet still times out and
        /// explodes through Ticker.
        /// </summary>
        public virtual void LoadModel() {
            if (string.IsNullOrEmpty(data.Model))
            {
                return;
            }

            GameObject obj = Singleton<ObjectsPoolMgr>.me.CreateEffectObject("Effects/", data.Model, true);
            DestroyByTimeCtrl tempCtrl = Utils.getComponentSingleton<DestroyByTimeCtrl>(obj);
            tempCtrl.Init(true, "Effects/", 0.2f);

            // Matching the effect's lifetime to Duation keeps the visual alive exactly as long as
            // the bullet's own endTime window.
            tempCtrl.duation = data.Duation;
            Transform ct = GetAnchor(caster.model.transform, data.casterAnchor);
            Vector3 pos = GetTargetPosition();
            obj.transform.position = ct.position;
            obj.transform.LookAt(pos);
            Singleton<ObjectsPoolMgr>.me.SelGameObjectClearParticles(obj);
            // Toggling the object off and on makes its components run their disable and enable
            // handlers again after the pooled object was repositioned.
            obj.SetActive(false);
            obj.SetActive(true);

            // Both tweens start at the caster anchor and end at the aimed point, so the effect
            // arrives when Ticker sees endTime pass.
            if (data.trackType == BulletTrackType.Line)
            {
                mTweenPosition.TweenPosition(obj, data.Duation, ct.position, pos);
            }
            else
            {
                TweenPosAsParabola.Begin(obj, data.Duation, ct.position, pos);
            }
        }

        public void ExplosionTarget(ClientRole target)
        {
        }

        public void Explosion()
        {
            if (data.bulletType == BulletType.Single)
            {
                ExplosionTarget(target);
            }
            else if (data.bulletType == BulletType.Bomb)
            {
                for (int i = 0; i < targets.Length; i++)
                {
                    ExplosionTarget(targets[i]);
                }
            }
        }

        /// <summary>
        /// Explosion runs before the removal, and only after the time passes the end time.
        /// </summary>
        public void Ticker()
        {
            counter--;
            if (Time.time > endTime)
            {
                Explosion();
                Singleton<BattleClient>.me.bullets.Remove(this);
            }
        }
        public void onEvent(BattleEvent evt)
        {

        }
    }
}
