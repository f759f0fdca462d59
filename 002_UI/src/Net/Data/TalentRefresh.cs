namespace Net.Data
{
    /// <summary>
    /// The reply to a talent refresh (ACK_PURSUIT_SKILLS): the card's new pursuit skill ids.
    /// </summary>
    public class TalentRefresh : NetMsg
    {
        public int[] Values { get; set; }
    }
}
