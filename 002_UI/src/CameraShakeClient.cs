/*
 * Shakes the GameObject it sits on by offsetting its local position along one direction in the XY
 * plane, with an amplitude that shrinks to zero by the end of the shake. Begin adds and configures
 * a component. Start fixes the start time after the delay and records the rest position. Update
 * then advances a clock scaled by battle speed and writes the offset each frame. Once the duration
 * has passed, it restores the rest pose and removes the component.
 */
using UnityEngine;

public class CameraShakeClient : MonoBehaviour
{
    private Vector3 originPosition;
    private Quaternion originRotation;
    /// <summary>
    /// count is the number of oscillations over the whole duation; angle is in degrees, with 0
    /// along local X and 90 along local Y.
    /// </summary>
    public float count;
    public float amplitude;
    public float angle;
    public float duation;
    public float delay;
    /// <summary>
    /// Shake clock in seconds; it only advances once Time.time has reached startTime.
    /// </summary>
    public float time;
    public Waveform waveform;
    private float startTime;
    private bool started;

    /// <summary>
    /// Adds a new component on every call; overlapping shakes share the original position recorded
    /// by an already running shake.
    /// </summary>
    public static void Begin(GameObject go, Waveform waveform, float delay, float duation, float count, float amplitude,float angle)
    {
        CameraShakeClient ins = go.AddComponent<CameraShakeClient>();
        ins.waveform = waveform;
        ins.delay = delay;
        ins.duation = duation;
        ins.count = count;
        ins.amplitude = amplitude;
        ins.angle = angle;
        ins.time = 0;
    }

    public enum Waveform
    {
        SineWave,
        TriangularWave,
    }

    void Start()
    {
        // The delay is measured on Time.time, so it follows Unity's time scale, while the shake
        // itself runs on the battle clock in Update.
        startTime = Time.time + delay;

        originPosition = transform.localPosition;
        originRotation = transform.localRotation;
        foreach (CameraShakeClient other in GetComponents<CameraShakeClient>())
        {
            if (other != this && other.started)
            {
                originPosition = other.originPosition;
                originRotation = other.originRotation;
                break;
            }
        }
        started = true;
    }

    void Update()
    {
        if (Time.time < startTime)
        {
            return;
        }
        // Unscaled frame time is multiplied by the current battle speed factor and by playpause as
        // an integer, so a playpause that converts to 0 freezes the shake in place.
        time += Time.unscaledDeltaTime*Singleton<BattleClient.BattleClient>.me.accelerateArray[(int)Singleton<BattleClient.BattleClient>.me.currentAccelerate]*(int)Singleton<BattleClient.BattleClient>.me.playpause;
        if(time > duation)
        {
            //停止时归位
            transform.localPosition = originPosition;
            transform.localRotation = originRotation;
            Destroy(this);
            return;
        }
        if(waveform == Waveform.SineWave)
		{
            float fTime = time;
            // Sine example: amplitude 0.2, duation 0.5 and count 5 at time 0.025 give mag 0.19 and
            // shake 10 cycles per second; sin(π/2) is 1, so the offset is 0.19 along angle.
            float mag = amplitude / duation * (duation - fTime);
            float shake = count / duation;
            float tremor = mag * Mathf.Sin(shake * fTime * Mathf.PI * 2);

            float tremorX = tremor * Mathf.Cos(Mathf.Deg2Rad * angle);
            float tremorY = tremor * Mathf.Sin(Mathf.Deg2Rad * angle);

		    Vector3 pos = new Vector3(originPosition.x, originPosition.y, originPosition.z);

		    pos.x += tremorX;
            pos.y += tremorY;

            transform.localRotation = originRotation;
            transform.localPosition = pos;
		}else if(waveform == Waveform.TriangularWave)
		{
            float timeStep = count * 2;
            float timeTotal = duation / timeStep;
		    // This branch uses the same scaled time as above, so it follows the battle speed and
		    // pause.
		    float usedTime = time;
		    // The duration is split into count*2 segments, and n1 counts elapsed segments.
		    // Endpoint f has size amplitude*(1 - f/timeStep), negative for even f, and the offset
		    // is lerped between the two endpoints around n1. Example: count 2, duation 1, time
		    // 0.375 give n1 1.5, endpoints +0.75A and -0.5A, and an offset of 0.125A.
		    float n1 = usedTime / timeTotal;
		    float f1 = Mathf.Floor(n1);
		    float f2 = Mathf.Ceil(n1);
		    float mag1 = amplitude / timeStep * (timeStep - f1);
		    float mag2 = amplitude / timeStep * (timeStep - f2);

		    if(((int)f1) % 2 == 0)
		    {
		        mag1 = -mag1;
		    }
		    if(((int)f2) % 2 == 0)
		    {
		        mag2 = -mag2;
		    }

		    float t = n1 - f1;

		    float mag = Mathf.Lerp(mag1, mag2, t);

            float tremorX = mag * Mathf.Cos(Mathf.Deg2Rad * angle);
            float tremorY = mag * Mathf.Sin(Mathf.Deg2Rad * angle);

		    Vector3 pos = new Vector3(originPosition.x, originPosition.y, originPosition.z);

		    pos.x += tremorX;
		    pos.y += tremorY;
		    
		    transform.localPosition = pos;
		}
        
    }

    void Shake()
    {
        // Restarts timing from now with no delay and recaptures the current position; time is left
        // as it is.
        startTime = Time.time;
        originPosition = transform.localPosition;
    }

}
