/*
 * One action from Battle.GetShot: role index, skill index (0 when automatic) and whether it was
 * manual.
 */
using BattleInterface;
namespace BattleHost
{
    class ShotData
    {
        public int roleidx;
        public int skillidx;
        public bool isManual;
    }
}
