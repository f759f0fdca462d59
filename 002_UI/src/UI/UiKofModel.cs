using UnityEngine;

/// <summary>
/// One fighter's model on the tournament lineup screen, shown under this object and playing its
/// idle loop. SwitchModel loads another hero's model in place of the one shown (the same name
/// again changes nothing).
/// </summary>
public class UiKofModel : UiCommon
{
    GameObject model;
    string mModelName;

    public void SwitchModel(string modelName)
    {
        if (modelName == mModelName)
        {
            return;
        }
        mModelName = modelName;
        if (model != null)
        {
            Destroy(model);
            model = null;
        }
        ModelObjectInfo objInfo = new ModelObjectInfo();
        objInfo.vecPos = Vector3.zero;
        objInfo.vecScale = Vector3.one;
        objInfo.fAngle = 0f;
        objInfo.tranParent = transform;
        objInfo.strModelName = modelName;

        ActorModelInfo actorModelInfo = new ActorModelInfo();
        actorModelInfo.objectInfo = objInfo;
        actorModelInfo.callBack = CreateModelObject;
        ActorResMgr.me.LoadActorModel(modelName, actorModelInfo);
    }

    /// <summary>
    /// A load that arrives after another model was asked for is dropped.
    /// </summary>
    void CreateModelObject(GameObject objPreb, ModelObjectInfo objectInfo)
    {
        if (objectInfo.strModelName != mModelName || objPreb == null)
        {
            return;
        }
        model = GameObject.Instantiate(objPreb) as GameObject;
        model.name = objectInfo.strModelName;
        model.transform.parent = objectInfo.tranParent;
        model.transform.localPosition = objectInfo.vecPos;
        model.transform.localRotation = Quaternion.Euler(0f, objectInfo.fAngle, 0f);
        model.transform.localScale = objectInfo.vecScale;
        ParameterDef.SetChildLayer(model.transform, gameObject.layer);
        model.AddComponent<LoopAnimation>().m_state = "idle";
    }
}
