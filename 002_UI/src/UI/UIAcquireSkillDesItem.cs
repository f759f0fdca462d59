/*
 * Fills one skill row (icon, name and description) for the first card in the call-reward data. The
 * row's pos picks which of that card's skills is shown. InitInfo stores pos, finds the widgets and
 * then calls UpdateUi.
 */
using UnityEngine;
using Client.Data;
namespace UI
{
    public class UIAcquireSkillDesItem : UiCommon
    {
        private GameObject m_root;
        private int pos;

        private UISprite spIcon;
        private UILabel lbName;
        private UILabel lbDes;

        public void InitInfo(GameObject go, int pos)
        {
            m_root = go;
            this.pos = pos;
            spIcon = PanelTools.Find<UISprite>(go, "Sprite/Icon");
            lbName = PanelTools.Find<UILabel>(go, "Sprite/SkName");
            lbDes = PanelTools.Find<UILabel>(go, "Sprite/SkDes");
            UpdateUi();
        }

        public override void UpdateUi()
        {
            // pos indexes the Skills array of mCardList[0], so the list must be non-empty and pos
            // within that array.
            int skillId = DataMgr.DataManager.getCallRewardData().mCardList[0].Card.Skills[pos];
            spIcon.atlas = Game.Ins.atlasSkill;
            SkillTableData data = Singleton<Table<SkillTableData>>.me.GetById(skillId);
            int cardId = DataMgr.DataManager.getCallRewardData().mCardList[0].Card.Id;
            CardTableData cardTest = Singleton<Table<CardTableData>>.me.GetById(cardId);
            if (data != null)
            {
                // The loop only acts when i equals pos, so only pos 0 to 2 write anything; pos 1
                // takes the small skill text, pos 2 the big one, and pos 0 keeps the old
                // description.
                for (int i = 0; i < 3; i++)
                {
                    if (pos==i)
                    {
                        spIcon.spriteName = data.Icon;
                        lbName.text = data.SkillName;
					
                        if (pos == 2)
                        {
                            
                            lbDes.text = cardTest.BigSkillDesc;
                        }
                        else if (pos == 1)
                        {
                            
                            lbDes.text = cardTest.SmallSkillDesc;
                        }
                    }
                    
                }

            }
        }

    }
}
