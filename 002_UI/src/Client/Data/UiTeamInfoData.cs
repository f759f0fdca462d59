/*
 * Builds the list of portraits the player can pick for the team info screen, and sends nick and
 * portrait changes to the server. GetCanUseHeadList puts the default head 1000 first, then adds
 * one entry per card in CardList, each with the sprite UserData.GetHeadPort gives for that id.
 * ChangeNickConfirm and ChangeHead each post one request. Their reply handlers write the server's
 * answer into the player's User, then refresh the screens and hide the picking dialog. If a reply
 * lacks the expected message, nothing changes and the dialog stays open.
 */
using System.Collections.Generic;
using Net;
using Net.Data;
using UI;

namespace Client.Data
{
    /// <summary>
    /// One portrait the player may pick: its head id and sprite.
    /// </summary>
    public class HeadListData
    {
        public int id;
        public string icon;
    }

    /// <summary>
    /// The team info screen's requests: changing the nick and the portrait. The portraits on offer
    /// are the default one (1000) and those of the player's own heroes.
    /// </summary>
    public class UiTeamInfoData
    {
        public const int DefaultHead = 1000;

        public void Init()
        {
        }

        public List<HeadListData> GetCanUseHeadList()
        {
            List<HeadListData> heads = new List<HeadListData>();
            // The default head always comes first, so index 0 is offered even to a player with no
            // cards.
            heads.Add(Head(DefaultHead));
            List<Card> cards = Singleton<CardList>.me.cards;
            for (int i = 0; i < cards.Count; i++)
            {
                heads.Add(Head(cards[i].card.Id));
            }
            return heads;
        }

        HeadListData Head(int id)
        {
            HeadListData head = new HeadListData();
            head.id = id;
            head.icon = Singleton<UserData>.me.GetHeadPort(id);
            return head;
        }

        public void ChangeNickConfirm(string nick)
        {
            SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("changenick", OnChangeNickBack, false, UrlParam.GenParams("nick", nick));
        }

        void OnChangeNickBack(List<MsgData> listData)
        {
            for (int i = 0; i < listData.Count; i++)
            {
                if (listData[i].MsgId == Net.Convert.MsgId2Int(MsgId.ACK_USER))
                {
                    // The whole User is replaced by the server's copy, so UpdateNick, called after
                    // it, reads the new nick.
                    Singleton<UserData>.me.player.User = MsgJson.JsonDeserializeObject<User>(listData[i].Data);
                    PanelManage.me.GetPanel<UiTeamInfo>(PanelID.TeamInfoPanel).UpdateNick();
                    PanelManage.me.getPanelById(PanelID.TeamNameRandomPanel).SetVisible(false);
                }
            }
        }

        public void ChangeHead(int id)
        {
            SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("changeheadport", OnChangeHeadBack, false, UrlParam.GenParams("id", id));
        }

        void OnChangeHeadBack(List<MsgData> listData)
        {
            for (int i = 0; i < listData.Count; i++)
            {
                if (listData[i].MsgId == Net.Convert.MsgId2Int(MsgId.ACK_CHANGE_HEADPORT))
                {
                    // Only HeadPort is set here; the rest of User stays as it was.
                    Singleton<UserData>.me.player.User.HeadPort = MsgJson.JsonDeserializeObject<BaseNetData>(listData[i].Data).Value;
                    UpdateHead();
                    PanelManage.me.getPanelById(PanelID.TeamNameHeadPanel).SetVisible(false);
                }
            }
        }

        /// <summary>
        /// Redraws the player's portrait on the team info and main screens.
        /// </summary>
        public void UpdateHead()
        {
            // Both screens read HeadPort, which must already hold the new id when this runs.
            PanelManage.me.GetPanel<UiTeamInfo>(PanelID.TeamInfoPanel).UpdateHead();
            PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel).UpdateHead();
        }
    }
}
