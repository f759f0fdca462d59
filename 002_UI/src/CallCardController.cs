/*
 * Handles clicks on a card object while the pointer is not over the NGUI UI. In the editor, a left
 * click is raycast from Camera.main. When it hits this object, a controller with id 0 plays
 * m_clipName on m_animator, registers itself with that object's CallCardAnimationEvent and enables
 * the camera controller. Any other id unregisters, disables the controller and resets the camera
 * rotation. On other platforms, each touch that began is raycast from GameData's main camera, and
 * the loop stops at the first hit.
 */
using UnityEngine;

public class CallCardController : MonoBehaviour
{
    public int id;
    public GameObject m_animator;
    public string m_clipName;
    public GameObject m_camera;

    private void Start()
    {
    }

    public void callback()
    {
        UnityEngine.Debug.Log("callback");
    }

    private void Update()
    {
        if (!UICamera.isOverUI)
        {
            if ((Application.platform == RuntimePlatform.WindowsEditor) || (Application.platform == RuntimePlatform.OSXEditor))
            {
                if (Input.GetMouseButtonDown(0))
                {
                    RaycastHit hit2;
                    Ray ray2 = Camera.main.ScreenPointToRay(Input.mousePosition);
                    // The hit must be this object's own collider, so clicks on other cards are
                    // ignored by this instance.
                    if (Physics.Raycast(ray2, out hit2) && (hit2.collider.gameObject == base.gameObject))
                    {
                        if (this.id == 0)
                        {
                            m_animator.GetComponent<Animation>().Play(m_clipName);
                            m_animator.GetComponent<CallCardAnimationEvent>().m_callCardCtl = this;
                            m_camera.GetComponent<CameraController>().enabled = true;
                            UnityEngine.Debug.Log("1");
                        }
                        else
                        {
                            UnityEngine.Debug.Log("2");
                            m_animator.GetComponent<CallCardAnimationEvent>().m_callCardCtl = null;
                            m_camera.GetComponent<CameraController>().enabled = false;
                            Quaternion localRotation = m_camera.transform.localRotation;
                            m_camera.transform.localRotation = new Quaternion(0f, 180f, 0f, localRotation.w);
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    if (Input.GetTouch(i).phase == TouchPhase.Began)
                    {
                        // The touch path uses GameData's camera, not the Camera.main used in the
                        // editor branch.
                        Camera mainCamera = GameData.Ins.m_mainCamera;
                        Ray ray = mainCamera.ScreenPointToRay(Input.GetTouch(i).position);
                        RaycastHit hit;
                        if (Physics.Raycast(ray, out hit))
                        {
                            break;
                        }
                    }
                }
            }
        }
    }
}
