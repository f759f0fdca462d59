/*
 * Stage objects and background image id for a chapter map prefab.
 */
using UnityEngine;

/// 副本地图数据 
public class UiInstanceGroup : MonoBehaviour
{
    public GameObject[] InstanceGroup;
    public string ImgId;
}
