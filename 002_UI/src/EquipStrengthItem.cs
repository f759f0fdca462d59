/*
 * Holds one equipment piece and a flag saying whether it is selected.
 */
using Client.Data;
using UnityEngine;
using UI;

public class EquipStrengthItem  {
    public Equip EQUIP;
    public bool isSelect;
    public EquipStrengthItem()
    {
    }
}
