// Net.Convert would make a plain Convert ambiguous in every file that has both "using System;" and
// "using Net;". An alias wins over using-namespace imports, so a plain Convert stays System.Convert
// everywhere and the message-id helper below is always called as Net.Convert.
global using Convert = System.Convert;

namespace Net
{
    /// <summary>
    /// Message-id conversion. MsgData.MsgId carries the id as the MsgId enum's number (the same
    /// value System.Convert.ToInt32 gives for it), so this returns that number.
    /// </summary>
    public static class Convert
    {
        public static int MsgId2Int(MsgId id)
        {
            return (int)id;
        }
    }
}
