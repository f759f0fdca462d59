/*
 * Drives one spawned drop through its lifetime. Init starts the "chuchang" animation and turns the
 * two delays into absolute times. Update switches to "idle" after 0.5 s, and at 1.5 s asks
 * BattleDropManager to fly the drop to the battle panel. The object is then returned to the pool.
 * Init must run before the first Update, because Update uses the Animation that Init fetches.
 */
using UnityEngine;
using System.Collections;

namespace BattleClient
{
    /// <summary>
    /// 掉落物
    /// </summary>
    public class DropBox : MonoBehaviour
    {
        public DropBoxType dropBoxType = DropBoxType.DropBoxType_GoldAndExp;   //宝盒类型
        public int itemId=0;   //掉落id

        bool hasTriggerchuchang = false;   //是否掉落
        bool hasTriggermove = false;      //是否移动
        /// <summary>
        /// Holds a delay until Init adds Time.time, after which it is an absolute Time.time
        /// deadline.
        /// </summary>
        private float chuchangTime = 0.5f;   //游戏时间
        public float fTriggerTime = 1.5f;    //游戏时间
        private Animation mAnimation;

        //Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            if (hasTriggerchuchang==false && Time.time > chuchangTime)
            {
                hasTriggerchuchang = true;
                mAnimation.CrossFade("idle");
                
            }

            // Each flag makes its step fire exactly once per Init.
            if (hasTriggermove == false && Time.time > fTriggerTime)   //当前时间大于1.5f
            {
                hasTriggermove = true;
                MoveBoxScreen();
            }
        }

        private void MoveBoxScreen()   ///物体移动到屏幕
        {
            if (dropBoxType == DropBoxType.DropBoxType_Box)   //掉落类型是开宝箱
            {
                BattleDropManager.GetInstance().MoveDropBoxToTarget(this.transform);
            }
            else
            {
                // Coin and exp drops carry a negative itemId, so Abs recovers the count.
                BattleDropManager.GetInstance().MoveCoinToTarget(this.transform, Mathf.Abs(itemId));  //当前是金币
            }
            DestroyRes();  //添加服用
        }

        public void DestroyRes()  //添加服用
        {
            StartCoroutine(DestroyResDelay());  //协同唤醒物体
        }

        IEnumerator DestroyResDelay()  //协同唤醒物体
        {
            // After the 0.1 s wait the GameObject goes back to the pool. Destroy(this) removes
            // only this component, not the object.
            yield return new WaitForSeconds(0.1f);
            ObjectsPoolMgr.me.ProcessEffectObjectDead(this.gameObject,"Model/", false);
            Destroy(this);
        }

        public void Init()    //初始化
        {
            hasTriggerchuchang = false;
            hasTriggermove = false;
            mAnimation = GetComponent<Animation>();
            BoxCollider box = this.GetComponent<BoxCollider>();   //碰撞器
            if (box == null)
            {
                box = this.gameObject.AddComponent<BoxCollider>();  //添加碰撞器
            }
            // The tag lets BattleDropManager.GetInput recognise the drop when it is tapped.
            this.tag = "SceneDropItems";
            this.transform.eulerAngles = new Vector3(0, -135, 0);
            fTriggerTime = Time.time + fTriggerTime;  //游戏时间
            chuchangTime = Time.time + chuchangTime;   //游戏时间
            mAnimation.CrossFade("chuchang");          //添加动画
        }
    }
}
