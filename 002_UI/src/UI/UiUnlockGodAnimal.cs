/*
 * Shows progress toward unlocking the god beast, based on GameData.Ins.m_UnlockAnimalIndex counted
 * in steps of ten percent. The label shows the index times ten as a percentage, and the egg
 * picture is chosen by index range. The slider animates from the previous step to the current one.
 * At index 0 the slider is set to empty and the title is shown instead of the animation.
 */
using Common;
using System.Collections;
using UnityEngine;

namespace UI
{
    public class UiUnlockGodAnimal : PanelBase
    {
        private const PanelID id = PanelID.UnlockGodAnimal;
        private UITexture mLeftTexture;
        private UILabel mLabel;
        private UISlider mSlider;
        private GameObject pTitle;

        public override string GetResPath()
        {
            return "UiUnlock.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.UnlockGodAnimal;
        }

        protected override void Initimp(System.Collections.Generic.List<GameObject> prefabs)
        {
            mLeftTexture = PanelTools.Find<UITexture>(Root,"pPanel/Tu");
            mLabel = PanelTools.Find<UILabel>(Root, "pPanel/WenZi");
            mSlider = PanelTools.Find<UISlider>(Root, "pPanel/JinDuTiao");
            m_clostBtn = PanelTools.Find(Root,"pPanel/Bg");
            pTitle = PanelTools.FindChild(Root, "Tilie");
            SetVisible(false);
        }

        protected override void OnCloseBtnClick(GameObject go)
        {
            SetVisible(false);
        }

        protected override void onShow()
        {
            base.onShow();
            UpdateUnlockUi();
        }

        private void UpdateUnlockUi()
        {
            // For example, index 3 shows the localized prefix followed by "30%".
            mLabel.text = Singleton<StringManager>.me.GetById(StringIndex.Name178) + GameData.Ins.m_UnlockAnimalIndex * 10 + "%";
            // Indices 0 to 2 use Egg01, 3 to 5 use Egg02, 6 and 7 use Egg03, 8 and 9 use Egg04,
            // and 10 uses Egg05. Any other index leaves the previous texture in place.
            switch(GameData.Ins.m_UnlockAnimalIndex)
            {
                case 0:
                    Texture2D texture = Singleton<ResourceManager>.me.Load<Texture2D>("UiBigPic/Main/Egg01");
                    mLeftTexture.mainTexture = texture;
                    break;
                case 1:
                case 2:
                    texture = Singleton<ResourceManager>.me.Load<Texture2D>("UiBigPic/Main/Egg01");
                    mLeftTexture.mainTexture = texture;
                    break;
                case 3:
                case 4:
                case 5:
                    texture = Singleton<ResourceManager>.me.Load<Texture2D>("UiBigPic/Main/Egg02");
                    mLeftTexture.mainTexture = texture;
                    break;
                case 6:
                case 7:
                    texture = Singleton<ResourceManager>.me.Load<Texture2D>("UiBigPic/Main/Egg03");
                    mLeftTexture.mainTexture = texture;
                    break;
                case 8:
                case 9:
                    texture = Singleton<ResourceManager>.me.Load<Texture2D>("UiBigPic/Main/Egg04");
                    mLeftTexture.mainTexture = texture;
                    break;
                case 10:
                    texture = Singleton<ResourceManager>.me.Load<Texture2D>("UiBigPic/Main/Egg05");
                    mLeftTexture.mainTexture = texture;
                    break;
                default:
                    break;
            }

            if(GameData.Ins.m_UnlockAnimalIndex == 0)
            {
                mSlider.value = 0;
                pTitle.SetActive(true);
            }else
            {
                // The coroutine runs on Game.Ins, not on this panel, and animates exactly one
                // step, from index - 1 to index.
                Game.Ins.StartCoroutine(UpdateSliderValue(GameData.Ins.m_UnlockAnimalIndex - 1,GameData.Ins.m_UnlockAnimalIndex));
                pTitle.SetActive(false);
            }
        }

        /// <summary>
        /// Moves i through ten hundredths for each step, setting the slider to i/100 + 0.01 every
        /// 0.05 seconds. For start 2 and end 3, i runs from 20 to 29, so the slider goes from 0.21
        /// to 0.30 over half a second and ends exactly at end/10.
        /// </summary>
        private IEnumerator UpdateSliderValue(int start,int end)
        {
            for (int i = start*10;i < end*10;i++)
            {
                mSlider.value = (i / 100f)+0.01f;
                yield return new WaitForSeconds(0.05f);
            }
        }
    }
}
