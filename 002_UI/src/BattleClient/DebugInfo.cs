/*
 * Holds debug toggles for stat fields and display options, plus a role index and two float
 * offsets. Serializable lets Unity store and edit it as a field.
 */
using UnityEngine;
using System;

namespace BattleClient
{
    [Serializable]
    public class DebugInfo
    {
        /// <summary>
        /// ShowAll is the only field that starts true; every other field starts false or zero.
        /// </summary>
        public bool ShowAll = true;
        public bool Skip20Round;
        public bool DebugUi;
        public bool DebugFloatEffect;
        public bool Hp;
        public bool Mp;
        public bool Ap;
        public bool Sp;
        public bool Dpp;
        public bool Dmp;
        public bool Tp;
        public bool Dtp;
        public bool Cp;
        public bool Dcp;
        public bool MaxHp;
        public bool MaxMp;
        public bool Buffs;
        public bool ForceSkill;
        public int ShowRoleIndex;
        public bool BuffIcon;
        public bool BuffID;
        public float OffsetX;
        public float OffsetY;
    }
}
