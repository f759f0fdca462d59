/*
 * Handles avatar frames. It checks the frame table for frames the player owns whose bit is not set
 * in the player's used-frames bit set, and it sends a frame change to the server. The change reply
 * sets the player's frame, redraws the frame grid, head and team-info red point, and may also
 * carry updated FP values for the cards.
 */
namespace Client.Data
{
    using Client;
    using DataMgr;
    using Net;
    using Net.Data;
    using System;
    using Convert = System.Convert;
    using System.Collections.Generic;
    using UI;

    public class UiFrameData
    {
        public UiFrameData()
        {
        }

        /// <summary>
        /// Returns true at the first frame table row that the player owns and whose id bit is unset
        /// in UsedFramesBit; null rows are skipped.
        /// </summary>
        public bool GetNewFrame()
        {
            FrameTeamData[] datas = Singleton<Table<FrameTeamData>>.me.datas;
            for (int i = 0; i < datas.Length; i++)
            {
                if ((datas[i] != null) && Singleton<UserData>.me.player.Achievements.Frames.ContainsKey(datas[i].Id) && !Singleton<UserData>.me.player.Achievements.UsedFramesBit.Get(datas[i].Id))
                {
                    return true;
                }
            }
            return false;
        }

        public void Init()
        {
        }

        private void OnChangeHandle(List<MsgData> listData)
        {
            for (int i = 0; i < listData.Count; i++)
            {
                if (listData[i].MsgId == Convert.ToInt32(MsgId.ACK_CHANGE_FRAME))
                {
                    BaseNetData data = MsgJson.JsonDeserializeObject<BaseNetData>(listData[i].Data);
                    Singleton<UserData>.me.player.User.Frame = data.Value;
                    UIFrameTeam panel = PanelManage.me.GetPanel<UIFrameTeam>(PanelID.FrameTeamPanel);
                    panel.ShowGridList();
                    DataManager.getTeamInfoData().UpdateHead();
                    PanelManage.me.GetPanel<UiTeamInfo>(PanelID.TeamInfoPanel).UpdateRedPoint();
                }
                else if (listData[i].MsgId == Convert.ToInt32(MsgId.ACK_CARD_FPS))
                {
                    // Each card's Fp is looked up by its card id in FPs, so the reply is expected
                    // to hold an entry for every card in CardList.
                    FrameChangedFb fb = MsgJson.JsonDeserializeObject<FrameChangedFb>(listData[i].Data);
                    for (int j = 0; j < Singleton<CardList>.me.cards.Count; j++)
                    {
                        Singleton<CardList>.me.cards[j].card.Fp = fb.FPs[Singleton<CardList>.me.cards[j].card.Id];
                    }
                }
            }
        }

        public void SendChangeToServer(int id)
        {
            SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("changeframe", this.OnChangeHandle, false, new UrlParam[] { UrlParam.GenParams("id", id) });
        }
    }
}
