/*
 * Shows one hero card: Init caches a name label, a second label, a slider and two sprites under
 * this object, and UpdateUI then writes the texts, the slider value, a background sprite named
 * after the quality and a profession icon. Init must run before UpdateUI, and mCard must be set
 * before UpdateUI, because the icon lookup reads the card's profession data.
 */
namespace UI
{
    using Client.Data;
    using DataMgr;
    using UnityEngine;

    internal class CallHeroCard : UiCommon
    {
        /// <summary>
        /// Card whose profession fields pick the icon in setProIcon; it is not assigned in this
        /// class.
        /// </summary>
        public Card mCard;
        public int Id;
        private UILabel mName;
        private UILabel mLinghunName;
        private UISlider mSlider;
        private UISprite mProfession;
        private UISprite mCallHeroBg;

        public override void Init()//初始化
        {
            base.Init();
            mName = PanelTools.Find<UILabel>(this.gameObject, "Name/Name");
            mLinghunName = PanelTools.Find<UILabel>(this.gameObject, "LingHunShi/Name");
            mSlider = PanelTools.Find<UISlider>(this.gameObject, "LingHunShi/Slider");
            mProfession = PanelTools.Find<UISprite>(this.gameObject, "Name/ZhiYe");
            mCallHeroBg = PanelTools.Find<UISprite>(this.gameObject, "Bg");
        }

        public void UpdateUI(string _name, string _linghuiname, float _value, int _pro,int quality)//刷新UI表面
        {
            mName.text = _name;
            mLinghunName.text = _linghuiname;
            mSlider.value = _value;

            // The background sprite name is the quality number under the Icon folder, e.g. quality
            // 5 gives "Icon/5".
            mCallHeroBg.spriteName = "Icon/" + quality;
            setProIcon(quality);
        }

        /// <summary>
        /// Maps quality bands to a profession entry: 1 uses CardProf, 2–3 use CardQualityProf[0],
        /// 4–6 use [1], 7–10 use [2], and 11 or more also use [2]. A quality below 1 keeps num at 0
        /// and so also reads [0]. For example, quality 5 gives num 1, which reads
        /// CardQualityProf[1].
        /// </summary>
        private void setProIcon(int quality)
        {
            //刷新职业图标
            ClassesData pProf;
            int num = 0;
            if ((quality >= 1) && (quality < 2))
            {
                num = -1;
            }
            else if ((quality >= 2) && (quality < 4))
            {
                num = 0;
            }
            else if ((quality >= 4) && (quality < 7))
            {
                num = 1;
            }
            else if ((quality >= 7) && (quality < 11))
            {
                num = 2;
            }
            else if (quality >= 11)
            {
                num = 11;
            }

            if (num == -1)
            {
                pProf = Singleton<Table<ClassesData>>.me.GetById(this.mCard.data.CardProf);
            }
            else if (num == 11)
            {
                pProf = Singleton<Table<ClassesData>>.me.GetById(this.mCard.data.CardQualityProf[2]);
            }
            else
            {
                pProf = Singleton<Table<ClassesData>>.me.GetById(this.mCard.data.CardQualityProf[num]);
            }
            // If the table has no entry for the id, the current icon is left as it is.
            if (pProf != null)
            {
                mProfession.spriteName = "Occupation/" + pProf.Icon.ToString();
            }
        }

        public void BeNormal()
        {
        }

        public void BeGrey()
        {
        }
    }
}
