/*
 * Two-step notice for a VIP level: first the description of the reached level, then what the next
 * level needs. SetDes must run before the panel is shown, because onShow and update copy the
 * stored des and title into the labels. update repeats that copy every frame while des is
 * non-empty. Below level 15 the sure button switches to the next level's text and brings in the
 * quit button, which hides the panel.
 */
using Client;
using UnityEngine;
using DataMgr;
using Client.Data;
using System.Collections.Generic;
using Common;
namespace UI
{
    /// <summary>
    /// vip提示界面
    /// </summary>
    public class UIVipUp : PanelBase
    {
        private const PanelID id = PanelID.VipUpPanel;

        private UILabel showDes;

        private UILabel showTitle;

        private UILabel nextLable;

        private GameObject sureBtn;

        private GameObject quitBtn;

        private string des;

        private string title;

        /// <summary>
        /// Level passed to SetDes. 15 is the last level, for which no next-level data is read.
        /// </summary>
        private int vipLevel = 0;

        private GameObject container;

        public UIVipUp()
       {}


        public override string GetResPath()
		{
			return "UiVipUp.prefab";
		}
        public override PanelID GetPanelID()
		{
			return PanelID.VipUpPanel;
		}
        protected override void Initimp(List<GameObject> prefabs)
        {
            showDes = PanelTools.Find<UILabel>(Root, "container/ShowDes");
            showTitle = PanelTools.Find<UILabel>(Root, "ShowTitle");
            sureBtn = PanelTools.Find(Root, "ButtonBack");
            nextLable = PanelTools.Find<UILabel>(sureBtn, "Label");
            container = PanelTools.Find(Root, "container");
            quitBtn = PanelTools.Find(Root, "ButtonQuit");
            UIEventListener.Get(PanelTools.Find(Root, "ButtonBack")).onClick = OnSureBtn;
            UIEventListener.Get(PanelTools.Find(Root, "ButtonQuit")).onClick = OnQuitBtn;
            SetVisible(false);
        }
        protected override void onShow()
        {
            base.onShow();
            if (isInit)
            {
                // 层级由外部控制
                mDepthCount = 0;
                GameUIManager.me.SetUIPanelDepth(Root);
                GameUIManager.me.SetUIPanelDepth(container);
            }
            SetShow();
            // At level 15 the sure button gets its own caption from the string table.
            if (vipLevel == 15)
            {//终极vip
                nextLable.text = StringManager.me.GetById(StringIndex.Name672);
            }
        }

        private void SetShow()
        {
            showDes.text = des;
            showTitle.text = title;
        }
        public void SetDes(int vipLevel)
        {
            des = DataManager.getVipData().GetByLevel(vipLevel).Desc;
            title = StringManager.me.GetById(StringIndex.Name941) + vipLevel;
            this.vipLevel = vipLevel;
            // Resets the buttons so each new notice starts on the first step, with only the sure
            // button showing.
            sureBtn.SetActive(true);
            quitBtn.SetActive(false);
        }
        public override void update()
        {
            base.update();
            // Needs des to be set, which SetDes does. Copying every frame means a later SetDes
            // call shows up even while the panel is open.
            if (des.Length > 0)
            {
                SetShow();
            }
        }

        /// <summary>
        /// 确定点击
        /// </summary>
        private void OnSureBtn(GameObject go)
        {
            if (vipLevel < 15)
            {
                des = DataManager.getVipData().GetByLevel(vipLevel+1).Desc;
                VipLevelData vipData = Singleton<Table<VipLevelData>>.me.GetById(vipLevel+1);
                // The amount still needed is the next level's VipExp minus the player's VipExp and
                // VipGMExp; for example 1000 - 600 - 100 = 300, which is formatted into the title
                // ahead of the next level number.
                int nextMoney = vipData.VipExp - UserData.me.player.VipExp - UserData.me.player.VipGMExp;
                title = System.String.Format(StringManager.me.GetById(StringIndex.Name942),nextMoney) + (vipLevel+1);
            }
            sureBtn.SetActive(false);
            quitBtn.SetActive(true);
            SetShow();
            // Level 15 has no next step, so the buttons go back to their first state and the panel
            // closes.
            if (vipLevel == 15)
            {
                sureBtn.SetActive(true);
                quitBtn.SetActive(false);
                SetVisible(false);
            }

        }
        /// <summary>
        /// 退出点击
        /// </summary>
        private void OnQuitBtn(GameObject go)
        {
            SetVisible(false);
        }
    }
}
