/*
 * Orbit camera that turns, zooms and pans around a look-at point. Each LateUpdate first turns
 * input into target values, the dst fields: the mouse in the Windows editor and touch gestures on
 * Android. Only while IsRight is true does it then ease the current values toward those targets
 * and rebuild the transform from them. Until then, input changes the targets but the camera stays
 * put. Start copies the targets into the current values once. GetCurFromTransform followed by
 * CopyFromCurToDst reads the pose back from the transform and makes it the new target.
 */
using UnityEngine;

public class ThirdPersionCamera : MonoBehaviour
{
    public enum RotationAxes
    {
        MouseXAndY =0,
        MouseX=1,
        MouseY=2,
        MouseXAndZ=3
        
    }

    /// <summary>
    /// Touch gesture mode. It is set when a gesture starts and drops back to None as soon as the
    /// finger count no longer matches that gesture.
    /// </summary>
    private enum Status
    {
        None,
        Rotating,
        Scaling,
        Moving
    }
    public Transform lookatTransform;
    public RotationAxes axes=RotationAxes.MouseXAndY;
    public float sensitivityX = 15;
    public float sensitivityY = 15;
    public float minimumX = -360;
    public float maximumX = 360;
    public float minimumY = -60;
    public float maximumY = 60;
    //target param
    public Vector3 dstLookatPosition;
    /// <summary>
    /// dstRotationX is yaw in degrees and is never clamped; dstRotationY is pitch and is clamped to
    /// minimumY..maximumY whenever input changes it.
    /// </summary>
    public float dstRotationY;
    public float dstRotationX;
    /// <summary>
    /// The scroll wheel changes this without any limit, and UpdateCur applies it to distance at
    /// once, with no easing.
    /// </summary>
    public float dstDistance;
    //current param
    public Vector3 lookatPosition;
    public float distance;
    /// <summary>
    /// rotationX becomes the euler y angle; rotationY becomes the negated euler x angle, so a
    /// positive rotationY tilts the camera upward.
    /// </summary>
    public float rotationX;
    public float rotationY;
    /// <summary>
    /// Roll. Only GetCurFromTransform sets it to a non-zero value, and UpdateCur then eases it back
    /// to 0.
    /// </summary>
    public float rotationZ;

    private float newScreenDistance = 1;
    /// <summary>
    /// Gap in pixels between the two fingers when a pinch began; the pinch compares the current gap
    /// against it.
    /// </summary>
    private float screenDistanceWhenBeginScale = 1;
    private Status status;
    /// <summary>
    /// Snapshots taken when a gesture starts, so panning is measured from the start of the drag
    /// rather than frame by frame.
    /// </summary>
    private Vector3 dstLookAtWhenBegin;
    private Vector2 mousePositionWhenBegin;
    private float dstDistanceWhenBeginScale;

    /// <summary>
    /// Gates LateUpdate: while false, only the targets are updated.
    /// </summary>
    public bool IsRight;

    /// <summary>
    /// Fills the current values from the transform. distance is the depth of the look-at target
    /// along the camera's forward axis.
    /// </summary>
    public void GetCurFromTransform()
    {
        Vector3 lookAtPos = lookatTransform == null ? Vector3.zero : lookatTransform.position; 
        Vector3 forward = transform.forward;
        forward.Normalize();
        Vector3 lookatDir = lookAtPos - transform.position;
        // Example: camera at the origin facing +z with the target at (3,0,10) gives distance 10
        // and lookatPosition (0,0,10), a point on the view ray rather than the target itself.
        distance = Vector3.Dot(lookatDir, forward);
        lookatPosition = transform.position + distance * forward;
        // localEulerAngles come back in 0..360, so a slight upward tilt reads as x=350 and gives
        // rotationY -350, outside minimumY..maximumY; clamping only happens when input changes
        // dstRotationY.
        rotationX = transform.localEulerAngles.y;
        rotationY = -transform.localEulerAngles.x;
        rotationZ = transform.localEulerAngles.z;
    }
    /// <summary>
    /// Making the targets equal the current values means UpdateCur has nothing to ease toward, so
    /// the camera holds its pose.
    /// </summary>
    public void CopyFromCurToDst()
    {
        dstLookatPosition = lookatPosition;
        dstRotationY = rotationY;
        dstRotationX = rotationX;
        dstDistance = distance;

    }
    void UpdateDst_Android()
    {
        if (status == Status.None)
        {
            // One moving finger starts a pan. Two fingers with either one moving start a pinch.
            // Three fingers start a rotation even if none of them has moved yet.
            if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                status = Status.Moving;
                mousePositionWhenBegin = Input.GetTouch(0).position;
                dstLookAtWhenBegin = dstLookatPosition;
            }
            else if (Input.touchCount == 2 && (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved))
            {
                status = Status.Scaling;
                screenDistanceWhenBeginScale = (Input.GetTouch(1).position - Input.GetTouch(0).position).magnitude;
                dstDistanceWhenBeginScale = dstDistance;
                mousePositionWhenBegin = Input.GetTouch(0).position;
                dstLookAtWhenBegin = dstLookatPosition;
            }
            else if (Input.touchCount == 3)
            {
                status = Status.Rotating;
            }
        }

        if (status == Status.Rotating)
        {
            if (Input.touchCount != 3)
            {
                status = Status.None;
            }
            else
            {
                // Uses only the first finger's per-frame delta: with sensitivity 15, a 10 px swipe
                // turns 10*15*0.1 = 15 degrees.
                dstRotationX += Input.GetTouch(0).deltaPosition.x * sensitivityX*0.1f;
                dstRotationY += Input.GetTouch(0).deltaPosition.y * sensitivityY*0.1f;
                dstRotationY = Mathf.Clamp(dstRotationY, minimumY, maximumY);
            }
        }
        else if (status == Status.Scaling)
        {
            if (Input.touchCount != 2)
            {
                status = Status.None;
            }
            else
            {
                
                Vector2 mInputValue = Input.GetTouch(1).position - Input.GetTouch(0).position;
                // Positive when the fingers are now further apart than at the start, zero or
                // negative otherwise.
                float screenDistance = mInputValue.magnitude - screenDistanceWhenBeginScale ; 
                // A pinch does not zoom smoothly: while two fingers stay down, each frame sets the
                // targets to one of two fixed poses, the first for spreading and the second for
                // pinching in or holding still.
                if (screenDistance > 0)
                {
                    dstLookatPosition = new Vector3(11.77852f, 2.232972f, 16.63393f);
                    dstRotationY = -60;
                    dstRotationX = 306.75f;
                    dstDistance = 291.9f;
                    

                }
                else
                {
                    dstLookatPosition = new Vector3(16.05758f, -2.611189f, 16.63393f);
                    dstRotationY = -17.25f;
                    dstRotationX = 345;
                    dstDistance = 291.9f;
                }
            }
        }
        else if (status == Status.Moving)
        {
            if (Input.touchCount != 1)
            {
                status = Status.None;
            }
            else
            {
                // Offset from where the finger first touched, not from the last frame.
                Vector2 deltaMousePosi =  Input.GetTouch(0).position - mousePositionWhenBegin;
                Vector3 moveDir = transform.up * deltaMousePosi.y + transform.right * deltaMousePosi.x;
                // Example: a 100 px drag to the right moves the target 5 units along the camera's
                // left, so the scene appears to follow the finger.
                dstLookatPosition = dstLookAtWhenBegin - moveDir * 0.05f;
            }
        }
    }
    void UpdateDst_Windows()
    {
        // Each wheel unit changes distance by 10; scrolling forward gives a positive axis value
        // and so moves the camera closer.
        dstDistance -= Input.GetAxis("Mouse ScrollWheel")*10;
        // Holding the left button is the only place in this class that sets IsRight, which enables
        // the camera movement in LateUpdate.
        if (Input.GetMouseButton(0))
        { IsRight = true;
            dstRotationX += Input.GetAxis("Mouse X") * sensitivityX;
            dstRotationY += Input.GetAxis("Mouse Y") * sensitivityY;
            dstRotationY = Mathf.Clamp(dstRotationY, minimumY, maximumY);
        }
    }
    void UpdateDst()
    {
        // Only these two platforms read input; on every other platform the targets change only
        // through code.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            UpdateDst_Windows();
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            UpdateDst_Android();
        }
    }
    void OnGUI()
    {  
    }

    void UpdateCur()
    {
        // Per-frame fractions, so the speed depends on frame rate. Example: rotationX 0 toward 100
        // gives 10, then 19, then 27.1.
        lookatPosition = Vector3.Lerp(lookatPosition, dstLookatPosition, 0.2f);
        rotationX = Mathf.Lerp(rotationX, dstRotationX, 0.1f);
        rotationY = Mathf.Lerp(rotationY, dstRotationY, 0.1f);
        rotationZ = Mathf.Lerp(rotationZ, 0, 0.1f);
        // Distance snaps straight to its target, unlike position and rotation.
        distance = dstDistance;
    }

    void UpdateTransform()
    {
        // The z angle is taken from rotationZ.
        transform.localEulerAngles = new Vector3(-rotationY, rotationX, rotationZ);
        // The camera is placed on the look-at point and then backed off along its own forward
        // axis, so it ends up facing that point from distance away.
        transform.position = lookatPosition;
        transform.Translate(-Vector3.forward * distance);
    }

    void LateUpdate()
    {
        UpdateDst();
        // The targets are still updated every frame, so any input made while IsRight was false is
        // caught up once it turns true.
        if (!IsRight) return;
        UpdateCur();
        UpdateTransform();
    }
    
    void Start()
    {
        // Make the rigid body not change rotation
        if (GetComponent<Rigidbody>())
            GetComponent<Rigidbody>().freezeRotation = true;
        // Starting with the current values equal to the targets avoids an initial glide; roll
        // always starts at 0.
        lookatPosition = dstLookatPosition;
        rotationX = dstRotationX;
        rotationY = dstRotationY;
        rotationZ = 0;
        distance = dstDistance;
        UpdateTransform();
        
    }
}
