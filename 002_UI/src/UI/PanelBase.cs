using System.Collections.Generic;
using UnityEngine;
using Common;

namespace UI
{
    /// <summary>
    /// One screen or popup. PanelManage creates each panel on first use; the first SetVisible (or
    /// the creation itself) loads the panel's prefabs through GetResPath, makes Root as a copy of
    /// the first one under the UI root and runs Initimp once. Showing and hiding switch Root on and
    /// off and call onShow and onHide.
    /// </summary>
    public abstract class PanelBase
    {
        /// <summary>
        /// Folder under Resources that holds the panel prefabs; GetResPath names a file in it.
        /// </summary>
        public const string ResFolder = "UIPrefab/";

        /// <summary>
        /// At most this many item templates ("name_1" .. ) are looked for beside a panel prefab.
        /// </summary>
        const int MaxItemPrefabs = 16;

        /// <summary>
        /// The panel's object under the UI root, made from prefabs[0].
        /// </summary>
        public GameObject Root;

        /// <summary>
        /// The close button; a click on it calls OnCloseBtnClick.
        /// </summary>
        protected GameObject m_clostBtn;

        /// <summary>
        /// Depth steps this panel has taken from GameUIManager while shown; they are given back
        /// on hide.
        /// </summary>
        protected int mDepthCount;

        /// <summary>
        /// The panel eases in (grows from a smaller scale) when shown.
        /// </summary>
        protected bool mIsCanEase;

        /// <summary>
        /// The panel is raised above the others each time it is shown, not only when made.
        /// </summary>
        protected bool m_IsCanSetDepth;

        /// <summary>
        /// True once Initimp has run.
        /// </summary>
        protected bool isInit;

        bool mShown;
        GameObject mCloseHooked;
        UiType mUiType;

        protected PanelBase()
            : this(UiType.Normal)
        {
        }

        /// <summary>
        /// A Pop panel eases in when shown; a DestroyWithOC panel is released when it is hidden
        /// and made again on its next use.
        /// </summary>
        protected PanelBase(UiType type)
        {
            mUiType = type;
            mIsCanEase = type == UiType.Pop;
        }

        public abstract string GetResPath();

        public abstract PanelID GetPanelID();

        /// <summary>
        /// Looks up the panel's parts under Root. prefabs[0] is the panel prefab, the later entries
        /// its item templates in order.
        /// </summary>
        protected abstract void Initimp(List<GameObject> prefabs);

        protected virtual void onShow()
        {
        }

        protected virtual void onHide()
        {
        }

        protected virtual void onInitView()
        {
        }

        /// <summary>
        /// Called every frame while the panel is visible.
        /// </summary>
        public virtual void update()
        {
        }

        /// <summary>
        /// Called from the GUI pass while the panel is visible.
        /// </summary>
        public virtual void OnGui()
        {
        }

        protected virtual void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
        }

        /// <summary>
        /// Loads the prefabs, makes Root and runs Initimp; the panel stays hidden. Does nothing the
        /// second time.
        /// </summary>
        public void Init()
        {
            if (Root != null)
            {
                return;
            }
            List<GameObject> prefabs = LoadPrefabs();
            GameObject parent = PanelManage.me.getRoot();
            if (prefabs.Count > 0)
            {
                Root = PanelTools.AddChild(parent, prefabs[0]);
            }
            else
            {
                // A panel without a resource of its own gets an empty root.
                Root = NGUITools.AddChild(parent);
            }
            Root.name = GetPanelID().ToString();
            PanelManage.me.ChangePrebText(Root);
            Singleton<GameUIManager>.me.SetUIPanelDepth(Root);
            Initimp(prefabs);
            isInit = true;
            onInitView();
            HookCloseButton();
            if (!mShown)
            {
                Root.SetActive(false);
            }
        }

        /// <summary>
        /// The panel prefab "UIPrefab/&lt;GetResPath without extension, else the PanelID&gt;" and after it the item
        /// templates saved beside it as "&lt;name&gt;_1", "&lt;name&gt;_2", ... up to the first one
        /// that is not there.
        /// </summary>
        List<GameObject> LoadPrefabs()
        {
            List<GameObject> prefabs = new List<GameObject>();
            string path = GetResPath();
            if (string.IsNullOrEmpty(path))
            {
                // A screen that names no prefab has the one named after its PanelID.
                path = GetPanelID().ToString();
            }
            if (path.EndsWith(".prefab"))
            {
                path = path.Substring(0, path.Length - ".prefab".Length);
            }
            path = ResFolder + path;
            GameObject main = Resources.Load<GameObject>(path);
            if (main == null)
            {
                Debuger.LogError("PanelBase: no prefab " + path + " for " + GetPanelID());
                return prefabs;
            }
            prefabs.Add(main);
            for (int i = 1; i <= MaxItemPrefabs; i++)
            {
                GameObject item = Resources.Load<GameObject>(path + "_" + i);
                if (IsEmpty(item))
                {
                    break;
                }
                prefabs.Add(item);
            }
            return prefabs;
        }

        static bool IsEmpty(GameObject go)
        {
            return go == null || (go.transform.childCount == 0 && go.GetComponents<Component>().Length <= 1);
        }

        void HookCloseButton()
        {
            if (m_clostBtn != null && m_clostBtn != mCloseHooked)
            {
                UIEventListener.Get(m_clostBtn).onClick = OnCloseBtnClick;
                mCloseHooked = m_clostBtn;
            }
        }

        public virtual void SetVisible(bool value)
        {
            if (value)
            {
                if (Root == null)
                {
                    Init();
                }
                Root.SetActive(true);
                mShown = true;
                if (m_IsCanSetDepth)
                {
                    Singleton<GameUIManager>.me.SetUIPanelDepth(Root);
                }
                if (mIsCanEase)
                {
                    EaseIn();
                }
                HookCloseButton();
                onShow();
                HookCloseButton();
            }
            else
            {
                if (Root == null)
                {
                    return;
                }
                if (mShown && isInit)
                {
                    mShown = false;
                    onHide();
                    GameUIManager ui = Singleton<GameUIManager>.me;
                    ui.Depth = Mathf.Max(1, ui.Depth - mDepthCount);
                    mDepthCount = 0;
                }
                mShown = false;
                Root.SetActive(false);
                if (mUiType == UiType.DestroyWithOC && isInit)
                {
                    PanelManage.ReleaseSingle(GetPanelID(), Root);
                }
            }
        }

        void EaseIn()
        {
            TweenScale tween = Root.GetComponent<TweenScale>();
            if (tween == null)
            {
                tween = Root.AddComponent<TweenScale>();
            }
            tween.from = new Vector3(0.8f, 0.8f, 1f);
            tween.to = Vector3.one;
            tween.duration = 0.2f;
            tween.ResetToBeginning();
            tween.PlayForward();
        }

        protected static GameObject Find(GameObject root, string path)
        {
            return PanelTools.Find(root, path);
        }

        protected static T Find<T>(GameObject root, string path) where T : Component
        {
            return PanelTools.Find<T>(root, path);
        }

        protected static GameObject FindChild(GameObject root, string name)
        {
            return PanelTools.FindChild(root, name);
        }

        protected static T FindChild<T>(GameObject root, string name) where T : Component
        {
            return PanelTools.FindChild<T>(root, name);
        }

        protected static void Destroy(UnityEngine.Object obj)
        {
            UnityEngine.Object.Destroy(obj);
        }

        public void Show()
        {
            SetVisible(true);
        }

        public void Hide()
        {
            SetVisible(false);
        }

        public bool IsVisible()
        {
            return Root != null && Root.activeSelf;
        }
    }
}
