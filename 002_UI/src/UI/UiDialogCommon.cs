/*
 * Plays one story group as click-through dialogue. Say loads the group's rows and starts
 * Execute(-2). ExecuteAction turns the next row into a method name plus string arguments and calls
 * the same-named DialogState method by reflection. That method calls back ChangeIndex, which feeds
 * its code into Execute to update portraits, text, backgrounds or choices. Codes -2, -8 and -9 run
 * the next row at once, so rows can chain within one call. Clicks advance unless StopGlobalClick
 * is set, choices jump by label, and code -4 hides the panel and fires the back action.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Client.Data;
using System.Reflection;

namespace UI
{
    public class ActionObject
    {
        /// <summary>
        /// Passed to the back action; Execute sets it to 100 when the story ends.
        /// </summary>
        public int id;
    }

    public class UiDialogCommon : PanelBase
    {
        private const PanelID id = PanelID.DialogPanel;

        #region 变量

        //头像控件

        public GameObject ImgLeft;
        public GameObject ImgRight;
        public GameObject ImgCenter;

        //头像类型
        public int type;

        /// <summary>
        /// Index (0 or 1) of the last choice made since Say; -1 means no choice yet.
        /// </summary>
        private int op = -1;

        public int Id;
        public bool IsDebug;

        public UITexture BgTexture;
        public UITexture BgContClearTexture;
        public UITexture BgNormalTexture;

        public GameObject MaskBg;
        #endregion

        DialogState dlgState;
        /// <summary>
        /// Index of the last row run. ExecuteAction increments it before reading, so -1 starts at
        /// the first row.
        /// </summary>
        int curDialogIndex;
        /// <summary>
        /// Text-mode rows, with the header line dropped.
        /// </summary>
        string[] AllDialog;
        /// <summary>
        /// While set, clicks in update do nothing. It is set while choices are shown and during
        /// scripted picture steps.
        /// </summary>
        bool StopGlobalClick;
        /// <summary>
        /// Jump labels of the two current choices, filled by code -3.
        /// </summary>
        string[] SelectGroup;
        string[] CollectGroup;
        DialogData DlgData;

        int mCurrentHeadIndex;
        //创建个变量，继续保存点击的选择
        int mSelectIndex = 0;

        int m_curGroudId;
        int m_curGroudType;
        int m_curCardId;
        Action<ActionObject> m_actionBackFun;

        #region 新剧情
        /// <summary>
        /// true reads rows from the StoryDialogData table; false reads them from text assets under
        /// Resources.
        /// </summary>
        bool m_bIsUseStoryTable = true;
        List<StoryDialogData> m_listDialogData = new List<StoryDialogData>();
        #endregion

        public override string GetResPath()
        {
            return "UiDialogCommon.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.DialogPanel;
        }

        UiDialogTalk talkPanel;
        protected override void Initimp(List<GameObject> prefabs)
        {
            ImgLeft = PanelTools.FindChild(Root, "Img_Left");
            ImgRight = PanelTools.FindChild(Root, "Img_Right");
            ImgCenter = PanelTools.FindChild(Root, "Img_Center");
            BgTexture = PanelTools.FindChild(Root, "bg").GetComponent<UITexture>();
            BgNormalTexture = PanelTools.FindChild(Root, "bgNormal").GetComponent<UITexture>();
            BgContClearTexture = PanelTools.FindChild(Root, "bgFix").GetComponent<UITexture>();
            MaskBg = PanelTools.FindChild(Root, "MaskBg");
            SelectGroup = new string[2];
            CollectGroup = new string[4];
            dlgState = new DialogState();
            // Every DialogState call lands in ChangeIndex, which closes the row loop.
            dlgState.CallBackFun += ChangeIndex;

            talkPanel = PanelTools.FindChild<UiDialogTalk>(Root, "UiDialogTalk");
            SetVisible(false); 

            // When fScreenPx is 1.35 or below, both side portraits shift 60 units toward the
            // centre.
            if (Game.Ins.fScreenPx > 1.35f)
            {
                return;
            }
            Vector3 v = ImgLeft.transform.localPosition;
            v.x += 60;
            ImgLeft.transform.localPosition = v;

            Vector3 r = ImgRight.transform.localPosition;

            r.x -= 60;
            ImgRight.transform.localPosition = r;

        }
		#region 对话调用方法
		public bool Say(int cardId,int groudId,int groudType,Action<ActionObject> action,bool showmask =true  )
        {
            // Returns false, with the panel hidden, when the group has no rows. A nonzero
            // GameData.Ins.LoveDialogIndex marks a return from battle. On defeat, play resumes
            // after the BattleFailed row; on victory, it resumes after the row reached before the
            // battle, because curDialogIndex keeps its value between calls.
            Debuger.LogWarning("Say:cardId(" + cardId + "),groudId(" + groudId + "),groudType(" + groudType + ")");
            MaskBg.SetActive(showmask);
            GameData.Ins.LoveGroupId = groudId;
            SetVisible(true);
            // Resetting op means the first choice in this story does not write mSelectIndex.
            op = -1;
            m_actionBackFun = action;
            m_curGroudId = groudId;
            m_curGroudType = groudType;
            m_curCardId = cardId;
            ImgLeft.SetActive(false);
            ImgRight.SetActive(false);
            ImgCenter.SetActive(false);
            BgTexture.gameObject.SetActive(false);
            BgContClearTexture.gameObject.SetActive(false);

            // onHide removes this subscription again.
            talkPanel.myDelegate += OnSelectBackHandle;
            talkPanel.SetTitlelabel(string.Empty);
            talkPanel.Setlabel(string.Empty);
            talkPanel.HideBtn();

            if (!ProcessStoryData())
            {
                return false;
            }
            if (GameData.Ins.LoveDialogIndex == 0)
            {
                curDialogIndex = -1;
                Execute(-2);
            }
            else
            {
                //已完成战斗
                GameData.Ins.LoveDialogIndex = 0;
                //失败不执行后续
                if (!GameData.Ins.battleIsSuccess)
                {
                    if (m_bIsUseStoryTable)
                    {
                        for (int i = 0; i < m_listDialogData.Count; i++)
                        {
                            if (m_listDialogData[i].Method == "BattleFailed")
                            {
                                // If no BattleFailed row exists, curDialogIndex keeps its previous
                                // value.
                                curDialogIndex = i;
                                break;
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < AllDialog.Length; i++)
                        {
                            if (AllDialog[i] == "BattleFailed")
                            {
                                curDialogIndex = i;
                                break;
                            }
                        }
                    }

                    // -9 blocks clicks and runs the row after BattleFailed.
                    Execute(-9);
                }//胜利执行后续
                else
                {
                    Execute(-2);
                }
            }
            return true;
        }

		#endregion
        private bool ProcessStoryData()
        {
            // Table mode keeps the rows whose GroudType and GroudID match, in table order. Text
            // mode loads test/{type}/{id}, or testmy/11002001 when IsDebug is set. In both modes
            // the method hides the panel and returns false when nothing is found.
            if (m_bIsUseStoryTable)
            {
                m_listDialogData.Clear();
                foreach (StoryDialogData storyDialogData in Table<StoryDialogData>.me.datas)
                {
                    if (m_curGroudType == storyDialogData.GroudType && m_curGroudId == storyDialogData.GroudID)
                    {
                        m_listDialogData.Add(storyDialogData);
                    }
                }
                Debuger.Log("listDialogData(" + m_listDialogData.Count + ")");
                if (m_listDialogData.Count <= 0)
                {
                    SetVisible(false);
                    return false;
                }
            }
            else
            {
                TextAsset textAsset;
                if (IsDebug)
                {
                    GameData.Ins.LoveCardId = 1000;
                    GameData.Ins.LoveGroupId = 11002001;
                    textAsset = Resources.Load("testmy/" + 11002001) as TextAsset;
                }
                else
                {
                    textAsset = Resources.Load("test/" + m_curGroudType + "/" + m_curGroudId) as TextAsset;
                }
                if (textAsset == null)
                {
                    SetVisible(false);
                    Debuger.LogError("Story text cant find!=====" + m_curGroudId);
                    return false;
                }
                string allString = textAsset.text;
                // Placeholders are replaced: curgirl becomes the current card id, and master
                // becomes 1000, the id SetTileAndHead treats as the player.
                allString = Utils.RegexReplace(allString, "curgirl", m_curCardId.ToString());
                allString = Utils.RegexReplace(allString, "master", "1000");

                // Splitting on '\n' and trimming '\r' handles both line endings. The first line is
                // a header and is skipped, so "h\nA\r\nB" gives {"A", "B"}.
                string[] allLine = allString.Split('\n');
                AllDialog = new string[allLine.Length - 1];
                for (int i = 1; i < allLine.Length; i++)
                {
                    AllDialog[i - 1] = allLine[i].TrimEnd('\r');
                }
            }

            return true;
        }

        //执行对话操作
        #region 执行方法
        private void SetTileAndHead(string str, bool shake = false)
        {
            // str is cardId|position|expression. Position picks the portrait slot (1 left, 2
            // centre, 3 right), and the card's model is loaded into that slot and the title set. A
            // non-numeric card id becomes 0, and a non-numeric position becomes -1, which shows no
            // portrait and an empty title.
            ImgLeft.SetActive(false);
            ImgRight.SetActive(false);
            ImgCenter.SetActive(false);
            string title = string.Empty;
            string[] tempArry = str.Split('|');
            GameObject imgObj = null;
            int cardid = 0;
            try
            {
                cardid = int.Parse(tempArry[0]);
            }
            catch (Exception)
            {
                cardid = 0;
            }
            int type = 0;
            try
            {
                type = int.Parse(tempArry[1]);
            }
            catch (Exception)
            {
                type = -1;
            }
            // Kept for ImgHide, which fades the portrait in this slot.
            mCurrentHeadIndex = type;

            switch (type)
            {
                // Position 0 shows no portrait but still titles the speaker: the player's nickname
                // for 1000, otherwise the card name.
                case 0:
                    imgObj = null;
                    //No Head
                    if (int.Parse(tempArry[0]) == 1000)
                    {
                        title = UserData.me.player.User.Nick;
                    }
                    else
                    {
                        title = Table<CardTableData>.me.GetById(int.Parse(tempArry[0])).CardName;
                    }
                    break;
                case 1:
                    ImgLeft.SetActive(true);
                    imgObj = ImgLeft;
                    break;
                case 2:
                    ImgCenter.SetActive(true);
                    imgObj = ImgCenter;
                    break;
                case 3:
                    ImgRight.SetActive(true);
                    imgObj = ImgRight;
                    break;
                default:
                    break;
            }

            if (imgObj != null)
            {
                switch (cardid)
                {
                    case 0://no icon
                        title = string.Empty;
                        break;
                    // -1 speaks as the first card in CardList, which must hold at least one card
                    // or GetRange throws. The title taken from cd1 below overwrites any title set
                    // in this branch.
                    case -1://Tempcured
                        List<Card> tempCard = CardList.me.cards.GetRange(0, 1);
                        if (int.Parse(tempArry[0]) == 1000)
                        {
                            title = UserData.me.player.User.Nick;
                            if (UserData.me.player.User.Sex == 1)
                            {
                                imgObj.GetComponent<UiDialogModel>().SwitchModel("w001_saber");
                            }
                            else
                            {
                                imgObj.GetComponent<UiDialogModel>().SwitchModel("w001_saber");
                            }
                        }
                        else
                        {
                            CardTableData cd = Table<CardTableData>.me.GetById(tempCard[0].card.Id);
                            title = cd.CardName2 == "0" ? cd.CardName : cd.CardName2 + "·" + cd.CardName;
                            imgObj.GetComponent<UiDialogModel>().SwitchModel(tempCard[0].data.ModelName[0]);
                        }
                        CardTableData cd1 = Table<CardTableData>.me.GetById(tempCard[0].card.Id);
                        title = cd1.CardName2 == "0" ? cd1.CardName : cd1.CardName2 + "·" + cd1.CardName;
                        break;
                    // -2 and -3 leave the slot's current model and an empty title.
                    case -2:
                        break;
                    case -3:
                        break;
                    default:
                        //master===>1000
                        if (cardid == 1000)
                        {
                            title = UserData.me.player.User.Nick;
                            if (UserData.me.player.User.Sex == 1)
                            {
                                imgObj.GetComponent<UiDialogModel>().SwitchModel("w001_saber");
                            }
                            else
                            {
                                imgObj.GetComponent<UiDialogModel>().SwitchModel("w001_saber");
                            }
                        }
                        else
                        {
                            CardTableData cd = Table<CardTableData>.me.GetById(cardid);
                            // A CardName2 of "0" means no prefix; otherwise the title is
                            // CardName2·CardName, so A and B give "A·B".
                            title = cd.CardName2 == "0" ? cd.CardName : cd.CardName2 + "·" + cd.CardName;
                            imgObj.GetComponent<UiDialogModel>().SwitchModel(Table<CardTableData>.me.GetById(cardid).ModelName[0]);
                        }
                        break;
                }
            }
            talkPanel.SetTitlelabel(title);
        }
        #endregion
        protected override void onHide()
        {
            // Cleanup runs only after Initimp. It re-enables clicks for the next Say, drops the
            // choice handler added in Say and stops dialogue audio.
            if (isInit)
            {
                StopGlobalClick = false;
                talkPanel.myDelegate -= OnSelectBackHandle;
                talkPanel.destroy();
                base.onHide();
                AudioManager.me.StopChannel(AudioManager.ChannelName.Dialogue);
            }

        }

        #region 选项事件
        void OnSelectBackHandle(BackType cID)
        {
           // Maps the clicked button to option 0 or 1 and records it in op. It then moves
           // curDialogIndex to the row whose method equals that option's label, and Execute(-2)
           // runs the row after the label. If no row matches, play continues from the current
           // index.
           talkPanel.UIAnyLabel.SetActive(true);
            talkPanel.HideBtn();
            StopGlobalClick = false;
            int index = 0;
            switch (cID)
            {
                case BackType.select1:
                    index = 0;
                    break;
                case BackType.select2:
                    index = 1;
                    break;
                default:
                    break;
            }

            if (op != -1)
            {
                mSelectIndex = op * 2 + index;
            }

            op = index;
            string m = SelectGroup[op];

            if (m_bIsUseStoryTable)
            {
                for (int i = 0; i < m_listDialogData.Count; i++)
                {
                    if (m_listDialogData[i].Method == m)
                    {
                        curDialogIndex = i;
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < AllDialog.Length; i++)
                {
                    if (AllDialog[i] == m)
                    {
                        curDialogIndex = i;
                        break;
                    }
                }
            }

            Execute(-2);

        }

		#endregion
		#region 其他Delegate
		/// <summary>
		/// 回调改变DlgData索引，并且执行相应方法
		/// </summary>
		void ChangeIndex(DialogData dlgData)
        {
            // This is DialogState's shared instance, so DlgData always reflects the latest call.
            DlgData = dlgData;
            Execute(dlgData.Id);
        }
 
		#endregion
		//解析数据，执行相应动作
		void Execute(int id)
        {
            // Every code first restores the moving background: hidden, centred, unscaled and
            // opaque, with the normal background transparent. A pan or zoom therefore lasts only
            // until the next code.
            talkPanel.Show();
            BgTexture.gameObject.SetActive(false);
            BgTexture.transform.localPosition = Vector3.zero;
            BgTexture.gameObject.transform.localScale = new Vector3(1f, 1f, 1);
            BgTexture.alpha = 1;
            BgNormalTexture.alpha =0;
            switch (id)
            {
                // -1 and -12 show a line of dialogue and leave clicks enabled.
                case -1://Talk
                    talkPanel.StarupTextAnimation();
                    SetTileAndHead(DlgData.CardId +"|"+DlgData.PosId + "|"+ DlgData.ExpressId, false);
                    StopGlobalClick = false;
                    talkPanel.Setlabel(DlgData.DialogContent);
                    break;
                case -2://Execute Cation
                    ExecuteAction();
                    break;
                case -3://SelectDialog
                    // -3 stores the jump labels for OnSelectBackHandle and blocks clicks, so only
                    // a choice button can continue.
                    SelectGroup[0] = DlgData.SelectDialogGroup1;
                    SelectGroup[1] = DlgData.SelectDialogGroup2;
                    StopGlobalClick = true;
                    talkPanel.ShowSelect(DlgData.SelectDialogGroup1Args, DlgData.SelectDialogGroup2Args);
                    break;
                case -4://End
                 
                    StopGlobalClick = true;
                    // m_actionBackFun must be set for any nonzero group, because it is called
                    // directly.
                    if (m_curGroudId == 0)
                    {
                        SetVisible(false);
                    }
                    else
                    {
                        SetVisible(false);
                        ActionObject aobj = new ActionObject();
                        aobj.id = 100;
                        m_actionBackFun(aobj);
                    }
                    break;
                case -6:                   //Music
                    break;
                case -7:                   //Effect Music
                    StopGlobalClick = true;
                    break;
                // -8 shows a full-screen background and chains straight into the next row without
                // waiting for a click.
                case -8:                   //AddBg
                    talkPanel.Hide();
                    StopGlobalClick = false;
                    BgContClearTexture.gameObject.SetActive(true);
                    BgContClearTexture.mainTexture = Singleton<ResourceManager>.me.Load<Texture2D>(DlgData.BgUrl);
                    BgContClearTexture.MakePixelPerfect();
                    UIStretch uis = BgContClearTexture.gameObject.GetComponent<UIStretch>();
                    if (uis != null)
                    {
                        uis.enabled = true;
                    }
                    ExecuteAction();
                    break;
                case -9:                   //cantrun
                    StopGlobalClick = true;
                    ExecuteAction();
                    break;
                case -10:                   //moveBG
                    talkPanel.Hide();
                    BgTexture.gameObject.SetActive(true);
                    BgTexture.mainTexture = Singleton<ResourceManager>.me.Load<Texture2D>(DlgData.BgUrl);
                    BgTexture.MakePixelPerfect();
                    BgNormalTexture.mainTexture = BgTexture.mainTexture;
                    BgTexture.gameObject.transform.localScale = new Vector3(1f,1f,1);
                    // bh is half the overflow of the texture over the screen height in UI units; a
                    // 1600-high texture on a 1080-high screen at adjustment 1 gives 260. The tween
                    // moves y from 260 to -260 over DlgData.Time, so the view pans from the
                    // texture's bottom edge to its top edge.
                    int bh = (int)((BgTexture.height - (int)(Screen.height * Game.Ins.mUIRoot.pixelSizeAdjustment)) / 2);
                    BgTexture.gameObject.transform.localPosition = new Vector3(0, bh, 0);
                    iTween.MoveTo(BgTexture.gameObject, iTween.Hash("islocal", true, "position", new Vector3(0, -BgTexture.gameObject.transform.localPosition.y, 0), "time", DlgData.Time, "easetype", iTween.EaseType.linear));
                    break;
                case -11:                   //PictureForward
                    // -11 zooms the background from 1 to 2 over 1.9 s after a 0.1 s delay, with
                    // clicks blocked. After those 2 s, PictureForwardDelay cross-fades to
                    // BgNormalTexture; one second later PictureForwardOver hides the zoomed layer
                    // and runs the next row.
                    talkPanel.Hide();
                    StopGlobalClick = true;
                    BgTexture.gameObject.SetActive(true);
                    BgTexture.mainTexture = Singleton<ResourceManager>.me.Load<Texture2D>(DlgData.BgUrl);
                    BgTexture.gameObject.transform.localScale = new Vector3(1f, 1f, 1);
                    iTween.ScaleTo(BgTexture.gameObject, iTween.Hash("scale", new Vector3(2, 2, 1), "time", 1.9f, "delay", 0.1f, "easetype", iTween.EaseType.linear));
                    Game.Ins.InvokeFun(PictureForwardDelay, ((float)1.9f) + ((float)0.1f));
                    break;
                case -12:                   //dialogShake
                    talkPanel.StarupTextAnimation();
                    SetTileAndHead(DlgData.CardId + "|" + DlgData.PosId + "|" + DlgData.ExpressId, true);
                    StopGlobalClick = false;
                    talkPanel.Setlabel(DlgData.DialogContent);
                    break;
                default:
                    break;
            }
        }
		#region 执行方法
		private void PictureForwardDelay()
        {
            TweenAlpha.Begin(BgTexture.gameObject, 0.5f, 0);
            TweenAlpha.Begin(BgNormalTexture.gameObject, 0.5f, 1);
            Game.Ins.InvokeFun(PictureForwardOver, 1f);
        }
        private void PictureForwardOver()
        {
            BgTexture.gameObject.SetActive(false);
            ExecuteAction();
        }
        #region 执行Action
        //执行action
        private void ExecuteAction()
        {
            // After the increment, curDialogIndex is the row being run.
            curDialogIndex++;
            string[] strMethodArry;
            if (m_bIsUseStoryTable)
            {
                StoryDialogData storyDialogData = m_listDialogData[curDialogIndex];

                List<string> listMethodArgs = new List<string>();
                listMethodArgs.Add(storyDialogData.Method);
                // dialog always gets all four fields, even empty ones, to fill its five
                // parameters. Other methods get only the non-empty fields, so a row's filled
                // fields must match its method's parameter count. For example, AddBg with only
                // CardId set gives {"AddBg", CardId} for AddBg(fun, a).
                if (storyDialogData.Method == "dialog")
                {
                    listMethodArgs.Add(storyDialogData.CardId);
                    listMethodArgs.Add(storyDialogData.PosId);
                    listMethodArgs.Add(storyDialogData.ExpressId);
                    listMethodArgs.Add(storyDialogData.DialogContent);
                }
                else
                {
                    if(!string.IsNullOrEmpty(storyDialogData.CardId))
                    {
                        listMethodArgs.Add(storyDialogData.CardId);
                    }
                    if (!string.IsNullOrEmpty(storyDialogData.PosId))
                    {
                        listMethodArgs.Add(storyDialogData.PosId);
                    }
                    if (!string.IsNullOrEmpty(storyDialogData.ExpressId))
                    {
                        listMethodArgs.Add(storyDialogData.ExpressId);
                    }
                    if (!string.IsNullOrEmpty(storyDialogData.DialogContent))
                    {
                        listMethodArgs.Add(storyDialogData.DialogContent);
                    }
                }
                strMethodArry = listMethodArgs.ToArray();

            }
            else
            {
                // Text rows are tab-separated, with the method name first.
                strMethodArry = AllDialog[curDialogIndex].Split('\t');
            }
            Debuger.Log("ExecuteAction:curDialogIndex(" + curDialogIndex + "),Method(" + strMethodArry[0] + ")");
            // GetMethod matches the public method name exactly. The whole array, name included,
            // becomes the argument list, which is why each DialogState method takes the name as
            // its first parameter.
            MethodInfo method1 = dlgState.GetType().GetMethod(strMethodArry[0]);
            method1.Invoke(dlgState, strMethodArry);

        }


        #endregion

        #endregion

        #region 下一步事件
        public override void update()
        {
            // A click while text is still typing completes it; otherwise the click runs the next
            // row.
            if (Input.GetMouseButtonDown(0) && !StopGlobalClick)
            {
                if (talkPanel.Istalking)
                {
                    talkPanel.immediatelyFinish();
                }
                else
                {
                    Execute(-2);
                }
            }
        }
        #endregion

        #region 头像发光
        void ImgHide()
        {
            // Replays the current slot's alpha tween from its start. Removing the handler before
            // adding it keeps OnAlphaHandle registered only once.
            switch (mCurrentHeadIndex)
            {
                case 1:
                    ImgLeft.GetComponent<TweenAlpha>().ResetToBeginning();
                    EventDelegate.Remove(ImgLeft.GetComponent<TweenAlpha>().onFinished, OnAlphaHandle);
                    EventDelegate.Add(ImgLeft.GetComponent<TweenAlpha>().onFinished, OnAlphaHandle);
                    ImgLeft.GetComponent<TweenAlpha>().PlayForward();
                    break;
                case 2:
                    ImgCenter.GetComponent<TweenAlpha>().ResetToBeginning();
                    EventDelegate.Remove(ImgCenter.GetComponent<TweenAlpha>().onFinished, OnAlphaHandle);
                    EventDelegate.Add(ImgCenter.GetComponent<TweenAlpha>().onFinished, OnAlphaHandle);
                    ImgCenter.GetComponent<TweenAlpha>().PlayForward();
                    break;
                case 3:
                    ImgRight.GetComponent<TweenAlpha>().ResetToBeginning();
                    EventDelegate.Remove(ImgRight.GetComponent<TweenAlpha>().onFinished, OnAlphaHandle);
                    EventDelegate.Add(ImgRight.GetComponent<TweenAlpha>().onFinished, OnAlphaHandle);
                    ImgRight.GetComponent<TweenAlpha>().PlayForward();
                    break;
                default:
                    break;
            }
        }
        void OnAlphaHandle()
        {
        }
		#endregion
	}


}
