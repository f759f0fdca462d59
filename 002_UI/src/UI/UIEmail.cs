using System.Collections.Generic;
using Client.Data;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// The mail box: one row per mail of the mail data (title, sender, how long ago it came and
    /// whether it still holds an attachment). Opening it asks the server for the mail; a tap on a
    /// row reads that mail, and the buttons collect all attachments or delete the read mail. The
    /// mail data redraws the list (ClearUI, UpdateUiList) whenever the server's answer comes.
    /// </summary>
    public class UIEmail : PanelBase
    {
        const PanelID id = PanelID.EmailPanel;

        /// <summary>
        /// Rows are this far apart, top to bottom.
        /// </summary>
        const float ROW_HEIGHT = 110f;

        GameObject mItemPrefab;
        GameObject mGrid;
        UIScrollView mScrollView;
        GameObject mEmpty;
        List<GameObject> mItems = new List<GameObject>();

        public override string GetResPath()
        {
            return "UiEmail.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.EmailPanel;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            mItemPrefab = prefabs[1];
            m_clostBtn = PanelTools.Find(Root, "AnchorTopLeft/ButtonBack");
            mScrollView = PanelTools.Find<UIScrollView>(Root, "ScrollViewBody/ScrollView");
            mGrid = PanelTools.Find(Root, "ScrollViewBody/ScrollView/Grid");
            mEmpty = PanelTools.Find(Root, "Empty");
            UIEventListener.Get(PanelTools.Find(Root, "ButtonGetAll")).onClick = OnGetAllClick;
            UIEventListener.Get(PanelTools.Find(Root, "ButtonDelete")).onClick = OnDeleteClick;
        }

        protected override void onShow()
        {
            base.onShow();
            ClearUI();
            UpdateUiList();
            DataMgr.DataManager.getMailData().SendGetMailMsg();
        }

        public void ResetScrollViewPos()
        {
            mScrollView.ResetPosition();
        }

        public void ClearUI()
        {
            PanelTools.DestroyGameObject(mItems);
            mItems.Clear();
        }

        /// <summary>
        /// One row per mail, in the mail data's order.
        /// </summary>
        public void UpdateUiList()
        {
            List<Net.Data.MailData> mails = DataMgr.DataManager.getMailData().mMails;
            for (int i = 0; i < mails.Count; i++)
            {
                Net.Data.MailData mail = mails[i];
                GameObject go = PanelTools.AddChild(mGrid, mItemPrefab);
                go.name = "Mail" + mail.Id;
                go.transform.localPosition = new Vector3(0f, -i * ROW_HEIGHT, 0f);
                PanelTools.Find<UILabel>(go, "Title").text = mail.Title;
                PanelTools.Find<UILabel>(go, "FromName").text = mail.FromName;
                long ago = Singleton<ServerTime>.me.serverTime - mail.SendTime;
                PanelTools.Find<UILabel>(go, "Time").text = Utils.GetTimeDiffFormatString(ago > 0 ? ago : 0);
                PanelTools.Find(go, "FuJian").SetActive(mail.IsHaveAdd);
                PanelTools.Find(go, "YiDu").SetActive(mail.IsRead == 1);
                int mailId = mail.Id;
                UIEventListener.Get(go).onClick = delegate(GameObject row)
                {
                    DataMgr.DataManager.getMailData().SendReadMailMsg(mailId);
                };
                mItems.Add(go);
            }
            if (mEmpty != null)
            {
                mEmpty.SetActive(mails.Count == 0);
            }
        }

        void OnGetAllClick(GameObject go)
        {
            DataMgr.DataManager.getMailData().SendGoMailMsg();
        }

        void OnDeleteClick(GameObject go)
        {
            DataMgr.DataManager.getMailData().SendDelMailMsg();
        }
    }
}
