namespace UI
{
    /// <summary>
    /// The currency of a shop item (Net.Data.ShopItem.Currency).
    /// </summary>
    public enum ShopCurrencyTabEnum
    {
        /// <summary>
        /// The points of the shop's own play mode; the arena shop checks the same code 3 for its
        /// arena points.
        /// </summary>
        CARDSCORE = 3,
    }
}
