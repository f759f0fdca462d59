/*
 * Message wrapping one LoveHouse under the NetMsg base.
 */
namespace Net.Data
{
    public class LoveSettleTime : NetMsg
    {
        public LoveSettleTime() { }
        public LoveHouse House { get; set; }
    }
}
