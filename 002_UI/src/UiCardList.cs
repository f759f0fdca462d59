/*
 * Grid list of card items for one list Id, used when placing heroes in battle slots. Items are
 * rebuilt by Init, and the list stays in sync through the global GridDragDrop event. It subscribes
 * in Awake and unsubscribes in OnDestroy. Clicking a card that is in battle clears it from the
 * first six slots in UpGridCard and from the player's Embattle array, then fires GridDragDrop.
 * Every subscribed list, including this one, handles that event in OnGridDrogLaterUpdate.
 */
using UnityEngine;
using SLG;
using System.Collections.Generic;
using UI;
using Client.Data;
using Client;

/// <summary>
/// 卡牌列表逻辑
/// </summary>
public class UiCardList : MonoBehaviour
{
    /// <summary>
    /// List type set by Init; it is copied into each item's Type and compared with incoming event
    /// types.
    /// </summary>
    private int Id;
    public GameObject PrefabCardItem;
    /// <summary>
    /// Battle slot objects; OnClickCard scans only the first six entries.
    /// </summary>
    public List<GameObject> UpGridCard;
    /// <summary>
    /// Every instantiated item, kept so Init can unhook the click handlers and destroy the items
    /// before rebuilding.
    /// </summary>
    private List<GameObject> AllCreateItem;

    /// <summary>
    /// Parent transform of the items, found by path under this object.
    /// </summary>
    private GameObject scrollView;


    private void Awake()
    {
        AllCreateItem = new List<GameObject>();
        scrollView = PanelTools.Find(gameObject, "ScrollViewList/Scroll View/grid");
        //注册事件
        GlobalEventSet.SubscribeEvent(eEventType.GridDragDrop, this.OnGridDrogLaterUpdate, -1);
    }

    /// <summary>
    /// Removes the subscription made in Awake so a destroyed list is not called back.
    /// </summary>
    private void OnDestroy()
    {
        GlobalEventSet.UnsubscribeEvent(eEventType.GridDragDrop, this.OnGridDrogLaterUpdate);
    }

    /// <summary>
    /// Handler for GridDragDrop, ignored while the list is inactive in the hierarchy. A positive
    /// m_obj is a card id: the list refreshes if m_type matches its Id, and the item showing that
    /// card is marked as not in battle. A zero or negative m_obj just refreshes. It always returns
    /// true.
    /// </summary>
    private bool OnGridDrogLaterUpdate(EventArgs msg)
    {

        if (gameObject.activeInHierarchy)
        {
            if ((int)msg.m_obj > 0)
            {
                int type = msg.m_type;
                if (type == this.Id)
                {
                    ShowUpGridHero();
                }
                for (int i = 0; i < AllCreateItem.Count; i++)
                {
                    GameObject itemgo = AllCreateItem[i];
                    GridCardItem item = itemgo.GetComponent<GridCardItem>();
                    if (item.Card.data.Id == (int)msg.m_obj)
                    {
                        item.SetCLickBattle(false);
                    }
                }
            }
            else
            {
                ShowUpGridHero();
            }
        }
        return true;
    }

    /// <summary>
    /// Every new item therefore starts with its battle flag cleared.
    /// </summary>
    private bool GetIsbattle(int id)
    {
        return false;
    }

    public void Init(int id)
    {
        // Does nothing before the game has started, so the old items and Id are kept.
        if (!GameData.Ins.IsStartGame)
            return;

        Id = id;

        for (int i = 0; i < AllCreateItem.Count; i++)
        {
            GameObject item = AllCreateItem[i];
            // The click handler is removed before the item is destroyed so the listener holds no
            // callback to this list.
            UIEventListener.Get(item).onClick -= OnClickCard;
            Destroy(item);
        }
        AllCreateItem.Clear();

        ShowUpGridHero();
    }



    /// <summary>
    /// 把卡牌加入到列表
    /// </summary>
    /// <param name="pCard">Template card.</param>
    private void Additem(Card pCard, int index)
    {
        //创建对象
        GameObject go = (GameObject)GameObject.Instantiate(PrefabCardItem);
        AllCreateItem.Add(go);
        //设置父
        go.transform.parent = this.scrollView.transform;
        //设置位置
        go.transform.localPosition = new Vector3(100 * (index % 3), 60 - (100) * (index / 3), 0);
        go.transform.rotation = Quaternion.identity;
        //设置缩放
        go.transform.localScale = Vector3.one;
        // Item names carry the card's data id.
        go.name = "UiGridItem_" + pCard.data.Id;
        //获取UiGridCardItem
        UI.GridCardItem item = go.GetComponent<UI.GridCardItem>();
        //设置名字ID品质等级职业
        item.Card = pCard;
        item.Type = Id;
        item.SetCLickBattle(GetIsbattle(pCard.data.Id));
        item.SetHead(pCard.GetCard2DFigurelName(), pCard.card.Quality, pCard.data.CardProf, pCard.data.Level, false, false);
        item.SetStars(pCard.card.Star);
        UIEventListener.Get(item.gameObject).onClick += OnClickCard;
    }

    /// <summary>
    /// Raises the click card event.
    /// </summary>
    /// <param name="go">Go.</param>
    private void OnClickCard(GameObject go)
    {

        UI.GridCardItem lp_item = go.GetComponent<UI.GridCardItem>();
        if (Id == 1)
        {
            if (lp_item.IsBattle)
            {

                int curid = lp_item.Card.data.Id;
                EventArgs eventArgs = new EventArgs(curid);
                eventArgs.m_type = lp_item.Card.data.Type;

                for (int i = 0; i < 6; i++)
                {
                    if (null != UpGridCard[i].GetComponent<UI.GridCardItem>().Card &&
                        UpGridCard[i].GetComponent<UI.GridCardItem>().Card.data.Id == curid)
                    {
                        UpGridCard[i].GetComponent<UI.GridCardItem>().Card = null;
                        // The slot's own id indexes Embattle; writing 0 removes the card from that
                        // position.
                        UserData.me.player.Embattle[UpGridCard[i].GetComponent<UI.GridCardItem>().id] = 0;
                        break;
                    }
                }
                // The event carries the card id and its data type, which OnGridDrogLaterUpdate
                // reads as m_obj and m_type.
                GlobalEventSet.FireEvent(eEventType.GridDragDrop, eventArgs);

            }
        }
    }

    /// 显示上阵英雄
    private void ShowUpGridHero()
    {
    }
}
