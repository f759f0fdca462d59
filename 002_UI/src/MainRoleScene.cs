/*
 * Places models of the player's formation cards into the child slots "role0", "role1" and so on,
 * and toggles a set of scene objects. UpdateRole destroys the models from the previous call and
 * walks six formation entries. It requests each model from ActorResMgr with CreateModelOjbect as
 * the callback. The callback instantiates the prefab under its slot, records it for the next
 * clear, and adds MainRoleData and a BoxCollider so the model reacts to taps. Awake must run
 * before UpdateRole, because it creates the list.
 */
using UnityEngine;
using System.Collections.Generic;
using UI;
using Client.Data;
using DataMgr;

public class MainRoleScene : MonoBehaviour {
	public GameObject[] aSceneObjects;
    private List<GameObject> CreatGameObj;
    private int index;

    void Awake()
    {
        CreatGameObj = new List<GameObject>();
    }

    public void UpdateRole()
    {
        // Models from the previous formation are destroyed and forgotten, so repeated calls don't
        // stack copies in the slots.
        PanelTools.DestroyGameObject(CreatGameObj);
        CreatGameObj.Clear();
        index = 0;
        // Slots fill in order and skip empty entries. With Embattle {5, 0, 7, ...}, card 5 goes to
        // "role0" and card 7 to "role1", because index advances only for a loaded card.
        for (int i = 0; i < 6; i++)
        {
            int id = Singleton<UserData>.me.player.Embattle[i];
            if (id != 0 && (Singleton<UserData>.me.player.Cards.ContainsKey(id)))
            {
                Card card = Singleton<CardList>.me.GetSingleCard(id);
                string modelName = card.GetModelName();
                LoadModel(modelName, transform.FindChild("role"+index),card.data.Id);                
                index++;
            }
        }        
    }

    void LoadModel(string modelName, Transform trans,int id)
    {
        ModelObjectInfo objectInfo = new ModelObjectInfo();
        objectInfo.vecPos = Vector3.zero;
        objectInfo.vecScale = Vector3.one;
        objectInfo.fAngle = 0.0f;
        //设置M模型名称
	    objectInfo.strModelName = modelName;
        objectInfo.iID = id;
        objectInfo.tranParent = trans;

        ActorModelInfo actorInfo = new ActorModelInfo();
        actorInfo.objectInfo = objectInfo;
        // The callback receives this objectInfo back, which is how the parent slot and the card id
        // reach CreateModelOjbect.
        actorInfo.callBack = CreateModelOjbect;

        ActorResMgr.me.LoadActorModel(modelName, actorInfo);
    }

    void CreateModelOjbect(GameObject objPreb, ModelObjectInfo objectInfo)
    {
        GameObject objNew = (GameObject)GameObject.Instantiate(objPreb);
        CreatGameObj.Add(objNew);
        if (!objNew.activeSelf)
            objNew.SetActive(true);

        objNew.name = objectInfo.strModelName;
        // The prefab is reparented and its local transform is reset, so it sits exactly at the
        // slot whatever vecPos held.
        objNew.transform.parent = objectInfo.tranParent;
        objNew.transform.localScale = Vector3.one;
        objNew.transform.localPosition = new Vector3(0, 0, 0);
        objNew.transform.localRotation = Quaternion.identity;
        objNew.AddComponent<GotoPlay>();
        MainRoleData data = objNew.AddComponent<MainRoleData>();
        data.Id = objectInfo.iID;
        // A height of 2 centred at 0.5 spans local y from -0.5 to 1.5 in a 0.5-wide column.
        // MainRoleData's raycast and OnMouseDown hit this collider.
        BoxCollider box = objNew.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 0.5f, 0);
        box.size = new Vector3(0.5f, 2, 0.5f);
    }

	public void SetMainSceneShow(bool bShow)
	{
		// Null entries are skipped silently; only a null array logs a warning.
		if (aSceneObjects != null) {
			for (int i = 0; i < aSceneObjects.Length; i++) {
				if (aSceneObjects [i] != null) {
					aSceneObjects [i].SetActive (bShow);
				}
			}
		} else {
			Debuger.LogWarning ("SetMainSceneShow: Warning aSceneObjects is Null!");
		}

	}
}
