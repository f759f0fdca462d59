/*
 * Row data holder with label and button references plus a teamLevel value, all assigned
 * externally.
 */
using UnityEngine;
using Client.Data;
using DataMgr;
using UI;

public class UiGrowthItem : MonoBehaviour
{
    public UILabel title;
    public UILabel level;
    public UILabel diamonds;
    public GameObject LingQuButton;
    public GameObject CannotLingQu;
    public GameObject HasLingQu;
    public int teamLevel;
}
