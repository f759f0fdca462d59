using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Client.Data;

namespace UI
{
    /// <summary>
    /// Keeps one panel per PanelID, made on first use from the panel class whose GetPanelID names
    /// that id; holds the back stack of screens, the UI root and the common prompts.
    /// </summary>
    public class PanelManage : Singleton<PanelManage>
    {
        /// <summary>
        /// One entry of the back stack: how a screen was opened.
        /// </summary>
        class PanelRecord
        {
            public SwitchPanelType switchType;
            public PanelID panelId;
            public string sceneName;
        }

        static Dictionary<PanelID, Type> s_panelTypes;

        Dictionary<PanelID, PanelBase> mPanels = new Dictionary<PanelID, PanelBase>();
        List<PanelRecord> mStack = new List<PanelRecord>();
        GameObject mRoot;

        /// <summary>
        /// Set while a sweep runs from the VIP screen.
        /// </summary>
        public bool isSaoDang;

        /// <summary>
        /// The panel class of every PanelID: each PanelBase subclass is asked its GetPanelID once.
        /// When two classes name the same id, the one whose own id constant is that id is kept.
        /// </summary>
        static Dictionary<PanelID, Type> PanelTypes
        {
            get
            {
                if (s_panelTypes == null)
                {
                    s_panelTypes = new Dictionary<PanelID, Type>();
                    Type[] types = typeof(PanelBase).Assembly.GetTypes();
                    Array.Sort(types, delegate (Type a, Type b) { return string.CompareOrdinal(a.FullName, b.FullName); });
                    foreach (Type type in types)
                    {
                        if (!type.IsSubclassOf(typeof(PanelBase)) || type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null)
                        {
                            continue;
                        }
                        PanelID id;
                        try
                        {
                            // Asked on an object whose constructor has not run, so no panel's field
                            // initialisers (which may read player data or build other panels) run here;
                            // a panel that keeps its id in an instance field is asked on a real one.
                            id = ((PanelBase)RuntimeHelpers.GetUninitializedObject(type)).GetPanelID();
                            if (id == PanelID.Null)
                            {
                                id = ((PanelBase)Activator.CreateInstance(type)).GetPanelID();
                            }
                        }
                        catch (Exception e)
                        {
                            Debuger.LogWarning("PanelManage: " + type.Name + " gives no id: " + e.Message);
                            continue;
                        }
                        Type other;
                        if (s_panelTypes.TryGetValue(id, out other) && (id.Equals(OwnId(other)) || !id.Equals(OwnId(type))))
                        {
                            continue;
                        }
                        s_panelTypes[id] = type;
                    }
                }
                return s_panelTypes;
            }
        }

        static object OwnId(Type type)
        {
            FieldInfo field = type.GetField("id", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            return field != null && field.FieldType == typeof(PanelID) ? field.GetValue(null) : null;
        }

        /// <summary>
        /// The object every panel is put under: Game's UI root. When the scene gave Game none, one
        /// is made (a UIRoot with its UI camera and the UI helpers, UIUtility) and handed to Game.
        /// </summary>
        public GameObject getRoot()
        {
            Game game = Game.Ins;
            if (game != null && game.mUIRoot != null)
            {
                return game.mUIRoot.gameObject;
            }
            if (mRoot == null)
            {
                mRoot = new GameObject("UI Root");
                UIRoot uiRoot = mRoot.AddComponent<UIRoot>();
                GameObject camera = NGUITools.AddChild(mRoot);
                camera.name = "Camera";
                camera.AddComponent<Camera>();
                camera.AddComponent<UICamera>();
                // The scene's UI Root holds the UI helpers (UIUtility.GetInstance().rootPanel) too.
                mRoot.AddComponent<UIUtility>().rootPanel = mRoot;
                UnityEngine.Object.DontDestroyOnLoad(mRoot);
                if (game != null)
                {
                    game.mUIRoot = uiRoot;
                }
            }
            return mRoot;
        }

        /// <summary>
        /// The panel of id, made (and its prefab loaded) on first use.
        /// </summary>
        public PanelBase getPanelById(PanelID id)
        {
            PanelBase panel;
            if (mPanels.TryGetValue(id, out panel))
            {
                return panel;
            }
            Type type;
            if (!PanelTypes.TryGetValue(id, out type))
            {
                Debuger.LogError("PanelManage: no panel class for " + id);
                return null;
            }
            return CreatePanel(id, type);
        }

        /// <summary>
        /// The panel of id as T; made as T on first use when no panel class names id.
        /// </summary>
        public T GetPanel<T>(PanelID id) where T : PanelBase
        {
            PanelBase panel;
            if (!mPanels.TryGetValue(id, out panel))
            {
                Type type;
                if (!PanelTypes.TryGetValue(id, out type) || !typeof(T).IsAssignableFrom(type))
                {
                    type = typeof(T);
                }
                panel = CreatePanel(id, type);
            }
            return panel as T;
        }

        PanelBase CreatePanel(PanelID id, Type type)
        {
            if (type.IsAbstract)
            {
                Debuger.LogError("PanelManage: " + type.Name + " can't be made for " + id);
                return null;
            }
            PanelBase panel = (PanelBase)Activator.CreateInstance(type);
            mPanels[id] = panel;
            panel.Init();
            return panel;
        }

        public bool IsVisiblePanelById(PanelID id)
        {
            PanelBase panel;
            return mPanels.TryGetValue(id, out panel) && panel.IsVisible();
        }

        public void HideAll()
        {
            foreach (PanelBase panel in new List<PanelBase>(mPanels.Values))
            {
                if (panel.IsVisible())
                {
                    panel.SetVisible(false);
                }
            }
        }

        /// <summary>
        /// Drops the panel of id and destroys its root; the next use makes it again.
        /// </summary>
        public static void ReleaseSingle(PanelID id, GameObject root)
        {
            PanelBase panel;
            if (me.mPanels.TryGetValue(id, out panel))
            {
                if (panel.IsVisible())
                {
                    panel.SetVisible(false);
                }
                me.mPanels.Remove(id);
            }
            if (root != null)
            {
                UnityEngine.Object.Destroy(root);
            }
        }

        /// <summary>
        /// Runs every visible panel's update; called once a frame.
        /// </summary>
        public void Update()
        {
            foreach (PanelBase panel in new List<PanelBase>(mPanels.Values))
            {
                if (panel.IsVisible())
                {
                    panel.update();
                }
            }
        }

        public void OnGui()
        {
            foreach (PanelBase panel in new List<PanelBase>(mPanels.Values))
            {
                if (panel.IsVisible())
                {
                    panel.OnGui();
                }
            }
        }

        #region 返回栈

        /// <summary>
        /// Records the screen being left, so BackPrevPanel can return to it. PanelID.Null is not
        /// recorded.
        /// </summary>
        public void AddpanelToStack(SwitchPanelType switchType, PanelID panelId, string sceneName)
        {
            if (panelId == PanelID.Null)
            {
                return;
            }
            PanelRecord record = new PanelRecord();
            record.switchType = switchType;
            record.panelId = panelId;
            record.sceneName = sceneName;
            mStack.Add(record);
        }

        /// <summary>
        /// Opens again the last recorded screen, the way it was opened, and takes it off the stack.
        /// </summary>
        public void BackPrevPanel()
        {
            if (mStack.Count == 0)
            {
                return;
            }
            PanelRecord record = mStack[mStack.Count - 1];
            mStack.RemoveAt(mStack.Count - 1);
            SwitchPanelType switchType = record.switchType;
            if (switchType == SwitchPanelType.NULL || switchType == SwitchPanelType.SwitchHidePanel)
            {
                switchType = SwitchPanelType.SwitchOnlyPanel;
            }
            Game.Ins.SwitchPanel(switchType, record.panelId, record.sceneName);
        }

        /// <summary>
        /// Takes the last count records off the back stack without opening them.
        /// </summary>
        public void BackPrevPanelDel(int count = 1)
        {
            int n = Mathf.Min(count, mStack.Count);
            mStack.RemoveRange(mStack.Count - n, n);
        }

        #endregion

        /// <summary>
        /// Opens the card overview (the hero catalogue screen) on data's card, over the screen it
        /// came from; the catalogue's hero-list flag says whether that was the hero list.
        /// </summary>
        public void BeginShow(CardOvewData data)
        {
            HeroTuJianData tuJian = DataMgr.DataManager.getHeroTuJianData();
            tuJian.InitCardData(data.card.data.Id);
            tuJian.IsFromHeroList = data.fromType == PanelFromType.Hero;
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.HeroTuJian, null, true);
        }

        #region 通用提示

        /// <summary>
        /// A short tip that fades out by itself.
        /// </summary>
        public void ShowCommonTips(string text, ErrorID id = ErrorID.Def)
        {
            UiPromopt tips = GetPanel<UiPromopt>(PanelID.PromptPanel);
            tips.SetVisible(true);
            tips.SetPromopt(text, id);
            tips.SetTween();
        }

        /// <summary>
        /// A message with one confirm button.
        /// </summary>
        public void ShowCommonTips_2(string text, ErrorID id)
        {
            UiPrompt2 prompt = GetPanel<UiPrompt2>(PanelID.PromptPanel2);
            prompt.SetVisible(true);
            prompt.SetPromopt2(text, id);
        }

        /// <summary>
        /// A question with OK and cancel; back runs on OK, cancleAct on cancel.
        /// </summary>
        public void ShowCommonTips_3(string text, ErrorID id, Action back = null, Action cancleAct = null, bool isClose = true)
        {
            UiPrompt3 prompt = GetPanel<UiPrompt3>(PanelID.PromptPanel3);
            prompt.SetVisible(true);
            prompt.SetPromopt3(text, id, back, cancleAct, isClose);
        }

        public void ShowCommonTipsNew(string text, ErrorID id, Action back = null, Action cancleAct = null)
        {
            UiPromptnew prompt = GetPanel<UiPromptnew>(PanelID.promptPanelNew);
            prompt.SetVisible(true);
            prompt.SetPromopt3(text, id, back, cancleAct);
        }

        /// <summary>
        /// An error: as a short tip when isTips, else as a message to confirm.
        /// </summary>
        public void ShowCommonError(string text, bool isTips, ErrorID id = ErrorID.Def)
        {
            if (isTips)
            {
                ShowCommonTips(text, id);
                return;
            }
            UiPrompt4 prompt = GetPanel<UiPrompt4>(PanelID.PromptPanel4);
            prompt.SetVisible(true);
            prompt.SetPromopt2(text, id);
        }

        /// <summary>
        /// When the equipment bag holds as many pieces as it may (200, and 20 more a VIP level, as
        /// the bag screen shows), asks to expand it (the VIP screen) or to sell (the bag screen)
        /// and returns true; goOn is then not run. Otherwise returns false.
        /// </summary>
        public bool OpenBagOverflow(Action goOn)
        {
            int limit = 200 + Singleton<UserData>.me.player.Vip * 20;
            if (Singleton<EquipList>.me.mBagEquip.Count < limit)
            {
                return false;
            }
            ShowCommonTips_3(Singleton<StringManager>.me.GetById(StringIndex.BagFull), ErrorID.E_BAG_FULL,
                delegate () { Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.VipPanel); },
                delegate () { Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.BagPanel); });
            return true;
        }

        #endregion

        /// <summary>
        /// Puts the translated texts into a prefab copy's labels (see PrebTxtChangeCtrl).
        /// </summary>
        public void ChangePrebText(GameObject go)
        {
            PrebTxtChangeCtrl.ProcessPrebTextChange(go);
        }
    }
}
