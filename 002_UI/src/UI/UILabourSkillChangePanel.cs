/*
 * Confirmation dialog for changing a labour skill. Initimp caches the sprites and labels for the
 * current and target skill and wires the confirm button, and every show refills them from the
 * shared UiLabourSkillData singleton. The title and the remaining free change count are written
 * only when ChangeOrUpgradek is 0; otherwise both keep whatever text they already had. Confirming
 * hands off to UiLabourSkillData.OnSureChangeHandle and then hides the panel, so currentSkillData
 * and targetSkillData must be set before the panel is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using Client.Data;
namespace UI
{
    /// <summary>
    /// 技能变更确认面板
    /// </summary>
    class UILabourSkillChangePanel : PanelBase
    {
        private   const PanelID id = UI.PanelID.LabourSkillChangePanel;
        //变更技能提示
        private UILabel panelTitle;
        private UISprite currentIcon;
        private UILabel currentName;
        private UILabel currentLevel;
        private UISprite targetIcon;
        private UILabel targetName;
        private UILabel targetLevel;
        private UILabel freeTimes;
        private GameObject sureButton;
        private GameObject closeButton;

        public override PanelID GetPanelID()
        {
            return UI.PanelID.LabourSkillChangePanel;
        }

        public override string GetResPath()
        {
            return "UiSkillChange" + ".prefab";
        }
		
		protected override void Initimp (List<GameObject> prefabs)
        {
            mIsCanEase = true;
            panelTitle = PanelTools.FindChild<UILabel>(Root, "BiaoTi");
            currentIcon = PanelTools.Find<UISprite>(Root, "DangQian/TuBiao/Icon");
            currentName = PanelTools.Find<UILabel>(Root, "DangQian/Name");
            currentLevel = PanelTools.Find<UILabel>(Root, "DangQian/DengJi");
            targetIcon = PanelTools.Find<UISprite>(Root, "GengHuan/TuBiao/Icon");
            targetName = PanelTools.Find<UILabel>(Root, "GengHuan/Name");
            targetLevel = PanelTools.Find<UILabel>(Root, "GengHuan/DengJi");
            freeTimes = PanelTools.FindChild<UILabel>(Root, "CiShu");
            UIEventListener.Get(PanelTools.FindChild(Root, "Button")).onClick = OnSureChange;
            // The close button is stored in the base-class field m_clostBtn instead of being wired
            // here like the confirm button; its clicks reach OnCloseBtnClick below.
            m_clostBtn = PanelTools.FindChild(Root, "CloseButton");
            SetVisible(false);
        }


		protected override void OnCloseBtnClick(GameObject go)
		{
			SetVisible(false);
		}

        protected override void onShow()
        {
            base.onShow();
            // The panel is refilled on every show, so the labels always follow whichever skills
            // UiLabourSkillData holds at that moment.
            InitChangePanelData();
        }

        /// <summary>
        /// 初始化技能替换界面
        /// </summary>
        public void InitChangePanelData()
        {
            currentIcon.spriteName = Singleton<UiLabourSkillData>.me.currentSkillData.Icon.ToString();
            // The level prefix string is joined directly to the level number with no separator;
            // for example, a level of 3 produces the prefix immediately followed by "3".
            currentLevel.text = Singleton<StringManager>.me.GetById(StringIndex.Name0)+ Singleton<UiLabourSkillData>.me.currentSkillData.Level;
            currentName.text = Singleton<UiLabourSkillData>.me.currentSkillData.Name;
            targetIcon.spriteName = Singleton<UiLabourSkillData>.me.targetSkillData.Icon.ToString();
            targetLevel.text = Singleton<StringManager>.me.GetById(StringIndex.Name0) + Singleton<UiLabourSkillData>.me.targetSkillData.Level.ToString();
            targetName.text = Singleton<UiLabourSkillData>.me.targetSkillData.Name;
            if (Singleton<UiLabourSkillData>.me.ChangeOrUpgradek == 0)
            {
                panelTitle.text = Singleton<StringManager>.me.GetById(StringIndex.Name1);
                // Remaining free changes equal the configured free count minus today's changes.
                // For example, 3 free and 1 used gives 2 and shows the count string. With 3 or
                // more used the result is 0 or less, and the other message is shown instead.
                int restTimes = Singleton<UiLabourSkillData>.me.freeChangeTimes - Singleton<UserData>.me.player.Labour.DailySkillChangeTimes;//免费技能变更次数剩余
                if (restTimes > 0)
                {
                    freeTimes.text = Singleton<StringManager>.me.GetById(StringIndex.Name2) + restTimes.ToString();
                }
                else
                {
                    freeTimes.text = Singleton<StringManager>.me.GetById(StringIndex.Name3);
                }
            }
        }

        private void OnSureChange(GameObject go)
        {
            // The data singleton performs the change first; the panel is then hidden by looking it
            // up through PanelManage by its id.
            Singleton<UiLabourSkillData>.me.OnSureChangeHandle();
            PanelManage.me.GetPanel<UILabourSkillChangePanel>(UI.PanelID.LabourSkillChangePanel).SetVisible(false);
        }

    }
}
