/*
 * Drives one role's portrait in the battle UI: quality frame, icon, stars, Hp and Mp bars, a
 * full-Mp circle and a marker for a big skill waiting in the queue. Awake finds the child parts by
 * fixed paths and Init resets the portrait. SetHp and SetMp tween a bar downward but jump it
 * upward. SetMp and ShowInDeque work together: full Mp lights the circle unless the queue marker
 * is showing, and queuing the skill hides the circle and sets the BigSkillInQueue mask on role.
 * RoleDeath greys the portrait and turns off its collider.
 */
using UnityEngine;

public class UiBattle_RoleIconClient : MonoBehaviour
{
    public class RoleIconData
    {
        public int quality;
        public string strIcon ;               // 卡牌图标
        public int battlePos = 0;             // 战斗位置
        public int starCount;                 // 星等级
    }
    public BattleClient.ClientRole role;

    #region UI Components
    private UISprite spQuality;
    private UISprite spRoleIcon;            // 英雄头像
    private UISlider slHp;
    private UISlider slMp;

    private GameObject objHp;
    private GameObject objMp;
    private GameObject objMpCircle;        // 能量圈

    
    public GameObject[] stars;

    public GameObject objIndeque;			// 大招队列
    #endregion

    private Transform[] movePaths=new Transform[2];



    public int indexOfRoleIcon;
    /// <summary> /// 战斗位置 /// </summary>
    public int BattleRolePos { get; set; }

    /// <summary>
    /// The children Quality, RoleIcon, Hp, Mp, Hp/Overlay, Mp/Overlay and MaxMp must exist under
    /// this transform. Awake starts the bars at full Hp and zero Mp.
    /// </summary>
    void Awake()
    {
        spQuality   = transform.Find("Quality").GetComponent<UISprite>();
        spRoleIcon  = transform.Find("RoleIcon").GetComponent<UISprite>();
        slHp        = transform.Find("Hp").GetComponent<UISlider>();
        slMp        = transform.Find("Mp").GetComponent<UISlider>();

        objHp       = transform.Find("Hp/Overlay").gameObject;
        objMp       = transform.Find("Mp/Overlay").gameObject;
        objMpCircle = transform.Find("MaxMp").gameObject;

        // An objIndeque assigned in the Inspector is kept. Otherwise the InDeque child is used.
        if (objIndeque == null)
        {
            objIndeque = transform.Find("InDeque").gameObject;
        }


        movePaths[0]=this.transform.Find("Path00");
        movePaths[1]=this.transform.Find("Path00/Path01");


        slHp.value = 1f;
        slMp.value = 0f;
    }

    /// <summary>
    /// For a dead role, drops the Mp bar to zero and removes the queue marker.
    /// </summary>
    public void onShow()
    {
        if (role != null && !role.isAlive)
        {
            SetMp(
                0,
                (int)role.data.MaxMp, false);

			ShowInDeque(false);
        }
    }

    public void onShowInit()
    {
        if (role != null)
            ShowInDeque(false);
    }

    /// <summary>
    /// Hides the Hp fill overlay when the bar is empty and shows it otherwise. It only toggles when
    /// the state changes.
    /// </summary>
    private void SetActiveHp()
    {
        if (slHp.value <= 0f)
        {
            if (objHp.activeSelf)
            {
                objHp.SetActive(false);
            }
        }
        else
        {
            if (!objHp.activeSelf)
            {
                objHp.SetActive(true);
            }
        }
    }

    private void SetActiveMp()
    {
        if (slMp.value <= 0f)
        {
            if (objMp.activeSelf)
            {
                objMp.SetActive(false);
            }
        }
        else
        {
            if (!objMp.activeSelf)
            {
                objMp.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Hides all stars, then shows the first num of them. num is expected to be between 0 and
    /// stars.Length.
    /// </summary>
    public void SetStars(int num)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(false);
        }

        for (int k = 0; k < num; k++)
        {
            stars[k].SetActive(true);
        }
    }

    /// <summary>
    /// Showing the marker turns the full-Mp circle off and sets the BigSkillInQueue mask. Hiding it
    /// clears the mask. This requires role to be non-null whenever objIndeque exists.
    /// </summary>
    public void ShowInDeque(bool isShow)
    {
        if (objIndeque != null)
        {
            NGUITools.SetActive(objIndeque, isShow);

            if (isShow)
            {
                SetMaxMpEffect(!isShow);
            }

            if (isShow)
            {
                role.SetMask(BattleClient.RoleMask.BigSkillInQueue);
            }
            else
            {
                role.ClearMask(BattleClient.RoleMask.BigSkillInQueue);
            }   
        }
    }

    /// <summary>
    /// Acts only on a change of state, so repeated calls do not replay the sound. The sound plays
    /// only when the circle turns on.
    /// </summary>
    public void SetMaxMpEffect(bool show)
    {
        if (objMpCircle.activeSelf != show)
        {
            NGUITools.SetActive(objMpCircle, show);

            if (show)
            {
                SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui/U_0019", AudioManager.ChannelName.Sound, false, true);
            }
        }
    }

    public void SetQuality(int quality)
    {
        // Zero-pads the quality to two digits. For example, 5 gives "cardquality/kapaipinzhi_0005"
        // and 12 gives "cardquality/kapaipinzhi_0012".
        string strPath = (quality < 10) ? "cardquality/kapaipinzhi_000" : "cardquality/kapaipinzhi_00";
        spQuality.spriteName = strPath + quality.ToString();
    }

    public void SetRoleIcon(string role)
    {
        spRoleIcon.spriteName = role;
    }

    public void SetHp(int hp, int maxHp)
    {
        // For example, 250 of 1000 gives 0.25.
        float curValue = (1f * hp) / maxHp;

        float duration = 0.5f;

        if (slHp.value > curValue)
        {
            // A falling value tweens over 0.5 s. A small nonzero value is raised to 0.01 so the
            // bar stays visible. For example, 5 of 1000 gives 0.005, which becomes 0.01.
            TweenSliderValue.TweenToTargetValue(
                slHp.gameObject,
                curValue < 0.01f && curValue != 0f ? 0.01f : curValue, duration);
        }
        else
        {
            // For a rise or no change, any slider tween is disabled before the value is set
            // directly. Otherwise the tween could keep moving the bar.
            TweenSliderValue twSliderHpValue = slHp.GetComponent<TweenSliderValue>();
            if (twSliderHpValue != null)
            {
                twSliderHpValue.DisableTween();
            }
            slHp.value = curValue;
            SetActiveHp();
        }
    }

    public void SetMp(int mp, int maxMp, bool canShowMaxMp=false)
    {
        float curValue = (1f * mp) / maxMp;

        float duration = 0.5f;

        if (slMp.value > curValue)
        {
            TweenSliderValue.TweenToTargetValue(
                slMp.gameObject,
                curValue, duration);
        }
        else
        {
            TweenSliderValue twSliderMpValue = slMp.GetComponent<TweenSliderValue>();
            if (twSliderMpValue != null)
            {
                twSliderMpValue.DisableTween();
            }
            slMp.value = curValue;
            SetActiveMp();
        }



        // The circle lights only at full Mp, when allowed, and when the queue marker is not shown.
        // Every other case turns it off.
        if (mp >= maxMp && canShowMaxMp && !objIndeque.activeSelf)
        {
            SetMaxMpEffect(true);
        }
        else
        {
            SetMaxMpEffect(false);
        }

        // Below full Mp, or when the full state may not be shown, the queue marker and its role
        // mask are cleared.
        if (mp < maxMp || !canShowMaxMp)
        {
            ShowInDeque(false);
        }
    }

    /// <summary>
    /// Resets the portrait for a living role: white colors, collider on, Hp bar full and Mp bar
    /// empty.
    /// </summary>
    public void Init()
    {
        NGUITools.SetActive(objMpCircle, false);

        spRoleIcon.color = Color.white;
        spQuality.color = Color.white;

        BoxCollider bc = base.gameObject.GetComponent<BoxCollider>();
        if (bc != null)
            bc.enabled = true;

        slHp.value = 1f;
        slMp.value = 0f;

        SetActiveHp();
        SetActiveMp();
    }

    /// <summary>
    /// Greys the icon and frame and drops both bars to zero. Because both bars fall, they tween
    /// down. Disabling the collider stops the portrait from receiving touches.
    /// </summary>
    public void RoleDeath( int maxHp, int maxMp)
    {
        NGUITools.SetActive(objMpCircle, false);

        spRoleIcon.color = Color.gray;
        spQuality.color = Color.gray;

        SetHp(0, maxHp);
        SetMp(0, maxMp);

        BoxCollider bc = base.gameObject.GetComponent<BoxCollider>();
        if (bc != null)
            bc.enabled = false;
    }
}
