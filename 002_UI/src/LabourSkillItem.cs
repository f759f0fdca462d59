/*
 * Holds one skill row's widget references, including two buttons, a progress slider with its label
 * and a max marker; it has no logic.
 */
using UnityEngine;
/// <summary>
/// 技能Item
/// </summary>
public class LabourSkillItem : MonoBehaviour
{
    public GameObject shengJiButton;
    public GameObject changeButton;
    public UILabel skillName;
    public UILabel dengJi;
    public UILabel miaoShu;
    public UISprite icon;
    public UILabel status;
    public UISlider sliderValue;
    public UILabel labelValue;
    public GameObject objMax;
   
}
