/*
 * Places a small head tooltip just above a given object and fills in a name, level, description,
 * portrait and quality frame. Display reads everything from a card table row. GodDisplay takes the
 * texts directly and looks up only the portrait by card id. Both methods convert the anchor's
 * world position to screen space, raise it by yOffSet pixels (120 by default), convert it back and
 * then show the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;

namespace UI
{
    public class UiHeadTips : PanelBase
    {
        private const PanelID id = PanelID.HeadTips;
        private UILabel Nick;
        private UILabel Level;
        private UILabel Desc;
        private UISprite Icon;
        private UISprite Kuang;

        public override string GetResPath()
        {
            return "UiHeadTips.prefab";
        }

        public override PanelID GetPanelID()
        {
            return PanelID.HeadTips;
        }

        protected override void Initimp(List<GameObject> prefabs)
        {
            Nick = PanelTools.Find<UILabel>(Root, "MingZi");
            Level = PanelTools.Find<UILabel>(Root, "DengJi");
            Desc = PanelTools.Find<UILabel>(Root, "JieShao");
            Icon = PanelTools.Find<UISprite>(Root, "TouXiang/TouXiang");
            Kuang = PanelTools.Find<UISprite>(Root, "TouXiang/Kuang");
            SetVisible(false);
        }

        public void Display(CardTableData _data,int level, GameObject go,int yOffSet = 120)
        {
            Level.text = string.Format("Lv. {0}", level);
            // A feature of "0" counts as no feature. The feature sits inside an NGUI colour tag,
            // and the tag is closed even when the feature is empty.
            Desc.text = _data.Desc +"\n[5AFF32]" + (_data.Feature.Equals("0")?string.Empty:_data.Feature) +"[-]";
            Nick.text = _data.CardName;
            Icon.spriteName = Utils.GetCard2DFigurelName(_data.Id, null);
            // Pads the quality to four digits: quality 5 gives "kapaipinzhi_0005" and quality 12
            // gives "kapaipinzhi_0012".
            Kuang.spriteName = (_data.Quality >= 10 ? "cardquality/kapaipinzhi_00" + _data.Quality : "cardquality/kapaipinzhi_000" + _data.Quality);
            Vector3 temp = UICamera.currentCamera.WorldToScreenPoint(go.transform.position);
            temp.y += yOffSet;
            Root.transform.position = UICamera.currentCamera.ScreenToWorldPoint(temp);
            SetVisible(true);
        }

        public void GodDisplay(string nick, int level, string desc,int cardId,GameObject go, int quality = 1, int yOffSet = 120)
        {
            Level.text = string.Format("Lv. {0}", level);
            Desc.text = desc;
            Nick.text = nick;
            Icon.spriteName = Singleton<Table<CardTableData>>.me.GetById(cardId).Card2DFigure;
            // Uses the item frame set, not the card frame set. The quality defaults to 1.
            Kuang.spriteName = "itemquality/pinzhi_000" + quality;
            Vector3 temp = UICamera.currentCamera.WorldToScreenPoint(go.transform.position);
            temp.y += yOffSet;
            Root.transform.position = UICamera.currentCamera.ScreenToWorldPoint(temp);
            SetVisible(true);
        }
    }
}
