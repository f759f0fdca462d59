using System;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// A tab button that stands for one kind (an enum value) of the part it sits on: a click hands
    /// that kind, as an int, to the part's ChangeSubType.
    /// </summary>
    public class UiTabButtonEx : MonoBehaviour
    {
        private int mType;
        private UiCommon mOwner;

        public void Initlize(Enum type, UiCommon owner)
        {
            mType = Convert.ToInt32(type);
            mOwner = owner;
            UIEventListener.Get(gameObject).onClick = OnClick;
        }

        private void OnClick(GameObject go)
        {
            mOwner.ChangeSubType(mType);
        }
    }
}
