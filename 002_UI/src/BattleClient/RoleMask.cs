/*
 * Bit values for a role's state, each a separate bit: 1, 2 and 4.
 */
using BattleHost;
using UnityEngine;
using BattleX;

namespace BattleClient
{
    public enum RoleMask
    {
        ShowBuffEffect = 1,
        BigSkillInQueue = 2,
        ModelVisible=4,
    }
}
