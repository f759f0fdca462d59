/*
 * Lists battle-result scene targets. NULL is 0 and so is the default value, and the
 * Battle_Result_To_ members run from 1 to 15 in declaration order, with ThousandLayersTower at 15.
 */
namespace EnumType
{
    public enum SceneTypeEnum
    {
        NULL,
        Battle_Result_To_Default,
        Battle_Result_To_Crusade,
        Battle_Result_To_Arena,
        Battle_Result_To_Trial,
        Battle_Result_To_Trian,
        Battle_Result_To_GodAnimal,
        Battle_Result_To_SeawayLand,
        Battle_Result_To_SeawayShip,
        Battle_Result_To_KOF,
        Battle_Result_To_ArenaReplay,
        Battle_Result_To_SeaWayMainReplay,
        Battle_Result_To_SeaWayIslandReplay,
        Battle_Result_To_LabourIns,
        Battle_Result_To_WorldBoss,
        Battle_Result_To_ThousandLayersTower,
    }
}
