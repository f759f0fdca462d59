/*
 * Places one health bar widget over each battle role and keeps it in step with the role's HP, MP,
 * class icon, buffs and combo icons. Bars live in a static table indexed by role index; GetBar
 * takes a widget from the client battle panel on first use, binds it to the role and hides its
 * content until Update decides visibility. SetRole, SetRoleBuffs and SetSkillCombo skip roles out
 * of battle or special bosses, then fetch the bar and refresh it. Update runs every frame to show
 * or hide the bar, follow the model's top bone on screen and scale with the camera. Reset unbinds
 * a bar so its slot is refilled on the next lookup.
 */
using UnityEngine;
using System.Collections.Generic;


namespace BattleClient
{
	public class UIHpBar : MonoBehaviour {

        ClientRole role;

        public GameObject content;

        public UISlider sliderHp;

        public UISlider sliderMP;


        public UISprite spriteBg;

        public UISprite spriteCardPro;
        public UISprite[] spriteBuffs;

        ClassesData mClassData;

        int buffindex;
        List<string> buffIconList = new List<string>();


        public UiComboContent[] contents;
        
        /// <summary>
        /// One slot per role index, so every roleIndex passed in must lie in 0 to 17 or the array
        /// access throws.
        /// </summary>
        static UIHpBar[] bars = new UIHpBar[18];
        /// <summary>
        /// Returns the cached bar, or binds a new one from the panel; returns null when the panel
        /// has none to give, leaving the slot empty so a later call tries again.
        /// </summary>
        static UIHpBar GetBar(ClientRole role)
        {
            UIHpBar bar = bars[role.roleIndex];
            if (bar == null)
            {
                bar = UI.PanelManage.me.GetPanel<UI.UIBattleXClient>(UI.PanelID.BattlePanelClient).GetUIHp();
                if(bar == null)
                {
                    return bar;
                }
                bar.content.SetActive(false);
                bar.role = role;
                bars[role.roleIndex] = bar;
            }
            return bar;
        }

        public static void SetRole(ClientRole role)
        {
            if (!role.isInBattle || role.IsSpecialBoss())
                return;

            UIHpBar bar = GetBar(role);
            if (bar == null)
                return;

            bar.UpdateRole(role);
        }

        /// <summary>
        /// Reset clears each bound bar's static slot, so afterwards every role gets a freshly
        /// fetched bar on its next update.
        /// </summary>
        public static void ResetAll()
        {
            foreach (UIHpBar bar in bars)
            {
                if (bar != null)
                    bar.Reset();
            }
        }

        public void UpdateRole(ClientRole role)
        {
            if (!role.isInBattle)
                return;

            this.role = role;
            SetHp((float)role.data.Hp / role.data.MaxHp);
            SetMp((float)role.data.Mp / role.data.MaxMp);

            // Quality picks the head class: below 2 gives -1 and the plain CardProf; 2–3 gives
            // index 0, 4–6 index 1, and 7 or more index 2 of CardQualityProf. Example: Quality 5
            // passes the first two tests, so iHeadColor ends at 1.
            int iHeadColor = -1;
            if(role.data.Quality >= 2)
                iHeadColor++;
            if(role.data.Quality >= 4)
                iHeadColor++;
            if(role.data.Quality >= 7)
                iHeadColor++;

            if(iHeadColor < 0)
                mClassData = Table<ClassesData>.me.GetById(role.data.CardProf);
            else
                mClassData = Table<ClassesData>.me.GetById(role.data.CardQualityProf[iHeadColor]);

            SetCardPro(mClassData.Icon);

            // Cards and card animals get the green background; every other role type gets red.
            if (role.type == RoleType.Card ||
                role.type == RoleType.CardAnimal)
            {
                SetType(Hptype.green);
            }
            else
            {
                SetType(Hptype.red);
            }
        }

        public void SetType(Hptype id)
        {
            switch (id)
            {
                case Hptype.green:
                    spriteBg.spriteName = "Battle0031";
                    break;
                case Hptype.red:
                    spriteBg.spriteName = "Battle0032";
                    break;
            }            
        }
        public enum Hptype
        { 
            green,//绿色 
            red,//红色 
        }

		public void Reset () 
        {
            // Only a bound bar frees its static slot; the content is hidden either way.
            if (role != null)
            {
                bars[role.roleIndex] = null;
                role = null;
            }
			content.SetActive (false);
		}

        public void Update()
        {
            if (role == null)
                return;

            // The bar shows only while the role is in battle, its model is flagged visible, it has
            // not been removed and the battle client has finished initialising.
            bool visible = role.isInBattle &&
                    role.TestMask(RoleMask.ModelVisible) &&
                    (!role.isRemoved);

            if (!BattleClient.me.hasInit)
                visible = false;

            content.SetActive(visible);

            if (visible &&
                role.type == RoleType.Monster)
            {
                // For monsters the MP slider is hidden when the role has no skill experience or
                // the battle is KOF; nothing in this class turns it back on.
                if (role.IsExistSkillExp() == false || BattleClient.me.battleType == BattleInterface.BattleType.BattleType_KOF)
                {
                    sliderMP.gameObject.SetActive(false);
                }
            }

            // Position and scale refresh only while the role has a type and a model; the anchor is
            // the child named w_top under realmodel.
            if (role.type != RoleType.None && role.model != null)
            {
                // 过渡为要读死骨骼，用普通方式查找
                Vector3 posInModel = role.realmodel.transform.FindChild("w_top").position;
                SetPostion(posInModel);

                UpdateDynamicScale();
            }
        }

        void UpdateDynamicScale()
        {
            // Only x and y follow the camera scale factor; z keeps its current value.
            Vector3 scale = gameObject.transform.localScale;

            float cameraScalePer = BattleClientScene.GetInstance().GetCameraScalePerNew();

            scale.x = cameraScalePer;
            scale.y = cameraScalePer;

            gameObject.transform.localScale = scale;
        }

        /// <summary>
        /// Converts the world point to screen space with the battle camera and back to world space
        /// with the current UI camera, flattening z to 0. When no UI camera is current the bar
        /// stays where it was.
        /// </summary>
        public void SetPostion(Vector3 pos)
        {
            Vector3 screenPos = BattleClientScene.GetInstance().GetBattleCamera().WorldToScreenPoint(pos);
            Vector3 realPos = Vector3.zero;
            if (UICamera.currentCamera != null)
            {
                realPos = UICamera.currentCamera.ScreenToWorldPoint(screenPos);
                realPos.z = 0;
                gameObject.transform.position = realPos;
            }
        }

        void SetHp(float hp)
        {
            // A nonzero fraction below 0.01 is raised to 0.01 so a nearly dead role still shows a
            // sliver; example: 3 of 1000 HP gives 0.003, displayed as 0.01, while exactly 0 stays
            // 0.
            sliderHp.value = hp < 0.01f && hp != 0 ? 0.01f : hp;
        }

        void SetMp(float mp)
        {
            sliderMP.value = mp;
        }

        public void SetCardPro(int _cardPro)
        {
            spriteCardPro.spriteName = "Occupation/" + _cardPro;
        }


        public static void SetRoleBuffs(ClientRole role)
        {
            if (!role.isInBattle || role.IsSpecialBoss())
                return;

            UIHpBar bar = GetBar(role);
            if (bar != null)
            {
                bar.RefreshBuffsUi();
            }
        }
        void RefreshBuffsUi()
        {
            if (role == null)
            {
                return;
            }

            // Slots are refilled from the first each time. Example with four slots and buffs whose
            // icons are A, A, a null icon, then B: A fills slot 0, the second A and the null one
            // are skipped, B fills slot 1, and slots 2 and 3 are hidden.
            buffindex = 0;
            buffIconList.Clear();
            // 将相同大类型的buff都删除掉，保证只会有一个生效
            for(int ii = 0; ii < role.buffs.Count; ii++)
            {
                if (role.buffs[ii] == null ||
                    role.buffs[ii].data.Icon == null || buffIconList.Contains(role.buffs[ii].data.Icon))
                    continue;

                spriteBuffs[buffindex].gameObject.SetActive(true);

                // Icon sprites are set only when there is no debug instance; the atlas and path
                // prefix depend on whether IconGallery is "Icon2". In debug, slots are activated
                // but keep whatever sprite they had.
                if (BattleClientDebug.GetInstance() == null)
                {
                    if (role.buffs[ii].data.IconGallery.Equals("Icon2"))
                    {
                        spriteBuffs[buffindex].atlas = Game.Ins.atlasIcon2;
                        spriteBuffs[buffindex].spriteName = "Buff2/" + role.buffs[ii].data.Icon;
                    }
                    else
                    {
                        spriteBuffs[buffindex].atlas = Game.Ins.atlasWord2;
                        spriteBuffs[buffindex].spriteName = "Icon2/Buff2/" + role.buffs[ii].data.Icon;
                    }
                }
                buffIconList.Add(role.buffs[ii].data.Icon);
                this.buffindex++;
                // Stops once every slot is used, so buffs beyond the slot count are not shown.
                if (this.buffindex >= this.spriteBuffs.Length)
                    break;
            }
            if (this.buffindex != this.spriteBuffs.Length)
            {
                for (int i = this.buffindex; i < this.spriteBuffs.Length; i++)
                {
                    this.spriteBuffs[i].gameObject.SetActive(false);
                }
            }
        }

        public static void SetSkillCombo(ClientRole role, int comboId, int comnum)
        {
            if (!role.isInBattle || role.isSpecialBoss)
                return;
            UIHpBar bar = GetBar(role);
            if (bar == null)
                return;
            // Every filled slot shows the same combo's three icons; slots from comnum onward keep
            // what they showed before.
            ComboData data = Table<ComboData>.me.GetById(comboId);
            // Slots 0 to comnum - 1 are filled; comnum must be within contents.
            for (int i = 0; i < comnum; i++)
            {
                bar.contents[i].ShowComboIcon(data.AIcon, data.BIcon, data.CIcon);
            }
        }
	}
}
