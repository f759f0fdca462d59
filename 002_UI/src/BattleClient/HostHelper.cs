using BattleInterface;

namespace BattleClient
{
    /// <summary>
    /// What the client gives the battle library (GetHost.Get().Init): a client host whose
    /// callbacks read the client's tables (DataConvert1 turns the rows into the library's data),
    /// whose skill scripts come from ExpGroupSetMgr (the same cached files the client's own
    /// ExpGroupSet parses), and whose log goes to Debuger.
    /// </summary>
    public static class HostHelper
    {
        /// <summary>
        /// A new InitData each call; the debug tools change hostType, debug and the log callbacks
        /// on it before Init.
        /// </summary>
        public static InitData DefaultInitData()
        {
            InitData initData = new InitData();
            initData.hostType = HostType.Client;
            initData.debug = Singleton<BattleClient>.me.HostDebug;
            initData.log = Singleton<BattleClient>.me.HostLog;

            initData.GetRoleData = DataConvert1.GetRoleData;
            initData.GetSkillData = DataConvert1.GetSkillData;
            initData.GetPassiveSkillData = DataConvert1.GetPassiveSkillData;
            initData.GetPursuitSkillData = DataConvert1.GetPursuritSkillData;
            initData.GetBuffData = DataConvert1.GetBuffData;
            initData.GetOccData = DataConvert1.GetOccData;
            initData.GetMonsterGroupData = DataConvert1.GetMonsterGroupData;
            initData.GetExpString = ExpGroupSetMgr.me.GetFileContent;

            initData.Log = message => Debuger.Log(message);
            initData.LogWarning = message => Debuger.LogWarning(message);
            initData.LogError = message => Debuger.LogError(message);
            initData.Serialize = obj => Net.MsgJson.JsonSerializeObject(obj);
            return initData;
        }
    }
}
