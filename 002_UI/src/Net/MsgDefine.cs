namespace Net
{
    /// <summary>
    /// Names that some screens use for the message ids of their replies; each equals its MsgId.
    /// </summary>
    public enum MsgDefine
    {
        /// <summary>
        /// The upgraded piece (NewEquip).
        /// </summary>
        EquipResult = MsgId.ACK_NEW_EQUIP,
        /// <summary>
        /// The gain of each level of an upgrade (EquipValue).
        /// </summary>
        EquipValue = MsgId.ACK_EQUIP_AGG_LEVELS,
    }

    public enum MSGID
    {
        /// <summary>
        /// A thousand-layer tower buff bought (TowerBuff).
        /// </summary>
        TowerBuyBuff = MsgId.ACK_TOWER_BUFF,
    }
}
