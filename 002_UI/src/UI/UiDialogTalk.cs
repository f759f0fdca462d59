/*
 * Drives a dialog box. Init must run first: it finds the title and text labels and the two choice
 * buttons, saves the buttons' starting positions, and hooks up the typewriter-finished and click
 * events. Setlabel sets Istalking, which stays true until the typewriter on Label2 finishes or the
 * panel is hidden. ShowSelect shows both choices in randomly swapped slots, and a click reports
 * BackType.select1 or select2 through myDelegate. Hidetalk shrinks the box sideways and then hides
 * it.
 */
using DataMgr;
using UnityEngine;

namespace UI
{
    public class UiDialogTalk : UiCommon
    {
        public delegate void MyDelegate(BackType a);

        [HideInInspector] public bool Istalking; //是否正在输出对话
        [HideInInspector] public bool Ishiding; //是否正在消失

        private UILabel ub;
        [HideInInspector] public GameObject UIAnyLabel;
        [HideInInspector] public GameObject uilabel1;
        [HideInInspector] public GameObject uilabel2;
        [HideInInspector] public GameObject uiSelect1;
        [HideInInspector] public GameObject uiSelect2;
        /// <summary>
        /// The owner assigns this to learn which choice was clicked; both click handlers call it
        /// directly.
        /// </summary>
        public MyDelegate myDelegate;

        /// <summary>
        /// Slot 0 holds select1's starting local position and slot 1 holds select2's, both saved in
        /// Init so ShowSelect can swap the buttons between them.
        /// </summary>
        private Vector3[] mRandomPosition;

        public override void Init()
        {
            base.Init();

            UIAnyLabel = PanelTools.FindChild(gameObject, "AnyClickLabel1");
            uilabel1 = PanelTools.FindChild(gameObject, "Label1");
            uilabel2 = PanelTools.FindChild(gameObject, "Label2");
            uiSelect1 = PanelTools.FindChild(gameObject, "select1");
            uiSelect2 = PanelTools.FindChild(gameObject, "select2");
            mRandomPosition = new Vector3[2];
            mRandomPosition[0] = uiSelect1.transform.localPosition;
            mRandomPosition[1] = uiSelect2.transform.localPosition;
            // When the typewriter on Label2 finishes, Istalking is cleared, which ends the talking
            // state that Setlabel started.
            EventDelegate.Add(uilabel2.GetComponent<TypewriterEffect>().onFinished, TextShowFinish);
            UIEventListener.Get(uiSelect1).onClick += OnSelect1Click;
            UIEventListener.Get(uiSelect2).onClick += OnSelect2Click;
        }

        public override void UpdateUi()
        {
        }

        public void TextShowFinish()
        {
            Istalking = false;
        }

        public void OnSelect1Click(GameObject go)
        {
            myDelegate(BackType.select1);
        }

        public void OnSelect2Click(GameObject go)
        {
            myDelegate(BackType.select2);
        }

        public void Hidetalk()
        {
            // Each call adds another TweenScale component to this object.
            var tw = gameObject.AddComponent<TweenScale>();
            tw.from = new Vector3(1f, 1f, 1f);
            // Only x goes from 1 to 0, so the box collapses sideways over 0.5 seconds while its
            // height stays the same.
            tw.to = new Vector3(0f, 1f, 1f);
            tw.onFinished.Add(new EventDelegate(destroy));
            tw.duration = 0.5f;
            Ishiding = true;
        }

        public void destroy()
        {
            Hide();
        }

        public void StarupTextAnimation()
        {
            uilabel2.GetComponent<TypewriterEffect>().setStarup();
        }

        public void StopTextAnimation()
        {
            uilabel2.GetComponent<TypewriterEffect>().setStop();
        }

        public void immediatelyFinish()
        {
            uilabel2.GetComponent<TypewriterEffect>().Finish();
        }

        public void Setlabel(string s)
        {
            // Istalking is set before the text changes and stays true until TextShowFinish or Hide
            // clears it.
            Istalking = true;
            ub = uilabel2.GetComponent<UILabel>();
            ub.text = s;
        }

        public void SetTitlelabel(string s)
        {
            ub = uilabel1.GetComponent<UILabel>();
            ub.text = s;
        }

        public void ShowSelect(string btn1Cotent, string btn2Content)
        {
            HideBtn();
            UIAnyLabel.SetActive(false);
            uiSelect1.SetActive(true);
            uiSelect2.SetActive(true);
            // RandomX is used as an index into the two saved slots: when it is 0, select1 takes
            // slot 0 and select2 takes slot 1; otherwise the two swap.
            var RandomX = Utils.RandomUnity(0, 2);
            uiSelect1.transform.localPosition = mRandomPosition[RandomX];
            // The flip gives the second button whichever slot the first button did not take.
            RandomX = RandomX == 0 ? 1 : 0;
            uiSelect2.transform.localPosition = mRandomPosition[RandomX];
            uiSelect1.GetComponentInChildren<UILabel>().text = btn1Cotent;
            uiSelect2.GetComponentInChildren<UILabel>().text = btn2Content;
        }

        public void HideBtn()
        {
            uiSelect1.SetActive(false);
            uiSelect2.SetActive(false);
        }

        public override void Hide()
        {
            base.Hide();
            // Clearing Istalking here means a hidden box never reports that it is still talking.
            Istalking = false;
        }
    }
}
