/*
 * Holds one saved output record: its OutType and string content.
 */
using BattleClient;
using BattleInterface;

namespace BattleClient
{
    public class OutSaveBase
    {
        public OutType eOutType;
        public string strContent;
    }
}
