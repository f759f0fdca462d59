using Client.Data;

namespace UI
{
    /// <summary>
    /// What PanelManage.BeginShow opens the card overview on: the card, and the screen it was
    /// opened from.
    /// </summary>
    public class CardOvewData
    {
        public Card card;
        public PanelFromType fromType;

        public CardOvewData(Card card, PanelFromType fromType)
        {
            this.card = card;
            this.fromType = fromType;
        }
    }
}
