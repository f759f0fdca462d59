/*
 * Carries StartBattle's answer: whether the battle may start, plus a map of info flags keyed by
 * kind.
 */
using System.Collections.Generic;
namespace BattleInterface
{
    public class BattleStartInfo
    {
        // 是否能开始
        public bool canStart = true; 
        // 为0时是阵容信息，为1时是变招信息
        public Dictionary<int, bool> infos = new Dictionary<int, bool>();
    }
}
