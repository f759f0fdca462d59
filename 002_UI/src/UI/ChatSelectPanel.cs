/*
 * Lets the player toggle three chat channel filters: labour, world and system. Each click flips a
 * flag in the shared UiMainData, shows or hides that row's DuiGou check mark and writes the new
 * value to PlayerPrefs. onShow copies the flags to the marks, so they reflect the current flags
 * each time the panel opens.
 */
namespace UI
{
    using System.Collections.Generic;
    using UnityEngine;

    public class ChatSelectPanel : PanelBase
    {
        private const PanelID id = PanelID.ChatSelect;

        private GameObject labourSelect;

        private GameObject worldSelect;

        private GameObject systemSelect;

        public override PanelID GetPanelID()
        {
            return PanelID.ChatSelect;
        }

        public override string GetResPath()
        {
            return string.Empty;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {

            // The check marks are children of the clickable rows, so each handler toggles the mark
            // of the row it is wired to.
            this.labourSelect = PanelTools.Find(this.Root, "GongHui/DuiGou");
            this.worldSelect = PanelTools.Find(this.Root, "ShiJie/DuiGou");
            this.systemSelect = PanelTools.Find(this.Root, "XiTong/DuiGou");
            UIEventListener.Get(PanelTools.Find(this.Root, "ShiJie")).onClick = new UIEventListener.VoidDelegate(this.OnWorldClick);
            UIEventListener.Get(PanelTools.Find(this.Root, "GongHui")).onClick = new UIEventListener.VoidDelegate(this.OnLabourClick);
            UIEventListener.Get(PanelTools.Find(this.Root, "XiTong")).onClick = new UIEventListener.VoidDelegate(this.OnSystemClick);
            // The panel starts hidden after its handlers are wired, and closing only hides it
            // again.
            this.SetVisible(false);
            this.m_clostBtn = PanelTools.Find(this.Root, "CloseButton");
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            this.SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            this.labourSelect.SetActive(DataMgr.DataManager.getUiMainData().isShowLabour);
            this.worldSelect.SetActive(DataMgr.DataManager.getUiMainData().isShowWorld);
            this.systemSelect.SetActive(DataMgr.DataManager.getUiMainData().isShowSystem);
        }

        private void OnWorldClick(GameObject go) 
        {
            // The flag is flipped first and then read back, so the mark and the saved value both
            // follow the new state. For example, true becomes false, the mark hides and 0 is saved
            // under "world".
            DataMgr.DataManager.getUiMainData().isShowWorld = !DataMgr.DataManager.getUiMainData().isShowWorld;
            this.worldSelect.SetActive(DataMgr.DataManager.getUiMainData().isShowWorld);

            SetLoadData("world", DataMgr.DataManager.getUiMainData().isShowWorld);
        }

        private void SetLoadData(string key,bool value) 
        {
            // PlayerPrefs has no bool type, so false is stored as 0 and true as 1 under the given
            // key.
            if (value == false)
            {
                PlayerPrefs.SetInt(key, 0);
            }
            else 
            {
                PlayerPrefs.SetInt(key, 1);
            }
        }

        private void OnLabourClick(GameObject go) 
        {
            DataMgr.DataManager.getUiMainData().isShowLabour=!DataMgr.DataManager.getUiMainData().isShowLabour;
            this.labourSelect.SetActive(DataMgr.DataManager.getUiMainData().isShowLabour);
            SetLoadData("labour", DataMgr.DataManager.getUiMainData().isShowLabour);
        }

        private void OnSystemClick(GameObject go) 
        {
            DataMgr.DataManager.getUiMainData().isShowSystem=!DataMgr.DataManager.getUiMainData().isShowSystem;
            this.systemSelect.SetActive(DataMgr.DataManager.getUiMainData().isShowSystem);
            SetLoadData("system", DataMgr.DataManager.getUiMainData().isShowSystem);
        }
        

    }
}
