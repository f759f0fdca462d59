/*
 * Pans the main camera sideways along the right vector stored at Init, driven by horizontal drags
 * inside the middle band of the screen, or by following a boat on the GreatRoute panel. A drag
 * sets a speed that ProcessOffsetUpdate eases to zero over one second while accumulating an offset
 * clamped to ±setLength. Once input stops near the edge, a linear rebound pulls the offset back by
 * up to 0.5 units. SetLength must run before Init or Reset for GreatRoute, because both read
 * setLength, and Update does nothing until Init has been called.
 */
using UnityEngine;
using UI;

public class SceneTouch : MonoBehaviour
{
    const float OFFSET_LENGTH = 4.3f;
    const float OFFSET_ADDITION_LENGTH = 0.5f;
    const float OFFSET_FINISH_TIME = 1.0f;
    const float OFFSET_REBOUND_TIME = 1.0f;
    const float OFFSET_GREAT_LENGTH = 94.0f;

    /// <summary>
    /// Camera position and right vector captured at Init; every later move is this position plus an
    /// offset along this vector.
    /// </summary>
    Vector3 m_vecInitPos = Vector3.zero;
    Vector3 m_vecInitDir = Vector3.zero;
    Rect m_rectMouseCtrl;
    public float m_fSensitivity = 6.0f;
    const int BASE_WIDTH = 1280;

    bool m_bStart = false;

    /// <summary>
    /// Public switch that, when false, stops all panning in Update.
    /// </summary>
    public bool boolen = true;

    //缓动值
    public float m_fInitOffset = 0.0f;
    float m_fOffsetSpeed = 0.0f;
    bool m_bOffsetStart = false;
	float m_fFinishElapseTime = 0.0f;
    /// <summary>
    /// Current camera offset along the stored right vector, kept within ±setLength by the easing
    /// step.
    /// </summary>
    public float m_fTotalOffset = 0.0f;

    //反弹值
    bool m_bReboundStart = false;
    float m_fReboundElapseTime = 0.0f;
    float m_fReboundTotalTime = 0.0f;
    float m_fReboundLength = 0.0f;
    /// <summary>
    /// Panning limit in both directions, assigned by SetLength.
    /// </summary>
    float setLength = 0;

    public GameObject boat;
    public UI.PanelID id;

	// Use this for initialization
	void Start () {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (m_bStart && IsCanShow() && boolen)
        {
            if (!UICamera.isOverUI)
            {
                if (Application.platform == RuntimePlatform.Android
                    || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    if (Input.touchCount > 0)
                    {
                        Touch touch = Input.GetTouch(0);
                        if (m_rectMouseCtrl.Contains(touch.position))
                        {
                            ProcessChange(touch.deltaPosition.x);


                            // Any moving touch stops following the boat, so a manual drag takes
                            // over.
                            if (touch.phase == TouchPhase.Moved)
                            {
                                boat = null;
                            }
                        }
                    }
                    else
                    {
                        if (boat != null && id == UI.PanelID.GreatRoute && GameData.Ins.m_mainCamera != null)
                        {
                            // The camera-to-boat x gap is fed in as a drag delta, clamped to ±5
                            // for touch (±3 for mouse below). A positive delta lowers the offset,
                            // and following stops once the gap is under one unit.
                            float offSetX = GameData.Ins.m_mainCamera.transform.position.x - boat.transform.position.x;
                            if (offSetX > 5f)
                            {
                                offSetX = 5;
                            }
                            if (offSetX < -5f)
                            {
                                offSetX = -5;
                            }
                            ProcessChange(offSetX);

                            if (Mathf.Abs(offSetX) < 1)
                            {
                                boat = null;
                            }
                        }
                    }
                }
                else
                {
                    if (Input.GetButton("Fire1"))
                    {
                        if (m_rectMouseCtrl.Contains(Input.mousePosition))
                        {
                            ProcessChange(Input.GetAxis("Mouse X"));

                            if (Mathf.Abs(Input.GetAxis("Mouse X")) > 0.001f)
                            {
                                boat = null;
                            }
                        }
                    }
                    else
                    {
                        if (boat != null && id == UI.PanelID.GreatRoute && GameData.Ins.m_mainCamera != null)
                        {
                            float offSetX = GameData.Ins.m_mainCamera.transform.position.x - boat.transform.position.x;
                            if (offSetX > 3f)
                            {
                                offSetX = 3;
                            }
                            if (offSetX < -3f)
                            {
                                offSetX = -3;
                            }
                            ProcessChange(offSetX);

                            if (Mathf.Abs(offSetX) < 1)
                            {
                                boat = null;
                            }
                        }
                    }
                }

                ProcessOffsetUpdate();
            }
            else
            {
                // Over UI, no drag is read, but boat following and easing still run.
                if (boat != null && id == UI.PanelID.GreatRoute && GameData.Ins.m_mainCamera != null)
                {
                    float offSetX = GameData.Ins.m_mainCamera.transform.position.x - boat.transform.position.x;
                    if (offSetX > 5f)
                    {
                        offSetX = 5;
                    }
                    if (offSetX < -5f)
                    {
                        offSetX = -5;
                    }
                    ProcessChange(offSetX);

                    ProcessOffsetUpdate();
                }
            }
        }
    }

    /// <summary>
    /// Deltas of 0.001 or less are ignored, which keeps the speed, and so the deceleration in
    /// ProcessOffsetUpdate, non-zero for a non-zero sensitivity. A valid delta restarts the
    /// one-second ease from the current offset and cancels any rebound.
    /// </summary>
    void ProcessChange(float fDeltaX)
    {
        float fOffsetSpeed =  fDeltaX * m_fSensitivity;

        fOffsetSpeed = fDeltaX * m_fSensitivity;
        if(Mathf.Abs(fDeltaX) <= 0.001f)
        {
            return;
        }

        if (PanelManage.me.IsVisiblePanelById(PanelID.MainPanel))
        {
            PanelManage.me.GetPanel<UiMain>(PanelID.MainPanel).HideAirBubble();
        }

        m_fInitOffset = m_fTotalOffset;
        m_bOffsetStart = true;
        m_fOffsetSpeed = fOffsetSpeed;
        m_fFinishElapseTime = 0.0f;

        m_bReboundStart = false;
        m_fReboundTotalTime = 0.0f;
    }

    void OnGUI()
    {
        bool bNeedDrawMouse = false;
        if (!bNeedDrawMouse)
        {
            return;
        }

        // Flips y because Input coordinates have their origin at the bottom-left while GUI
        // rectangles start at the top-left.
        Rect newRectMouseCtrl = new Rect(m_rectMouseCtrl.min.x, Screen.height - m_rectMouseCtrl.max.y, m_rectMouseCtrl.width, m_rectMouseCtrl.height);
        GUI.Box(newRectMouseCtrl, ".");
    }

    public void SetLength(PanelID panelid)
    {
        if (panelid== PanelID.GreatRoute)
        {
            // Scales sensitivity inversely with screen width: GreatRoute gives 50 at 1280 pixels
            // wide, and MainPanel gives 6 at 1280 and 4 at 1920.
            m_fSensitivity = 640.0f* 100 / Screen.width;
            setLength = OFFSET_GREAT_LENGTH;
        }
        if(panelid == PanelID.MainPanel)
        {
            setLength = OFFSET_LENGTH;
            m_fSensitivity = 6.0f* BASE_WIDTH / Screen.width;
        }

    }
    public void Init(PanelID panelid)
    {
        // The drag area spans the full width and the band from 20% to 80% of the screen height.
        m_rectMouseCtrl = new Rect(0.0f, Screen.height * 0.2f, Screen.width, Screen.height * 0.6f);
        m_bStart = true;
        
        if(panelid == PanelID.MainPanel)
        {
            id = PanelID.MainPanel;
            m_fInitOffset = 0.0f;
            m_fTotalOffset = 0.0f;
        }
        if (panelid == PanelID.GreatRoute)
        {
            id = PanelID.GreatRoute;
            m_fInitOffset = -setLength;
            m_fTotalOffset = -setLength;
        }

        Transform transCamera = GameData.Ins.m_mainCamera.transform;
        m_vecInitPos = transCamera.position;
        m_vecInitDir = transCamera.right;
        m_bOffsetStart = false;

        m_bReboundStart = false;
        m_fReboundTotalTime = 0.0f;

        // The camera is placed 0.6 units beyond the offset here, while later updates use the plain
        // offset.
        transCamera.position = m_vecInitPos + (m_fTotalOffset +0.6f )* m_vecInitDir;
    }

    public bool IsCanShow()
    {
        if (PanelManage.me.IsVisiblePanelById(PanelID.MainPanel) || PanelManage.me.IsVisiblePanelById(PanelID.GreatRoute))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Stops panning when the camera is gone; otherwise it returns the camera to the stored start
    /// position and resets the offsets for the given panel.
    /// </summary>
    public void Reset(PanelID panelid)
    {
        if(GameData.Ins.m_mainCamera == null)
        {
            m_bStart = false;
        }

        if(m_bStart)
        {
            Transform transCamera = GameData.Ins.m_mainCamera.transform;
            transCamera.position = m_vecInitPos;
            m_fReboundTotalTime = 0.0f;
            m_bOffsetStart = false;
            m_bReboundStart = false;
            if (panelid == PanelID.MainPanel)
            {
                m_fInitOffset = 0.0f;
                m_fTotalOffset = 0.0f;
            }
            if (panelid == PanelID.GreatRoute)
            {
                m_fInitOffset = -setLength;
                m_fTotalOffset = -setLength;
            }
        }
    }

    /// <summary>
    /// Constant deceleration a = S/T brings speed S to zero in T = 1 second, and the distance comes
    /// from v² − S² = 2ax. Example: for S = 10, a = 10; at t = 0.5 the speed is 5 and the offset is
    /// (25 − 100) / 20 = −3.75, and at t = 1 it is −5. A positive speed therefore lowers the offset
    /// by S·T/2 in total. Hitting ±setLength clamps the offset and ends the ease early.
    /// </summary>
    private void ProcessOffsetUpdate()
    {
        if (m_bOffsetStart)
        {
            m_fFinishElapseTime += Time.deltaTime;
            if (m_fFinishElapseTime >= OFFSET_FINISH_TIME)
            {
                m_fFinishElapseTime = OFFSET_FINISH_TIME;
                m_bOffsetStart = false;
            }

            float fAcceleration = m_fOffsetSpeed / OFFSET_FINISH_TIME;
            float fFromSpeed = m_fOffsetSpeed - fAcceleration * m_fFinishElapseTime;

            /**
             * v * v - v0 * v0 = 2ax
             */
            float fMoveOffset = ((fFromSpeed * fFromSpeed) - (m_fOffsetSpeed * m_fOffsetSpeed)) / (2 * fAcceleration);
            m_fTotalOffset = m_fInitOffset + fMoveOffset;
            if(Mathf.Abs(m_fTotalOffset) > setLength)
            {
                if(m_fTotalOffset > 0)
                {
                    m_fTotalOffset = setLength;
                }
                else
                {
                    m_fTotalOffset = -setLength;
                }

                m_bOffsetStart = false;
            }

            if (GameData.Ins.m_mainCamera == null)
            {
                return;
            }

            Transform transCamera = GameData.Ins.m_mainCamera.transform;
            transCamera.position = m_vecInitPos + m_fTotalOffset * m_vecInitDir;

            if(!m_bOffsetStart)
            {
                m_fInitOffset = m_fTotalOffset;
            }
        }
        else
        {
            if(!IsMouseDown())
            {
                // A rebound starts only when no input is held, nothing is already rebounding, and
                // m_fReboundTotalTime is zero. Because a finished rebound leaves that time
                // positive, another cannot start until ProcessChange, Init or Reset clears it.
                if(!m_bReboundStart && m_fReboundTotalTime <= 0 && Mathf.Abs(m_fTotalOffset) > setLength - OFFSET_ADDITION_LENGTH)
                {
                    m_bReboundStart = true;
                    m_fReboundElapseTime = 0.0f;
                    // Example: MainPanel with setLength 4.3 and an offset of 4.3 gives a 0.5
                    // excess over 3.8 and a duration of 0.5 / 1.0 = 0.5 s, so the rebound moves at
                    // one unit per second. GreatRoute starts at −94 and rebounds to −93.5.
                    m_fReboundLength = Mathf.Abs(m_fTotalOffset) - (setLength - OFFSET_ADDITION_LENGTH);
                    m_fReboundTotalTime = m_fReboundLength / OFFSET_REBOUND_TIME;
                    boat = null;
                }

                if(m_bReboundStart && m_fReboundTotalTime > 0)
                {
                    m_fReboundElapseTime += Time.deltaTime;
                    if (m_fReboundElapseTime >= m_fReboundTotalTime)
                    {
                        m_bReboundStart = false;
                        m_fReboundElapseTime = m_fReboundTotalTime;
                    }

                    float fMoveOffset = m_fReboundLength * m_fReboundElapseTime / m_fReboundTotalTime;
                    float fDirectSign = 1.0f;
                    // The direction comes from the sign of the starting offset, which was set to
                    // the final offset when the ease ended, so the rebound always moves toward
                    // zero.
                    if (m_fInitOffset > 0)
                    {
                        fDirectSign = -1.0f;
                    }

                    m_fTotalOffset = m_fInitOffset + fMoveOffset * fDirectSign;

                    if (GameData.Ins.m_mainCamera == null)
                    {
                        return;
                    }

                    Transform transCamera = GameData.Ins.m_mainCamera.transform;
                    transCamera.position = m_vecInitPos + m_fTotalOffset * m_vecInitDir;

                    if(!m_bReboundStart)
                    {
                        m_fInitOffset = m_fTotalOffset;
                    }
                }
            }
        }
    }

    /// <summary>
    /// On Android and iPhone any active touch counts as held; on other platforms the Fire1 button
    /// does.
    /// </summary>
    private bool IsMouseDown()
    {
        bool isMouseDown = false;
        if (Application.platform == RuntimePlatform.Android
                    || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (Input.touchCount > 0)
            {
                isMouseDown = true;
            }
        }

        else
        {
            if (Input.GetButton("Fire1"))
            {
                isMouseDown = true;
            }
        }

        return isMouseDown;
    }
}
