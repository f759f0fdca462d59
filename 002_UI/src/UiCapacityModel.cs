/*
 * Renders a model through caModelCamera into a 128x128 RenderTexture that a UITexture displays,
 * and overlays markers on it. Init passes data to the CapacityGraphics on trModelAnchor and takes
 * its vertex positions. It projects each vertex through the camera into pixel coordinates centred
 * on the texture and places a dot sprite there. Line sprites are then positioned, sized and
 * rotated between fixed pairs of vertices. Markers live under a SkillPointParent child and are
 * found by name, created from Resources prefabs only when missing, so repeated Init calls
 * reposition them; Awake must run first so that rtModelTexture exists.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class UiCapacityModel : UiCommon
{
    public Transform trModelAnchor;
    public UITexture txModelTexture;      
    public Camera caModelCamera;
    public Camera caEffectCamera;         
    /// <summary>
    /// Created once in Awake and shared by the output of caModelCamera, by txModelTexture and by
    /// any texture passed to SetTexture.
    /// </summary>
    private RenderTexture rtModelTexture;
    private List<string> listAnims = new List<string>();
    
    public void Awake()
    {
        // The null check stops a second Awake from creating another RenderTexture.
        if (null == rtModelTexture)
        {
            // 128 by 128 with an 8-bit depth buffer; ShowVerticesPos derives its centre offset
            // from this width.
            rtModelTexture = new RenderTexture(128, 128, 8);
            caModelCamera.targetTexture = rtModelTexture;
            caModelCamera.fieldOfView = 30.0f;

            // Requires a child named Camera; each of its direct children is moved to layer 9.
            Transform tranCamera = gameObject.transform.Find("Camera");
            for (int idx = 0; idx < tranCamera.transform.childCount; ++idx)
            {
                tranCamera.GetChild(idx).gameObject.layer = 9;
            }

            if (txModelTexture != null) txModelTexture.mainTexture = rtModelTexture;            
        }
    }

    public void Init(int[] datas)
    {
        CapacityGraphics graphicsParent = trModelAnchor.GetComponent<CapacityGraphics>();
        graphicsParent.InitGraphics(datas);

        // Requires a CapacityGraphics on trModelAnchor. The returned list needs at least eight
        // entries, because ShowBaiDianLine reads indices 0 to 7.
        ShowVerticesPos(graphicsParent.GetVerticesPos());
    }

    public void SetTexture(UITexture tex)
    {
        tex.mainTexture = rtModelTexture;
    }

    private void ShowVerticesPos(List<Vector3> listVerticesPos)
    {
        Transform tranTexture = txModelTexture.gameObject.transform;
        // Half the texture width is used as the offset on both axes, which is the centre only
        // because the texture is square: a screen point of (64, 64) maps to local (0, 0).
        float fWth = (float)rtModelTexture.width / 2.0f;

        string strSkillPointParent = "SkillPointParent";
        Transform tranSkillPointParent = transform.FindChild(strSkillPointParent);
        if (tranSkillPointParent == null)
        {
            GameObject skillPointParent = new GameObject(strSkillPointParent);
            tranSkillPointParent = skillPointParent.transform;
            tranSkillPointParent.parent = gameObject.transform;
        }
        // Copying the texture's local position and scale makes marker coordinates line up with the
        // texture's pixels.
        tranSkillPointParent.localPosition = tranTexture.localPosition;
        tranSkillPointParent.localRotation = Quaternion.identity;
        tranSkillPointParent.localScale = tranTexture.localScale;

        List<Vector3> listLocolScreenPos = new List<Vector3>();           
        for (int idx = 0; idx < listVerticesPos.Count; ++idx )
        {
            // Because the camera targets rtModelTexture, the resulting screen point is in that
            // texture's pixel space.
            Vector3 vecScreenPos = caModelCamera.WorldToScreenPoint(listVerticesPos[idx]);

            string strSkillPoint = "SkillPoint" + idx;
            Transform tranSkillPoint = tranSkillPointParent.FindChild(strSkillPoint);
            if (tranSkillPoint == null)
            {
                GameObject skillPiont = new GameObject(strSkillPoint);
                tranSkillPoint = skillPiont.transform;
                tranSkillPoint.parent = tranSkillPointParent;
            }
            Vector3 vecLocalPos = Vector3.zero;
            vecLocalPos.x = vecScreenPos.x - fWth;
            vecLocalPos.y = vecScreenPos.y - fWth;
            tranSkillPoint.localPosition = vecLocalPos;
            tranSkillPoint.localRotation = Quaternion.identity;
            tranSkillPoint.localScale = Vector3.one;

            AddBaiDian(tranSkillPoint);

            listLocolScreenPos.Add(vecLocalPos);
        }

        ShowBaiDianLine(listLocolScreenPos, tranSkillPointParent);
    }

    private void AddBaiDian(Transform tranSkillPoint)
    {
        string strBaiDian = "BaiDian";
        Transform tranBaiDian = tranSkillPoint.FindChild(strBaiDian);
        if (tranBaiDian == null)
        {
            GameObject obj = Resources.Load("UIPrefab/UiCard/BaiDian") as GameObject;
            GameObject baiDian = UnityEngine.Object.Instantiate(obj) as GameObject; 
            baiDian.name = strBaiDian;
            tranBaiDian = baiDian.transform;
            tranBaiDian.parent = tranSkillPoint;
        }
        tranBaiDian.localPosition = Vector3.zero;
        tranBaiDian.localRotation = Quaternion.identity;
        // Dots get depth texture+2 and lines texture+1, so dots draw above lines and both draw
        // above the model texture.
        tranBaiDian.localScale = Vector3.one * 0.3f;

        UISprite ui = tranBaiDian.GetComponent<UISprite>();
        ui.depth = txModelTexture.depth + 2;
    }

    private void ShowBaiDianLine(List<Vector3> listLinePoint,Transform tranSkillPointParent)
    {
        // Each call joins two projected vertices by index and passes its own line index, so the
        // objects named BaiDianXian0 to BaiDianXian8 are reused on later calls.
        ShowBaiDianLinePoint(listLinePoint[0], listLinePoint[1], tranSkillPointParent, 0);
        ShowBaiDianLinePoint(listLinePoint[1], listLinePoint[3], tranSkillPointParent, 1);
        ShowBaiDianLinePoint(listLinePoint[3], listLinePoint[4], tranSkillPointParent, 2);
        ShowBaiDianLinePoint(listLinePoint[3], listLinePoint[4], tranSkillPointParent, 3);
        ShowBaiDianLinePoint(listLinePoint[4], listLinePoint[7], tranSkillPointParent, 4);
        ShowBaiDianLinePoint(listLinePoint[7], listLinePoint[6], tranSkillPointParent, 5);
        ShowBaiDianLinePoint(listLinePoint[6], listLinePoint[5], tranSkillPointParent, 6);
        ShowBaiDianLinePoint(listLinePoint[5], listLinePoint[2], tranSkillPointParent, 7);
        ShowBaiDianLinePoint(listLinePoint[2], listLinePoint[0], tranSkillPointParent, 8);
    }

    private void ShowBaiDianLinePoint(Vector3 vecPointA, Vector3 vecPointB, Transform tranSkillPointParent, int iIndex)
    {
        string strBaiDianXian = "BaiDianXian" + iIndex;
        Transform tranBaiDian = tranSkillPointParent.FindChild(strBaiDianXian);
        if (tranBaiDian == null) 
        {
            GameObject obj = Resources.Load("UIPrefab/UiCard/BaiDianXian") as GameObject;
            GameObject baiDian = UnityEngine.Object.Instantiate(obj) as GameObject;
            baiDian.name = strBaiDianXian;
            tranBaiDian = baiDian.transform;
            tranBaiDian.parent = tranSkillPointParent;
        }
        // The sprite is centred on the segment's midpoint, so only its length and angle matter,
        // not which end is A.
        tranBaiDian.localPosition = (vecPointA + vecPointB) / 2.0f;
        tranBaiDian.localRotation = Quaternion.identity;
        tranBaiDian.localScale = Vector3.one;

        UISprite ui = tranBaiDian.GetComponent<UISprite>();
        ui.depth = txModelTexture.depth + 1;

         // Width is the segment length truncated to whole pixels: from (0,0) to (3,4) it is 5.
         float fLength = Vector3.Distance(vecPointA, vecPointB);
         ui.width = (int)fLength;
         ui.height = 1;

         float fAngle = 0.0f;
         // Atan of the slope gives -90 to 90 degrees; for example, (0,0) to (10,10) gives 45.
         // Segments whose x values differ by 0.001 or less are set to 90, which avoids dividing by
         // zero.
         if (Mathf.Abs(vecPointB.x - vecPointA.x) > 0.001f)
         {
             fAngle = Mathf.Atan((vecPointB.y - vecPointA.y) / (vecPointB.x - vecPointA.x)) * Mathf.Rad2Deg;
         }
         else
         {
             fAngle = Mathf.Rad2Deg * (Mathf.PI / 2.0f);  
         }
         tranBaiDian.localRotation = Quaternion.Euler(0f, 0f, fAngle);
    }
}
