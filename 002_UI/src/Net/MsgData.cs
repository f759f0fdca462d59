namespace Net
{
    /// <summary>
    /// One message of a server reply: its id (a MsgId number, see Net.Convert.MsgId2Int) and its
    /// body as JSON text, which the receiver reads with MsgJson.JsonDeserializeObject.
    /// </summary>
    public class MsgData
    {
        public int MsgId { get; set; }
        public string Data { get; set; }
    }
}
