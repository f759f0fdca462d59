/*
 * Formation panel for the crusade instance. The working formation is GameData.Ins.m_gridTempArr,
 * seeded from a copy of the player's Expd.Embattle: indices 0..5 hold hero card ids, index 6 holds
 * the god id, and 0 means empty. OnClickCard writes list clicks into that array and calls
 * UpdateInstanceUpGridHero, which redraws the upper UpGridCard slots from it. Clicking a placed
 * card clears its slot and fires GridDragDrop. OnGridDrogLaterUpdate redraws the slots and clears
 * that card's clicked mark. Dead cards only show a tip.
 */
using UnityEngine;
using Client.Data;
using System.Collections.Generic;
using SLG;
using Client;

namespace UI
{
    //专门为征途副本写的
    public class UIGrid1Crusade : UIGridBase
    {
        private const PanelID id = PanelID.GridCrusadePanel;

        //将英雄列表刷新和一些事件响应判断主动封装起来，子类独立实现(部分可以合并)
        public override string GetResPath()
        {
            return "UIGrid.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.GridCrusadePanel;
        }

        /// <summary>
        /// 获得所有卡片
        /// </summary>
        protected override void initCardList()
        {
            isShowTuiJian = false;//不显示推荐列表
            
            //神兽和英雄 的完整列表  没有加锁的   
            pListAllGodCards = new List<Client.Data.Card>(Client.Data.CardList.me.mGodCards.ToArray());
            pListAllCards = new List<Client.Data.Card>(Client.Data.CardList.me.cards.ToArray());
            pListAllCards.Sort(Utils.CompareByHeroCards);

            // The clone keeps edits out of the stored embattle until it is saved elsewhere.
            GameData.Ins.m_gridTempArr = Client.Data.UserData.me.player.Expd.Embattle.Clone() as int[];
        }

        /// <summary>
        /// Builds the six hero slots, each placed 10 units above its UpGridCardPos marker. Slots
        /// 3..5 get a drop surface only when isShowLock is false, so locked rear slots accept no
        /// drops. Every slot gets a UiGridDragDropItem that clones on drag. A plain click calls
        /// ChangeTabToHero.
        /// </summary>
        protected override void InitGridItems(bool isShowLock)
        {
            //6个英雄 供拖动
            for (int i = 0; i < 6; i++)
            {
                GameObject item = PanelTools.AddChild(m_gridUpCardParent,m_prefab_0);
                item.name = "herocard" + i;
                item.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
                item.transform.localPosition = UpGridCardPos[i].transform.localPosition + new Vector3(0, 10, 0);
                UIGrid1Item script = item.GetComponent<UIGrid1Item>();
                script.ResetForDrag(false);
                if (i > 2)//后三个 锁定时不加拖放
                {
                    if (!isShowLock)
                    {
                        item.AddComponent<ExampleDragDropSurface>();
                    }
                }
                else
                {
                    item.AddComponent<ExampleDragDropSurface>();
                }
                UiGridDragDropItem drag = item.AddComponent<UiGridDragDropItem>();
                drag.cloneOnDrag = true;
                UpGridCard.Add(item);

                //非拖动点击
                UIEventListener.Get(item).onClick = ChangeTabToHero;
            }
        }

        /// <summary>
        /// 神兽->卡牌 UI统一更改
        /// </summary>
        /// <param name="id"></param>
        protected override void updateLeftBtnState(int id)
        {
            // The scroll view springs to the same fixed position before the base tab switch, on
            // every tab change.
            SpringPanel.Begin(m_scrollView.gameObject, new Vector3(-34, -173, 0), 8);
            base.updateLeftBtnState(id);
        }

        /// <summary>
        /// 增加item
        /// </summary>
        /// <param name="pCard">卡片数据</param>
        /// <param name="index">第几个卡片</param>
        protected override void Additem(Client.Data.Card pCard, int index)
        {
            GameObject item = PanelTools.AddChild(m_scrollGrid, m_prefab_0);
            item.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            // Items are laid out in three columns: x = 60 + 110 * (index % 3) and y = 50 - 149 *
            // (index / 3). For example, index 4 is column 1, row 1, giving (170, -99).
            item.transform.localPosition = new Vector3(60 + 110 * (index % 3), 50 - 149 * (index / 3), 0);
            item.name = "UiGridItem_" + pCard.data.Id;

            //给物件增加一个拖动组件，否则无法拖动列表控件
            item.AddComponent<UIDragScrollView>();
            UIGrid1Item script = item.GetComponent<UIGrid1Item>();
            script.InitData(pCard, OnClickCard);
            script.SetShow(pCard, false, false, true);
            script.SetShowForCrusade(pCard, false);
            // An item starts marked as clicked when getIsExsit reports its data id.
            script.SetCLickBattle(getIsExsit(pCard.data.Id));
            // Items are keyed by data id so the clicked marks can be cleared later. A repeated id
            // replaces the earlier entry.
            AllCreateItem[pCard.data.Id] = item;
        }

        /// <summary>
        /// 点击卡片放入上阵格子中 只能放6个英雄 一个神兽
        /// </summary>
        /// <param name="go"></param>
        /// <param name="id">game object id</param>
        /// <param name="isDead">是否死亡</param>
        /// <param name="isBattle">是否出战</param>
        protected override void OnClickCard(GameObject go, int id, bool isDead, bool isBattle)
        {
            UIGrid1Item script = go.GetComponent<UIGrid1Item>();

            // Dead cards are rejected before the formation is touched. The tip text differs for
            // god and hero cards.
            if (isDead)
            {
                //同竞技场grid onclick 根据原start制定的文字来
                if (script.Card.data.Type == (int)CardType.God)//神兽
                {
                    GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name157), (int)InstanceType.Common);
                }
                else//英雄
                {
                    GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name158), (int)InstanceType.Common);
                }
                return;
            }

            int[] grid = null;
            // grid is the shared array itself, so the writes below change the working formation
            // directly.
            grid = GameData.Ins.m_gridTempArr;
            //加入列表  同卡牌przGrig 神兽 + 6个英雄 

            if (!script.IsBattle)//点击
            {
                // There is one god slot: every list item's mark is cleared, then index 6 is
                // overwritten, so picking another god replaces the current one.
                if (script.Card.data.Type == (int)CardType.God)// 神兽
                {
                    //脱掉下，重复add 会造成position增加
                    foreach (KeyValuePair<int, GameObject> e in AllCreateItem)
                    {
                        e.Value.GetComponent<UIGrid1Item>().SetCLickBattle(false);
                    }

                    //只能一个 直接换
                    grid[6] = script.Card.card.Id;

                    //设置点击状态
                    script.SetCLickBattle(true);
                    UpdateInstanceUpGridHero(); //更新Grid
                    return;
                }

                //英雄卡
                int count = 0;
                // Counts the nonzero ids in slots 0..5. The click is refused once that count
                // reaches five. For example, {3,0,7,9,0,2} gives 4, so the click is allowed.
                for (int i = 0; i < 6; i++)
                {
                    if (grid[i] != 0) count++;
                }

                //1.灰色不可用，不允许点击上阵，提示排满
                if (count >= 5)
                {
                    GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name155), (int)InstanceType.Common);
                    return;
                }

                //2.有多余阵形,那么点击向未出战卡牌存放
                for (int i = 0; i < 6; i++)
                {
                    Client.Data.Card cardSelected = CardList.me.GetSingleCard(grid[i]);
                    if (cardSelected == null)
                    {
                        cardSelected = script.Card;
                        grid[i] = cardSelected.card.Id;
                        script.SetCLickBattle(true);
                        UpdateInstanceUpGridHero();//更新Grid
                        break;
                    }
                }
            }

            else//再次 点击出战物体 脱掉出战状态
            {
                // The event args carry the card's data Id and type, and the removal loop compares
                // against that same Id.
                int id1 = 0;
                EventArgs args = null;

                id1 = script.Card.data.Id;
                args = new EventArgs(id1);
                args.m_type = script.Card.data.Type;

                // Finds the first of seven upper slots whose card.Id matches. It clears that
                // slot's card and zeroes the array entry at the slot's id, which
                // UpdateInstanceUpGridHero set to its index. Index 6 is the god slot.
                for (int i = 0; i < 7; i++)
                {
                    if (i == 6)//直接check 神兽
                    {
                        if (UpGridCard[i].GetComponent<UIGrid1Item>().Card != null &&
                                UpGridCard[i].GetComponent<UIGrid1Item>().Card.card.Id == id1)
                        {
                            UpGridCard[i].GetComponent<UIGrid1Item>().Card = null;
                            grid[UpGridCard[i].GetComponent<UIGrid1Item>().id] = 0;
                            break;
                        }
                    }
                    else if (UpGridCard[i].GetComponent<UIGrid1Item>().Card != null &&
                            UpGridCard[i].GetComponent<UIGrid1Item>().Card.card.Id == id1)
                    {
                        UpGridCard[i].GetComponent<UIGrid1Item>().Card = null;
                        grid[UpGridCard[i].GetComponent<UIGrid1Item>().id] = 0;
                        break;
                    }
                }
                //更新列表
                GlobalEventSet.FireEvent(eEventType.GridDragDrop, args); //还是基类执行
            }
        }

        // 更新上阵英雄 神兽  reset通过grid 数组阵形
        // 和基类更新相比较，1.加入了pList属性，通过pList和上阵对应 2.攻　血的刷新
        protected override void UpdateInstanceUpGridHero()
        {
            // Power is recomputed before the slots are redrawn from m_gridTempArr.
            UpdatePower();
            // Index 6 goes through InitUpGrid with the god card found by id. For indices 0..5, a
            // nonzero id shows the hero with its crusade state and makes the slot draggable, and 0
            // resets the slot and disables dragging. Setting script.id = i lets OnClickCard zero
            // the right entry later.
            for (int i = 0; i < 7; ++i)
            {
                var cardId = GameData.Ins.m_gridTempArr[i];
                if (i == 6)
                {
                    UpGridCard[i].GetComponent<UIGrid1Item>().id = i;
                    InitUpGrid(Singleton<Client.Data.CardList>.me.GetSingleGodCard(cardId), UpGridCard[i]);//神兽second pList
                }
                else
                {
                    UIGrid1Item script = UpGridCard[i].GetComponent<UIGrid1Item>();
                    script.id = i;
                    if (cardId != 0)//在阵形中有卡
                    {
                        UpGridCard[i].GetComponent<UiGridDragDropItem>().IsDragDrop = true;
                        Client.Data.Card card = Singleton<Client.Data.CardList>.me.GetSingleCard(cardId);
                        script.InitData(card, null);
                        script.Card = card;
                        script.SetShow(card, isShowTuiJian, false, true);
                        script.SetShowForCrusade(card, false);//血量刷新
                    }
                    else//本来应该上阵（无该卡牌）,reset默认状态
                    {
                        UpGridCard[i].GetComponent<UiGridDragDropItem>().IsDragDrop = false;
                        script.ResetForDrag(false);
                    }

                    // Every hero slot item has its clicked mark cleared.
                    script.SetCLickBattle(false); //更新点击出战状态
                }
            }
        }

        /// <summary>
        /// 更新上阵格子中的卡牌
        /// </summary>
        /// <param name="gridCard"></param>
        /// <param name="go"></param>
        protected override void InitUpGrid(Client.Data.Card gridCard, GameObject go)
        {
            // A slot id of 6 puts SetShow and ResetForDrag into god mode. A null card resets the
            // slot and disables dragging.
            UIGrid1Item script = go.GetComponent<UIGrid1Item>();
            if (gridCard != null)
            {
                go.GetComponent<UiGridDragDropItem>().IsDragDrop = true;
                script.Card = gridCard;
                script.Type = gridCard.data.Type;
                script.SetShow(gridCard, isShowTuiJian, script.id == 6, true);
            }
            else
            {
                go.GetComponent<UiGridDragDropItem>().IsDragDrop = false;
                script.ResetForDrag(script.id == 6);
            }
        }

        /// <summary>
        /// 仅更新当前选中的卡牌，删除上阵英雄
        /// </summary>
        /// <param name="msg"></param>
        protected override bool OnGridDrogLaterUpdate(EventArgs msg)
        {
            // Nothing is redrawn while the panel is hidden, but the method still returns true.
            if (IsVisible())
            {
                // A positive m_obj is a card data id. If that card's type differs from the current
                // tab, updateBtnState(type - 1) is called; otherwise the slots are redrawn. List
                // items with that id then lose their mark. A value of 0 or less only redraws the
                // slots.
                if ((int)msg.m_obj > 0)
                {
                    if (msg.m_type != m_currentTabType)
                    {
                        updateBtnState(msg.m_type - 1);
                    }
                    else
                    {
                        UpdateInstanceUpGridHero();
                    }

                    //仅上阵英雄
                    foreach (KeyValuePair<int, GameObject> entry in AllCreateItem)
                    {
                        GameObject twoTemp = entry.Value;
                        UIGrid1Item uigrid1item = twoTemp.GetComponent<UIGrid1Item>();
                        if (uigrid1item.Card.data.Id == (int)msg.m_obj)
                        {
                            uigrid1item.SetCLickBattle(false);
                        }
                    }
                }
                else UpdateInstanceUpGridHero();//更新上阵英雄
            }
            return true;
        }
    }
}
