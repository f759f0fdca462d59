using System.Collections.Generic;
using Net.Data;

namespace Net
{
    /// <summary>
    /// The handlers that every server reply passes through before the caller's own handler: one
    /// MsgDataTrigger per message id, given the message body. Load (called once by Game.Start)
    /// puts in the client-wide ones: the login record starts the player data (UserData), an error
    /// goes to ErrorManager, and coin and diamond changes update the player's totals.
    /// </summary>
    public static class DataTrigger
    {
        static readonly Dictionary<int, MsgDataTrigger> s_triggers = new Dictionary<int, MsgDataTrigger>();

        public static void Load()
        {
            s_triggers.Clear();
            Add(MsgId.ACK_LOGIN, OnLogin);
            Add(MsgId.ACK_ERROR, OnError);
            Add(MsgId.ACK_COIN, OnCoin);
            Add(MsgId.ACK_DIAMOND, OnDiamond);
        }

        public static void Add(MsgId id, MsgDataTrigger trigger)
        {
            s_triggers[Net.Convert.MsgId2Int(id)] = trigger;
        }

        /// <summary>
        /// Runs the handler of the message's id, if there is one.
        /// </summary>
        public static void Trigger(MsgData message)
        {
            MsgDataTrigger trigger;
            if (s_triggers.TryGetValue(message.MsgId, out trigger))
            {
                trigger(message.Data);
            }
        }

        static void OnLogin(string json)
        {
            HttpMgr.me.StartCoroutine(Singleton<Client.Data.UserData>.me.initialize(json));
        }

        static void OnError(string json)
        {
            Singleton<ErrorManager>.me.ErrorDistributionHandler(MsgJson.JsonDeserializeObject<Error>(json));
        }

        static void OnCoin(string json)
        {
            Singleton<Client.Data.UserData>.me.player.Coin = MsgJson.JsonDeserializeObject<Coin>(json).Value;
        }

        static void OnDiamond(string json)
        {
            Singleton<Client.Data.UserData>.me.player.Diamond = MsgJson.JsonDeserializeObject<Diamond>(json).Value;
        }
    }
}
