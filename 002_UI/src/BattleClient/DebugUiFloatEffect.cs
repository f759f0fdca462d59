/*
 * Draws debug floating labels over a battle object. The static Begin overloads do nothing unless
 * the debug instance exists and its DebugFloatEffect flag is set. Otherwise they instantiate a
 * prefab from Resources and fill in the poster and text. Start converts the poster's world
 * position to GUI coordinates and staggers labels using the shared static deitaY. OnGUI draws the
 * label while moving it up, and Update destroys the object 1.8 seconds after Start.
 */
using UnityEngine;

namespace BattleClient
{
    class DebugUiFloatEffect : MonoBehaviour
    {
        public FloatEffectType type;
        public GameObject poster;
        /// <summary>
        /// Static counter shared by every label, incremented by both Begin overloads.
        /// </summary>
        public static int index = 0;
        public float startTime;
        public float endTime;
        public float duation;

        public float x;
        public float y;

        public string text;
        int realIndex = 0;
        public static void Begin(GameObject poster, FloatEffectType type)
        {
            var debug = BattleClientDebug.GetInstance();
            if (debug == null || !debug.debugInfo.DebugFloatEffect)
            {
                return;
            }

            // The type overload loads "DebugUiFloatEffectClient", while the text overload loads
            // "DebugUiFloatEffect".
            var go = Instantiate(Resources.Load<GameObject>("DebugUiFloatEffectClient"));
            var effect = go.GetComponent<DebugUiFloatEffect>();

            // These fields are set right after Instantiate, before Unity calls Start, so Start can
            // already read poster.
            effect.type = type;
            effect.poster = poster;
            effect.text = effect.type.ToString();

            index++;
            effect.realIndex = index;
        }

        public static void Begin(GameObject poster, string text)
        {
            var debug = BattleClientDebug.GetInstance();
            if (debug == null || !debug.debugInfo.DebugFloatEffect)
            {
                return;
            }

            var go = Instantiate(Resources.Load<GameObject>("DebugUiFloatEffect"));
            var effect = go.GetComponent<DebugUiFloatEffect>();

            effect.type = FloatEffectType.None;
            effect.poster = poster;
            effect.text = text;

            index++;
            
        }

        public void Start()
        {
            var position = BattleClientScene.GetInstance().GetBattleCamera().WorldToScreenPoint(poster.transform.position);
            x = position.x;
            // WorldToScreenPoint measures y from the bottom, but GUI measures from the top, so y
            // is flipped; the extra 80 lifts the label above the point.
            y = Screen.height - position.y - 80;

            // Stagger cycles through the shared deitaY: successive labels get offsets 0, 20, 40,
            // 60. After the fourth, deitaY reaches 80, which exceeds 60 and wraps back to 0.
            y += deitaY; deitaY += 20;
            if (deitaY > 60) {
                deitaY = 0;
            }
					


            duation = 1.8f;
            startTime = Time.time;
            endTime = Time.time + duation;
        }

        private static float deitaY = 0;
        public void OnGUI()
        {
            // The post-decrement draws at the current y, then moves the label up one pixel per
            // OnGUI call. OnGUI can run several times per frame, once per GUI event.
            GUI.Label(new Rect(x, y--, 100, 100), text);
        }
        public void Update()
        {
            if (Time.time > endTime)
            {
                Destroy(gameObject);
            }
        }
    } // class DebugUiFloatEffect
}
