using System.Collections.Generic;
using Net;

namespace Client.Data
{
    /// <summary>
    /// The skill combos: the Combo table rows marked open when the player has set them off
    /// (Player.Battle.BattleBytes holds one bit per combo id), and the report of a combo set off
    /// in battle, for which the server sends the combo's reward by mail.
    /// </summary>
    public class UiComboData
    {
        public void Init()
        {
        }

        public List<ComboData> GetComboList()
        {
            List<ComboData> list = Singleton<Table<ComboData>>.me.GetAllDataList();
            Bit.BitSet found = Singleton<UserData>.me.player.Battle.BattleBytes;
            for (int i = 0; i < list.Count; i++)
            {
                list[i].IsOpen = found != null && found.Get(list[i].Id);
            }
            return list;
        }

        public void SendGetMailMsg(int comboId)
        {
            SingletonMonoBehaviourNoCreate<HttpMgr>.me.SendMsg("battle/combo", null, true, UrlParam.GenParams("id", comboId));
        }
    }
}
