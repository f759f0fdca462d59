/*
 * Runs the chat panel with three tabs, world, guild and system, kept in the chat data's state as
 * 0, 1 and 2. A tab click sets that state and then either calls the chat data for that channel or,
 * for the system tab, rebuilds the list at once. Each Update method destroys all rows and
 * re-creates one per ChatData entry, then may spring the scroll view to the newest entry. Whether
 * that snap happens depends on the per-tab flags and on isUpdate, which is refreshed through the
 * IsUpdate callback registered in onShow. Sending is routed by state: world text has a 10-second
 * cooldown, guild text goes straight out, and world text starting with "# " is run as a GM method
 * by reflection.
 */
using UnityEngine;
using System.Reflection;
using System.Collections.Generic;
using SLG;
using Net.Data;
using Client.Data;
using Common;
using DataMgr;


namespace UI
{
    /// <summary>
    /// 聊天界面
    /// </summary>
    public class UIChat : PanelBase
    {

        private const PanelID id = PanelID.ChatPanel;

        /// <summary>
        /// Text box for outgoing messages; Initimp caps it at 50 characters and OnInputHandle
        /// checks each typed character.
        /// </summary>
        private UIInput input;
        /// <summary>
        /// Each tab has a pair of sprites: the Background1 object is the unselected look and
        /// Background the selected one. The tab handlers toggle them so only one of each pair is
        /// active.
        /// </summary>
        private UISprite ShijieBtnNormal;
        private UISprite ShijieBtnXuanZhong;
        private UISprite LabourBtnNormal;
        private UISprite LabourBtnXuanZhong;
        UIScrollView ScrollView;
        /// <summary>
        /// Parent of the row objects; AddChatRegist places each row by an explicit local position
        /// rather than relying on a layout.
        /// </summary>
        GameObject Grid;

        GameObject GonghuiGo;
        /// <summary>
        /// 聊天Item预设
        /// </summary>
        GameObject ItemPrefab;

        /// <summary>
        /// 限时t计时器
        /// </summary>
        private float startTime = 0;

        /// <summary>
        /// Starts at 0 so the first world message goes out without waiting; after each send it
        /// becomes 10 seconds, counted from startTime.
        /// </summary>
        private float coolTime = 0;

        /// <summary>
        /// ui聊天储存列表
        /// </summary>
        private List<GameObject> mItems;

        /// <summary>
        /// True when the list cannot scroll or is scrolled at least 90% toward the newest row;
        /// IsUpdate sets it, and it makes every Update method snap to the bottom even when that
        /// tab's own flag is false.
        /// </summary>
        private bool isUpdate = false;

        private GameObject systemSelect;

        private GameObject systemNoSelect;

        /// <summary>
        /// 用于发送聊天信息
        /// </summary>
        private float m_prevStartTime = 0f;

        /// <summary>
        /// Per-tab flags, set when a tab is opened or a message is sent, so the next rebuild of
        /// that tab springs to the newest row; each Update method clears its own flag after
        /// snapping.
        /// </summary>
        private bool IsUpdateWorld = true;

        private bool IsUpdateLabour = true;
        private bool IsUpdateSystem = true;
        #region 面板继承方法

        public override string GetResPath()
        {
            return "UiChatMain.prefab";
        }

        public override PanelID GetPanelID()
        {
            return id;
        }

        /// <summary>
        /// Resolves the child objects by path under Root, binds the tab and button clicks, hooks
        /// the guild event and leaves the panel hidden until shown.
        /// </summary>
        protected override void Initimp(List<GameObject> prefabs)
        {
            // prefabs must hold at least two entries, and entry 1 must carry a UIChatItem, because
            // AddChatRegist instantiates it and reads that component.
            ItemPrefab = prefabs[1];

            mItems = new List<GameObject>();

            input = PanelTools.Find(Root, "ShuRuKuang/Input").GetComponent<UIInput>();
            ShijieBtnNormal = PanelTools.Find(Root, "AnNiu/ShiJie/Background1").GetComponent<UISprite>();
            ShijieBtnXuanZhong = PanelTools.Find(Root, "AnNiu/ShiJie/Background").GetComponent<UISprite>();
            LabourBtnNormal = PanelTools.Find(Root, "AnNiu/GongHui/Background1").GetComponent<UISprite>();
            LabourBtnXuanZhong = PanelTools.Find(Root, "AnNiu/GongHui/Background").GetComponent<UISprite>();
            systemNoSelect = PanelTools.Find(Root, "AnNiu/XiTong/Background1");
            systemSelect = PanelTools.Find(Root, "AnNiu/XiTong/Background");
            ScrollView = PanelTools.Find(Root, "ScrollViewBody/ScrollView").GetComponent<UIScrollView>();
            Grid = PanelTools.Find(Root, "ScrollViewBody/ScrollView/Grid");
            GonghuiGo = PanelTools.Find(Root, "AnNiu/GongHui");
            m_clostBtn = PanelTools.FindChild(Root, "BackSprite");
            UIEventListener.Get(PanelTools.Find(Root, "AnNiu/ShiJie").gameObject).onClick = OnWorldClick;
            UIEventListener.Get(PanelTools.Find(Root, "AnNiu/SiLiao").gameObject).onClick = OnWhisperClick;
            UIEventListener.Get(PanelTools.Find(Root, "AnNiu/XiTong").gameObject).onClick = OnSystemNoticeClick;
            UIEventListener.Get(GonghuiGo).onClick = OnLabourClick;
            UIEventListener.Get(PanelTools.Find(Root, "AnNiu/FanKui").gameObject).onClick = OnFankuiClick;
            UIEventListener.Get(PanelTools.Find(Root, "ShuRuKuang/FaSong").gameObject).onClick = OnSendClick;
            UIEventListener.Get(PanelTools.FindChild(Root, "BackSprite").gameObject).onClick = OnBackClick;
            // Hard limit of 50 characters; OnInputHandle starts warning once the label already
            // holds 49.
            input.characterLimit = 50;

            input.onValidate = OnInputHandle;
            // System guild messages trigger OnByLabourUpdate, which moves the player back to the
            // world tab if they no longer belong to a guild.
            ObserverEvent.AddEventListener(SLG.eEventType.SystemLabourMessage,OnByLabourUpdate);

            SetVisible(false);
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            Singleton<GameUIManager>.me.SetUIPanelDepth(ScrollView.gameObject);
            // Registers IsUpdate as a callback on the main UI data; onHide sets it back to null.
            DataManager.getUiMainData().isUpdate = IsUpdate;
            // Every opening starts on the world tab, whatever tab was used last.
            OnWorldClick(null);
        }

        private void OnByLabourUpdate(ObserverEventArgs args)
        {
            // Labour Id 0 means the player has no guild, the same test OnLabourClick uses to
            // refuse the guild tab.
            if (Singleton<UserData>.me.player.Labour.Id == 0)
            {
                OnWorldClick(null);
            }
        }

        /// <summary>
        /// UIInput calls this for each typed character. It only shows a warning once the label
        /// already holds 49 characters and always returns the character unchanged, so the actual
        /// cap comes from characterLimit.
        /// </summary>
        char OnInputHandle(string text, int index, char addChar)
        {
            if (input.label.text.Length >= 49)
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name290), 0);
            }
            return addChar;
        }
        #endregion

        #region 更新Ui
        /// <summary>
        /// Rebuilds the world tab from m_WordList in list order, with entry i placed as row i.
        /// </summary>
        public void UpdateUiWorld()
        {
            ClearItems();
            for (int i = 0; i < DataManager.getChatData().m_WordList.Count; i++)
            {
                ChatData data = DataManager.getChatData().m_WordList[i];
                AddChatRegist(i, data);
            }

            // Up to three rows fit without scrolling, so dragging is enabled only for four or
            // more.
            if (DataManager.getChatData().m_WordList.Count > 3)
            {
                ScrollView.enabled = true;
            }
            else 
            {
                ScrollView.enabled = false;
            }
            if (IsUpdateWorld||isUpdate)
            {
                // Moves the panel one row height, 120, for each row beyond the third. With 5
                // messages count is 2 and the target y is 2 * 120 + 48 = 288; with 3 or fewer,
                // count clamps to 0 and y is 48.
                int count = DataManager.getChatData().m_WordList.Count - 3;
                count = count < 0 ? 0 : count;
                SpringPanel.Begin(ScrollView.gameObject, new Vector3(0, count * 120 + 48, 0), 8);
                IsUpdateWorld = false;
            }
        }

        /// <summary>
        /// Same steps as UpdateUiWorld, but over mLabourChatList and guarded by IsUpdateLabour.
        /// </summary>
        public void UpdateUiLabour()
        {
            ClearItems();
            
            for (int i = 0; i < DataManager.getChatData().mLabourChatList.Count; i++)
            {
                ChatData data = DataManager.getChatData().mLabourChatList[i];
                AddChatRegist(i, data);
            }

            if (DataManager.getChatData().mLabourChatList.Count > 3)
            {
                ScrollView.enabled = true;
            }
            else
            {
                ScrollView.enabled = false;
            }
            if (IsUpdateLabour || isUpdate)
            {
                int count = DataManager.getChatData().mLabourChatList.Count - 3;
                count = count < 0 ? 0 : count;
                SpringPanel.Begin(ScrollView.gameObject, new Vector3(0, count * 120 + 48, 0), 8);
                IsUpdateLabour = false;
            }
                
        }

        /// <summary>
        /// Same steps over mSystemChatList. OnSystemNoticeClick calls it directly, so the system
        /// tab is built from data already held.
        /// </summary>
        public void UpdateSystemNotice()
        {
            ClearItems();
            for (int i = 0; i < DataManager.getChatData().mSystemChatList.Count; i++)
            {
                ChatData data = DataManager.getChatData().mSystemChatList[i];
                AddChatRegist(i, data);
            }

            if (DataManager.getChatData().mSystemChatList.Count > 3)
            {
                ScrollView.enabled = true;
            }
            else
            {
                ScrollView.enabled = false;
            }
            if (IsUpdateSystem||isUpdate)
            {
                int count = DataManager.getChatData().mSystemChatList.Count - 3;
                count = count < 0 ? 0 : count;
                SpringPanel.Begin(ScrollView.gameObject, new Vector3(0, (count * 120) + 48, 0), 8);
                IsUpdateSystem = false;
            }
        }

        protected override void onHide()
        {
            base.onHide();
            // Clears the callback set in onShow.
            DataManager.getUiMainData().isUpdate = null;
        }
        #endregion

        /// <summary>
        /// 添加一条聊天记录
        /// </summary>
        /// <param name="index"></param>
        private void AddChatRegist(int index, ChatData _worldChat)
        {
            // Each row is a new child of Grid and is tracked in mItems, so ClearItems can destroy
            // it on the next rebuild.
            GameObject Child = NGUITools.AddChild(Grid, ItemPrefab);
            mItems.Add(Child);
            // Rows step down 120 units per index: index 0 sits at y 14 and index 2 at 14 - 240 =
            // -226.
            Child.transform.localPosition = new Vector3(-410, -index * 120 + 14, 0);
            //组装内容数据
            UIChatItem item = Child.GetComponent<UIChatItem>();

            // Line breaks are removed before the text is wrapped in an NGUI colour tag, which [-]
            // closes.
            string afterNeiRong = _worldChat.Content.Replace("\n", string.Empty);
            item.neiRongLabel.text = "[91520DFF]" + afterNeiRong + "[-]";

            // A negative PID marks a message that is not from a player: the level block is hidden,
            // and the name, frame and icon come from fixed values.
            if (_worldChat.PID < 0)
            {
                item.lvLabel.text = string.Empty;
                item.nameLabel.text = "[1C81E4FF]" + Singleton<StringManager>.me.GetById(StringIndex.Name948);
                item.m_sFrameHead.spriteName = "Team/Frame1000";
                // The timestamp goes through its string form into Utils.GetTime and is shown as
                // hours, minutes and seconds only.
                item.timeLabel.text = string.Format("{0:HH:mm:ss}", Utils.GetTime(_worldChat.Timestamp.ToString()));
                item.lvLabel.transform.parent.gameObject.SetActive(false);
                item.iconSp.spriteName = "C4010";
            }
            else
            {
                // Player rows show the level block that non-player rows hide.
                item.lvLabel.transform.parent.gameObject.SetActive(true);
                item.lvLabel.text = _worldChat.TeamLevel.ToString();
                item.nameLabel.text = _worldChat.Nick;
                item.m_sFrameHead.spriteName = Singleton<UserData>.me.GetFrameHead(_worldChat.Frame);
                // HeadPort 1000 with Sex 0 gets a fixed female portrait, and any other non-zero
                // HeadPort is looked up; HeadPort 0 leaves the prefab's icon as it is.
                if (_worldChat.HeadPort == 1000 && _worldChat.Sex == 0)
                {
                    item.iconSp.spriteName = "C0000_nv";
                }
                else if (_worldChat.HeadPort != 0)
                {
                    item.iconSp.spriteName = Singleton<UserData>.me.GetHeadPort(_worldChat.HeadPort);
                }
                item.timeLabel.text = string.Format("{0:HH:mm:ss}", Utils.GetTime(_worldChat.Timestamp.ToString()));
            }



        }

        /***
		 * 发送消息
		 * **/
        private void OnSendClick(GameObject go)
        {
            // State 2 is the system tab, so pressing send there does nothing.
            if (DataManager.getChatData().state == 2) 
            {
                return;
            }

            // An empty box shows a tip instead of sending.
            if (input.value.Length < 1)
            {
                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name291), 2);
                return;
            }

            if (string.IsNullOrEmpty(input.value)) return;
            {
                m_prevStartTime = Time.time;
                switch (DataManager.getChatData().state)
                {
                    case 0:
                        // World text counts as a GM command only when '#' is the first character
                        // and a space the second, as in "# Method 10".
                        int indexOf = input.value.IndexOf("#");

                        int indexofking = input.value.IndexOf(" ");
                        if (indexOf != -1 && indexOf == 0 && indexofking != -1 && indexofking == 1)
                        {
                            // Splitting on spaces keeps '#' as word 0 and the method name as word
                            // 1, and the whole array becomes the argument list. "# Method 10"
                            // gives three words, so only a GM method with three string parameters
                            // matches.
                            string[] actionStr = input.value.Split(' ');
                            Debuger.Log("actionStr = " + actionStr.Length);
                            for (int i = 0; i < actionStr.Length; i++)
                            {
                                Debuger.Log("i = " + actionStr[i]);
                            }
                            // Without a method name there is nothing to look up, and the box is
                            // left as typed.
                            if (actionStr.Length <= 1) return;
                            MethodInfo met = Singleton<GM>.me.GetType().GetMethod(actionStr[1], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                            if (met != null && TakesWords(met, actionStr.Length))
                            {
                                // Only methods declared on GM whose string parameters match the
                                // number of words typed are run.
                                met.Invoke(Singleton<GM>.me, actionStr);
                            }
                            ResetinputValue();
                        }
                        else
                        {
                            // The time elapsed since the last world send must reach coolTime.
                            if (Time.time - startTime >= coolTime)
                            {
                                coolTime = 10f;
                                startTime = Time.time;
                            
                                DataManager.getChatData().GetChatWorld(input.value);
                                ResetinputValue();
                            }
                            else
                            {
                                // Remaining whole seconds, truncated by the int cast: 3.7 s after
                                // a send, 10 - 3.7 = 6.3 shows as 6.
                                float time = (int)(10 - (Time.time - startTime));
                                GameData.Ins.ShowTips(Singleton<StringManager>.me.GetById(StringIndex.Name292)+time+Singleton<StringManager>.me.GetById(StringIndex.Name293), 2);
                            }
                        }
                        // Set even when the cooldown blocked the send, so the next world rebuild
                        // springs to the bottom.
                        IsUpdateWorld = true;

                        break;
                    case 1:
                        // Guild messages have no cooldown here.
                        DataManager.getChatData().GetChatLabour(input.value);
                        ResetinputValue();
                        IsUpdateLabour = true;
                        break;
                    case 2:
                        UpdateSystemNotice();
                        IsUpdateSystem = true;
                        break;
                }
            }
        }
        /// <summary>
        /// True only when the method has exactly count parameters and every one is a string, so
        /// Invoke can take the word array as its arguments. Since reaching this needs at least two
        /// words, a method with no parameters never matches.
        /// </summary>
        private static bool TakesWords(MethodInfo met, int count)
        {
            ParameterInfo[] ps = met.GetParameters();
            if (ps.Length != count) return false;
            for (int i = 0; i < ps.Length; i++)
            {
                if (ps[i].ParameterType != typeof(string)) return false;
            }
            return true;
        }

        /// <summary>
        /// Clears both the visible label text and the input's value.
        /// </summary>
        public void ResetinputValue()
        {
            input.label.text = string.Empty;
            input.value = null;
        }

        /// <summary>
        /// Destroys every row made by AddChatRegist. Each Update method calls this first, so one
        /// list's rows never mix with another's; Destroy completes at the end of the frame, but the
        /// list is emptied at once.
        /// </summary>
        private void ClearItems()
        {
            for (int i = 0; i < mItems.Count; i++)
            {
                Object.Destroy(mItems[i]);
            }
            mItems.Clear();
        }

        /// <summary>
        /// Shows the world tab as selected, sets state 0 and flags a snap. go is not read, which
        /// lets onShow and OnByLabourUpdate call this with null.
        /// </summary>
        private void OnWorldClick(GameObject go)
        {

            ShijieBtnXuanZhong.gameObject.SetActive(true);
            ShijieBtnNormal.gameObject.SetActive(false);
            LabourBtnNormal.gameObject.SetActive(true);
            LabourBtnXuanZhong.gameObject.SetActive(false);

            systemSelect.SetActive(false);
            systemNoSelect.SetActive(true);
            m_prevStartTime = Time.time;
            DataManager.getChatData().state = 0;
            IsUpdateWorld = true;
            DataManager.getChatData().GetChatWorldOpen();
        }

        /// <summary>
        /// Shows the system tab as selected, sets state 2 and builds its list at once.
        /// </summary>
        private void OnSystemNoticeClick(GameObject go)
        {
            ShijieBtnXuanZhong.gameObject.SetActive(false);
            ShijieBtnNormal.gameObject.SetActive(true);
            LabourBtnNormal.gameObject.SetActive(true);
            LabourBtnXuanZhong.gameObject.SetActive(false);
            systemSelect.SetActive(true);
            systemNoSelect.SetActive(false);
            DataManager.getChatData().state = 2;
            IsUpdateSystem = true;
            UpdateSystemNotice();
            
        }

        private void OnLabourClick(GameObject go)
        {
            // Players without a guild get a tip and stay on their current tab.
            if (Singleton<UserData>.me.player.Labour.Id == 0)
            {
                PanelManage.me.ShowCommonTips(Singleton<StringManager>.me.GetById(StringIndex.Name294), ErrorID.Def);
                return;
            }
            ShijieBtnXuanZhong.gameObject.SetActive(false);
            ShijieBtnNormal.gameObject.SetActive(true);
            LabourBtnNormal.gameObject.SetActive(false);
            LabourBtnXuanZhong.gameObject.SetActive(true);
            systemSelect.SetActive(false);
            systemNoSelect.SetActive(true);
            m_prevStartTime = Time.time;
            DataManager.getChatData().state = 1;
            IsUpdateLabour = true;
            DataManager.getChatData().GetChatLabourOpen();
        }

        private void OnWhisperClick(GameObject go)
        {
        }

        private void OnFankuiClick(GameObject go)
        {
        }

        /// <summary>
        /// Sets the scroll panel's position and clip offset back to a fixed pair. NGUI scrolls a
        /// panel by changing both by opposite amounts, so these two values belong together.
        /// </summary>
        public void ResetChatList()
        {
            ScrollView.transform.localPosition = new Vector3(0, 15, 0);
            ScrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0, -15);
        }

        private void OnBackClick(GameObject go)
        {
            // Slides Root 1500 units to the left over one second instead of hiding it at once;
            // iTween calls OniTweenFinish when the move completes. The main UI chat button is
            // shown straight away.
            iTween.MoveTo(Root,iTween.Hash("x", -1500, "y", 0, "time", 1.0f, "islocal", true, "oncomplete", "OniTweenFinish"));
            UiMain.chatBtn.SetActive(true);
        }
        /// <summary>
        /// Callback registered in onShow; records whether the view is at the bottom, so the next
        /// rebuild keeps following new messages.
        /// </summary>
        public void IsUpdate()
        {
            isUpdate = IsUpdateScroll();
        }
       

        /// <summary>
        /// Returns how far the vertical scroll sits toward the bottom, from 0 to 1, by comparing
        /// the content bounds with the panel's clip region along y.
        /// </summary>
        private float IsUpdateScrollView()
        {
            bool horizontal = true;
            float percent = 0f;
            Bounds b = ScrollView.bounds;
            Vector2 min = b.min;
            Vector2 max = b.max;

            UIPanel panel = ScrollView.GetComponent<UIPanel>();
            Vector4 clip = panel.finalClipRegion;
            // The view height is rounded to an even number, halved and then reduced by any
            // soft-clip softness: a clip height of 481 becomes 480, giving a half size of 240.
            int intViewSize = Mathf.RoundToInt(clip.w);
            if ((intViewSize & 1) != 0) intViewSize -= 1;
            float halfViewSize = intViewSize * 0.5f;
            halfViewSize = Mathf.Round(halfViewSize);
            if (panel.clipping == UIDrawCall.Clipping.SoftClip) halfViewSize -= panel.clipSoftness.y;

            float contentSize = max.y - min.y;
            float viewSize = halfViewSize * 2f;
            float offset = min.y;
            float offset2 = max.y;
            float viewMin = clip.y - halfViewSize;
            float viewMax = clip.y + halfViewSize;
            
            // offset becomes the content hanging below the view and offset2 the content above it.
            offset = viewMin - offset;
            offset2 -= viewMax;

            // When the content is taller than the view, both overhangs become fractions of the
            // content height; otherwise they are negative and are negated first.
            if (viewSize < contentSize)
            {
                offset = Mathf.Clamp01(offset / contentSize);
                offset2 = Mathf.Clamp01(offset2 / contentSize);
                float sum = offset + offset2;
                
                // horizontal is fixed to true, so percent = 1 - below / (below + above). With 600
                // units of content, 50 below and 150 above, that is 1 - 50/200 = 0.75; at the very
                // bottom it is 1, and a sum near zero gives 0.
                percent = horizontal ? (sum > 0.001f ? 1f - offset / sum : 0f) : (sum > 0.001f ? offset / sum : 1f);
            }
            else
            {
                offset = Mathf.Clamp01(-offset / contentSize);
                offset2 = Mathf.Clamp01(-offset2 / contentSize);
                
                float sum = offset + offset2;
                percent = horizontal ? (sum > 0.001f ? 1f - offset / sum : 0f) : (sum > 0.001f ? offset / sum : 1f);
                
            }
            return percent;
        }

        private bool IsUpdateScroll()
        {
            // A list of three rows or fewer cannot scroll, so it always counts as being at the
            // bottom.
            if (!ScrollView.enabled)
            {
                return true;
            }
            else if (IsUpdateScrollView()>=0.9f)
            {
                return true;
            }
            return false;
        }
    }
}
