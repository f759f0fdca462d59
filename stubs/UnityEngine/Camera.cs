// Stand-in for UnityEngine.Camera and UnityEngine.CameraClearFlags (Unity engine is not part of this project): a
// holder of the camera settings the scripts set and read, with the real screen/world projection maths; nothing is drawn.
using System;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public class Camera : Behaviour
    {
        float mFieldOfView = 60f;
        float mOrthographicSize = 5f;
        float mNear = 0.3f, mFar = 1000f;

        public float fieldOfView { get { return mFieldOfView; } set { mFieldOfView = value; } }
        public bool orthographic { get; set; }
        public float orthographicSize { get { return mOrthographicSize; } set { mOrthographicSize = value; } }
        public float nearClipPlane { get { return mNear; } set { mNear = value; } }
        public float farClipPlane { get { return mFar; } set { mFar = value; } }
        public CameraClearFlags clearFlags { get; set; }
        public Color backgroundColor { get; set; }
        public int cullingMask { get; set; }
        public RenderTexture targetTexture { get; set; }

        public Camera()
        {
            clearFlags = CameraClearFlags.Skybox;
            backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
            cullingMask = -1;
        }

        // The first enabled camera tagged "MainCamera" on an active object.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.LiveObjects())
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        float PixelWidth { get { return targetTexture != null && targetTexture.width > 0 ? targetTexture.width : Screen.width; } }
        float PixelHeight { get { return targetTexture != null && targetTexture.height > 0 ? targetTexture.height : Screen.height; } }

        // Half the view height at distance z in front of the camera.
        float HalfHeight(float z)
        {
            return orthographic ? mOrthographicSize : (float)Math.Tan(mFieldOfView * 0.5f * Mathf.Deg2Rad) * z;
        }

        // Screen pixels (z = distance in front of the camera) to a world point.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float w = PixelWidth, h = PixelHeight;
            float halfH = HalfHeight(position.z), halfW = halfH * w / h;
            Vector3 local = new Vector3((position.x / w * 2f - 1f) * halfW, (position.y / h * 2f - 1f) * halfH, position.z);
            Transform t = transform;
            return t.position + t.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            float w = PixelWidth, h = PixelHeight;
            float halfH = HalfHeight(local.z), halfW = halfH * w / h;
            if (halfH == 0f) return new Vector3(w * 0.5f, h * 0.5f, local.z);
            return new Vector3((local.x / halfW + 1f) * 0.5f * w, (local.y / halfH + 1f) * 0.5f * h, local.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, mNear));
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, mFar));
            return new Ray(near, far - near);
        }
    }
}
