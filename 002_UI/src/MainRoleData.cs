/*
 * Makes a spawned role model react to a click or tap by playing one of its "win", "attack" or
 * "behit" clips at random and showing a speech bubble above it. Awake collects the clip names
 * once. In the editor a mouse click starts the reaction; on other platforms each new touch is
 * raycast. Both paths end in ProcessAnim.
 */
using UnityEngine;
using System.Collections.Generic;
using UI;

class MainRoleData : MonoBehaviour
{
    public int Id;

    private List<string> anims;
    void Awake()
    {
        anims = new List<string>();
        // Enumerating the Animation component yields its AnimationState entries, so the list holds
        // only those of the three clips this model really has.
        foreach (AnimationState state in gameObject.GetComponent<Animation>())
        {
            if (state.name.CompareTo("win") == 0 || state.name.CompareTo("attack") == 0 || state.name.CompareTo("behit") == 0)
            {
                anims.Add(state.name);
            }
        }
    }

    void OnMouseDown()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor )
        {
            ProcessAnim();
        }
    }

    void Update()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor )
        {
            return;
        }

        for (int i = 0; i < Input.touchCount; i++)
        {
            if (Input.GetTouch(i).phase == TouchPhase.Began)
            {
                Camera cam = GameData.Ins.m_mainCamera;
                Ray ray = cam.ScreenPointToRay(Input.GetTouch(i).position);
                RaycastHit hitInfo;
                // Only the first new touch whose ray hits any collider is considered; the loop
                // breaks even when that collider belongs to another object.
                if (Physics.Raycast(ray, out hitInfo))
                {
                    if (hitInfo.collider.gameObject == gameObject)
                    {
                        ProcessAnim();
                    }
                    break;
                }
            }
        }
    }

    void ProcessAnim()
    {
        if (UICamera.isOverUI)
        {
            return;
        }

        Animation anim = gameObject.GetComponent<Animation>();
        if (anim == null)
        {
            return;
        }

        // A new clip starts only when nothing plays or "idle" is playing, so taps during win,
        // attack or behit are ignored.
        if (anim.isPlaying && !anim.IsPlaying("idle"))
        {
            return;
        }

        // The same random index picks the clip and is passed to ShowAirBubble along with the role
        // Id.
        int ind = Random.Range(0, anims.Count);
        anim.Play(anims[ind]);
        var panel = PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel);
        panel.ShowAirBubble(Id,ind,gameObject.transform.FindChild("w_top").transform.position);
    }
}
