/*
 * Marks one upgrade tab: Init stores its tag and child objects, and UpdateState shows both
 * children only while the god data's showTag equals that tag.
 */
using DataMgr;
using UnityEngine;
using UI;
public class GodUpTypeItem : MonoBehaviour {
    GameObject selectObj;
    GameObject jianTou;
    GodTag curTag;
  
    public void Init(GodTag tag)
    {
        curTag = tag;
        selectObj = PanelTools.Find(gameObject, "Select");
        jianTou = PanelTools.Find(gameObject, "JianTou");
    }
    public void UpdateState()
    {
        selectObj.SetActive(DataManager.getGodData().showTag == curTag);
        jianTou.SetActive(DataManager.getGodData().showTag == curTag);
    }
}
