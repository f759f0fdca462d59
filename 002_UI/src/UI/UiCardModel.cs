/*
 * Switches the card model area between a Spine model and a card painting. Start binds the two tab
 * buttons to their model types with this view as owner, and ChangeSubType shows the matching view.
 * Either view shows only for a card in the normal or sell state. For any other state the
 * not-active view appears instead, whatever type was chosen.
 */
using Client.Data;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// 卡牌主界面上卡牌模型处理类
    /// </summary>
    public class UiCardModel : UiCommon
    {
        public UiTabButtonEx btnModel;
        public UiTabButtonEx btnFigure;

        public UnityEngine.GameObject uiCard3DMode;
        public UnityEngine.GameObject uiCard2DMode;
        public UnityEngine.GameObject noActiveMode;
        // Use this for initialization
        void Start()
        {
            btnModel.Initlize(UiCardData.CardModelType.SpineModel, this);
            btnFigure.Initlize(UiCardData.CardModelType.CardPainting, this);
        }

        /// <summary>
        /// Reads UiCardData.me.card, which must be set. For example, a normal card with SpineModel
        /// shows only the 3D view, while a card in any other state shows only the not-active view.
        /// </summary>
        public override void ChangeSubType(int type, bool bChangeSubType = false)
        {
            base.ChangeSubType(type, bChangeSubType);
            uiCard3DMode.gameObject.SetActive(UiCardData.CardModelType.SpineModel == (UiCardData.CardModelType)type
                && (UiCardData.me.card.card.State == Shared.CardState.CardNomal || UiCardData.me.card.card.State == Shared.CardState.CardSell));
            uiCard2DMode.gameObject.SetActive(UiCardData.CardModelType.CardPainting == (UiCardData.CardModelType)type
                && (UiCardData.me.card.card.State == Shared.CardState.CardNomal || UiCardData.me.card.card.State == Shared.CardState.CardSell));
            noActiveMode.gameObject.SetActive(!(UiCardData.me.card.card.State == Shared.CardState.CardNomal || UiCardData.me.card.card.State == Shared.CardState.CardSell));
        }

    }
}
