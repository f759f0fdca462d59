namespace Shared
{
    /// <summary>
    /// State of an owned card (Card.State): an active card, or one put up for sale; other states
    /// show the card as not active.
    /// </summary>
    public enum CardState
    {
        CardNomal = 0,  // 正常
        CardSell = 1,   // 出售中
    }
}
