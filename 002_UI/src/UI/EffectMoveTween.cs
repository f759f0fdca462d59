using System.Collections;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Flies a reward card to its place in 0.3 s (it spins and grows beside it with
    /// EffectRotateTween and EffectScaleTween), then hands the card to Onback and removes itself.
    /// </summary>
    class EffectMoveTween : MonoBehaviour
    {
        public System.Action<GameObject> Onback;

        public void Init(Vector3 target)
        {
            Hashtable ht = new Hashtable();
            ht.Add("time", 0.3f);
            ht.Add("position", target);
            ht.Add("islocal", true);
            ht.Add("oncomplete", (System.Action<object>)this.AnimationEnd);
            ht.Add("oncompleteparams", "end");
            ht.Add("oncompletetarget", this.gameObject);
            iTween.MoveTo(gameObject, ht);
        }

        private void AnimationEnd(object o)
        {
            DestroySelf();
            if (Onback != null)
            {
                Onback(gameObject);
            }
        }

        public void DestroySelf()
        {
            GameObject.Destroy(this);
        }
    }
}
