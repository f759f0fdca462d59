/*
 * Plays a delayed iTween move on its own GameObject and, once the move completes, passes that
 * GameObject to the Onback callback.
 */
using System.Collections;
using UnityEngine;

namespace UI
{
    class ModelAirBubbleTween : MonoBehaviour
    {
        public delegate void DelegateBack(GameObject go);
        public DelegateBack Onback;

        void Start()
        {
        }

        /// <summary>
        /// iTween calls this through the oncomplete name, so Onback must be assigned by then.
        /// </summary>
        void AnimationEnd(string str)
        {
            Onback(this.gameObject);
        }

        public void Init()
        {
            // Stops any running tween first, so a repeated Init restarts the move with a fresh 1.2
            // second delay.
            iTween.Stop(gameObject);
            Hashtable ht = new Hashtable();
            ht.Add("delay", 1.2f);
            ht.Add("oncomplete", "AnimationEnd");
            ht.Add("oncompleteparams", "end");
            ht.Add("oncompletetarget", gameObject);
            iTween.MoveTo(gameObject, ht);
        }
    }
}
