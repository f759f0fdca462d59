/*
 * Spawns collectible drop objects in the battle scene and hands their flight to the battle panel.
 * Battle events arrive through onEvent. A role's death places one box per entry of its dropItems
 * list around its model. Damage spawns 2 to 4 coin or exp pickups each time the accumulated loss
 * crosses a threshold, and is handled only when no BattleClientDebug instance exists or in the
 * BattleType_Trian battle type. Each pickup comes from the object pool and is set up through a
 * DropBox component, which later calls back into the Move methods here via GetInstance. Update
 * turns touch taps on tagged drop objects into an OnMouseDown message.
 */
using UnityEngine;
using System.Collections.Generic;
using UI;

namespace BattleClient
{
    //战斗掉落物管理器
    public class BattleDropManager : MonoBehaviour {

        /// <summary>
        /// Set in Awake, so GetInstance returns null until a manager has woken, and a later Awake
        /// replaces an earlier instance.
        /// </summary>
        private static BattleDropManager instance = null;

        /// <summary>
        /// Filled in Awake: centre, then 0.9 units left, right, forward and back of the dying role.
        /// </summary>
        private Vector3[] offset = new Vector3[5];  //箱子偏移位置

        public static BattleDropManager GetInstance()
        {
            return instance;
        }

        void Awake()
        {
            instance = this;
            offset[0] = new Vector3(0f, 0f, 0f);
            offset[1] = new Vector3(-0.9f, 0f, 0f);
            offset[2] = new Vector3(0.9f, 0f, 0f);
            offset[3] = new Vector3(0f, 0f, 0.9f);
            offset[4] = new Vector3(0f, 0f, -0.9f);
        }

        public void onEvent(BattleEvent evt)  //战斗事件
        {
            Debuger.Log("onEvent:" + evt.eventType);
            switch (evt.eventType)
            {
                case BattleEventType.RoleDeath:   //玩家死亡
                    {
                        // When the battle client says no drops, the role's dropItems list is left
                        // untouched.
                        if (!BattleClient.me.ShouldDropItems())
                            return;
                        BattleEvent_Role e = (evt as BattleEvent_Role);
                        if (e != null)
                        {
                            AddBoxToScene(e.role.model.transform, e.role.dropItems);
                            // Emptied after spawning so a later death event for the same role
                            // drops nothing again.
                            e.role.dropItems.Clear();
                        }
                    }
                    break;
                case BattleEventType.RoleBeDamage://角色受到伤害
                    {
                        if (BattleClientDebug.GetInstance() != null && BattleClient.me.battleType != BattleInterface.BattleType.BattleType_Trian)
                            return;

                        BattleEvent_RoleBeDamage e = evt as BattleEvent_RoleBeDamage;
                        // Life left after this hit; Abs makes the result the same whether the
                        // damage arrives as a negative or a positive number.
                        float fNewLifevalue = e.role.data.Hp - Mathf.Abs(e.data.damage);
                        // Example: Id 40015 gives 40015 % 40000 = 15, then 15 / 10 = 1, so 5000;
                        // Id 40025 gives 2, so 100.
                        int dropExp = (e.role.data.Id % 40000 / 10)==1?5000:100;

                        // HP that must be lost per drop batch. Example: MaxHp 10000, dropExp 100
                        // and bedamageExpCoinValue 1000 give 10000 * 0.1 = 1000 HP.
                        float DropHpPercent = e.role.data.MaxHp * ((float)dropExp / (float)e.role.bedamageExpCoinValue);
                        if (e.role.data.Hp == e.role.data.MaxHp)  //当前角色等于最大血量时
                        {
                            // At full health the baseline restarts from the current Hp, so loss is
                            // measured from full.
                            e.role.bedamageValue = e.role.data.Hp;
                        }
                        // bedamageValue is the HP level where the last batch was cut. It moves
                        // down by one step per event, so a single large hit yields at most one
                        // batch.
                        if (e.role.bedamageValue - fNewLifevalue >= DropHpPercent)   //当前角色经验值吧==宝箱大小时
                        {
                            e.role.bedamageValue = e.role.bedamageValue - DropHpPercent;
                            RoleDropType roletype = (dropExp == 5000) ? RoleDropType.Coin : RoleDropType.Exp;  //首领给金币 不是首领给经验
                            // The integer overload excludes the upper bound, so the count is 2, 3
                            // or 4.
                            int dropCount = Random.Range(2, 5);  //创建的箱子数量
                            int singleCount = dropExp / dropCount;
                            for (int i = 0; i < dropCount; i++)
                            {
                                // The last box takes the remainder so the boxes add up to dropExp.
                                // Example: 100 over 3 boxes gives 33, 33 and 34.
                                int countValue =( i == (dropCount-1))?( dropExp-singleCount*(dropCount-1)) :singleCount;
                                // The value is passed negated. DropBox later uses its absolute
                                // value as the coin count.
                                _AddBoxToScene(e.role.model.transform, 
                                    new Vector3(Random.Range(-5f, -1f), 0f,Random.Range(-3f,4f)), -countValue, roletype);
                            }                                                                //创建随机数的位置
                        }
                        break;
                    }
                default: break;
            }
        }

        private void AddBoxToScene(Transform trs, List<int> items)    //添加宝箱
        {
            int j = 0;
            for (int i = 0; i < items.Count; i++)
            {
                j = i ;
                // The sixth item and every later one all share offset[4].
                j = Mathf.Clamp(j, 0, 4);
                // Positive entries are item ids; zero or negative entries become coin pickups.
                RoleDropType dropType =(items[i] > 0)? RoleDropType.Item : RoleDropType.Coin;
                _AddBoxToScene(trs, offset[j], items[i],dropType);
            }
        }

        /// <summary>
        /// The offset parameter hides the field of the same name.
        /// </summary>
        private void _AddBoxToScene(Transform trs, Vector3 offset, int itemId, RoleDropType droptype)  //经验时 掉落数量
        {
            Debuger.Log("Add box to scene itemid " + itemId);
            GameObject obj = null;
            DropBoxType boxType = DropBoxType.DropBoxType_None;
            string resName = string.Empty;
            switch (droptype)
            {
                case RoleDropType.Item:
                    boxType = DropBoxType.DropBoxType_Box;
                    resName = "g001_baoxiang";
                    break;
                case RoleDropType.Coin:
                    boxType = DropBoxType.DropBoxType_GoldAndExp;
                    resName = "g001_jinbi";
                    break;
                case RoleDropType.Exp:
                    boxType = DropBoxType.DropBoxType_GoldAndExp;
                    // The integer range gives 1, 2 or 3, choosing one of three model variants.
                    int random = Random.Range(1, 4);
                    resName = "g001_yilaguan0" + random;
                    break;
            }
            obj = Singleton<ObjectsPoolMgr>.me.CreateEffectObject("Model/", resName, true);  //创建掉落物
 
            // When the pool returns no object, nothing is spawned.
            if (obj != null)
            {
                obj.transform.position = trs.position + offset;
                // The type and id are set before Init, because DropBox reads them only when its
                // move timer fires.
                DropBox box = Utils.getComponentSingleton<DropBox>(obj);
                box.dropBoxType = boxType;
                box.itemId = itemId;
                box.Init();
            }
        }

        void Update()  //鼠标左键 
        {
            GetInput();
        }

        private void GetInput()
        {
            RaycastHit hit;
            hit = new RaycastHit();
            // Only touches are read, and only in the Began phase, so a held finger triggers once.
            for (int i = 0; i < Input.touchCount; ++i)   //鼠标左键按下时
            {
                if(Input.GetTouch(i).phase.Equals(TouchPhase.Began))
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(i).position);  //创建从屏幕发出来的射线
                    if (Physics.Raycast(ray, out hit))   //检测射线名称带有SceneDropItems时
                    {
                        // The tag is set by DropBox.Init, so only spawned drops react.
                        if (hit.transform.tag.Equals("SceneDropItems"))
                        {
                            hit.transform.gameObject.SendMessage("OnMouseDown");
                        }
                    }
                }
            }
        }

        public void MoveDropBoxToTarget(Transform trs)   //移动掉落宝箱
        {
            // Boxes pass -1 as the count; coins pass their real count through MoveCoinToTarget.
            PanelManage.me.GetPanel<UIBattleXClient>(PanelID.BattlePanelClient).MoveDropBoxToTarget(trs, 1f, -1);
        }

        public void MoveCoinToTarget(Transform trs,int coinCount)  //移动金币
        {
            PanelManage.me.GetPanel<UIBattleXClient>(PanelID.BattlePanelClient).MoveDropBoxToTarget(trs, 1f,coinCount);
        }

        public void ShowDropBoxItemAndMove(Transform trs, int itemId)   //显示掉落物体并移动
        {
            PanelManage.me.GetPanel<UIBattleXClient>(PanelID.BattlePanelClient).ShowDropBoxItemAndMove(trs, itemId);
        }

        public void AddBoxCount()  //添加箱子的数量
        {
            PanelManage.me.GetPanel<UIBattleXClient>(PanelID.BattlePanelClient).AddBoxCount();
        }

        public void AddCoinCount(int coinCount)  //添加金币的数量
        {
            PanelManage.me.GetPanel<UIBattleXClient>(PanelID.BattlePanelClient).AddCoinCount(coinCount);
        }

    }
}
