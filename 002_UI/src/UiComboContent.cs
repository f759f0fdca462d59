/*
 * Shows a combo banner of three icons that plays in and clears itself on timers. ShowComboIcon
 * sets the sprites from the Buff2 folder, rewinds and replays their position, alpha and scale
 * tweens, and arms four TimePoints. Update polls them every frame. In the order set by
 * ResetToBegin, the effect object then appears, the side icons hide, and the middle icon and the
 * whole banner hide.
 */
using UnityEngine;

public class UiComboContent : MonoBehaviour
{
    public UISprite spriteLeft;
    public UISprite spriteRight;
    public UISprite spriteMid;

    BattleClient.TimePoint timeToHide = new BattleClient.TimePoint();
    BattleClient.TimePoint timeToShowEffect = new BattleClient.TimePoint();
    BattleClient.TimePoint timeToHideIconBegin = new BattleClient.TimePoint();
    BattleClient.TimePoint timeToHideIconEnd = new BattleClient.TimePoint();

    void Update()
    {
        CheckShowOrHideIcon();
    }

    public void ShowComboIcon(string strLeftIcon, string strRightIcon, string strMidIcon)
    {
        // The tweens and timers are rewound before the sprites change, so a new combo restarts the
        // sequence even if one is still playing.
        ResetToBegin();

        spriteLeft.spriteName = "Buff2/" + strLeftIcon;
        spriteRight.spriteName = "Buff2/" + strRightIcon;
        spriteMid.spriteName = "Buff2/" + strMidIcon;

        spriteLeft.GetComponent<TweenPosition>().PlayForward();
        spriteRight.GetComponent<TweenPosition>().PlayForward();
        spriteMid.GetComponent<TweenPosition>().PlayForward();
        spriteLeft.GetComponent<TweenAlpha>().PlayForward();
        spriteRight.GetComponent<TweenAlpha>().PlayForward();
        spriteMid.GetComponent<TweenAlpha>().PlayForward();
        spriteMid.GetComponent<TweenScale>().PlayForward();

    }

    /// <summary>
    /// Reactivates the banner and all three icons and hides the effect. The timers are armed with
    /// 0.5 s for the effect, 1 s for the side icons, and 3 s for the middle icon and the whole
    /// banner.
    /// </summary>
    void ResetToBegin()
    {
        gameObject.SetActive(true);
        pEffectBoung.SetActive(false);

        spriteLeft.gameObject.SetActive(true);
        spriteRight.gameObject.SetActive(true);
        spriteMid.gameObject.SetActive(true);
        timeToHide.Reset(3f);
        timeToShowEffect.Reset(0.5f);
        timeToHideIconBegin.Reset(1f);
        timeToHideIconEnd.Reset(3f);
        spriteLeft.GetComponent<TweenPosition>().ResetToBeginning();
        spriteRight.GetComponent<TweenPosition>().ResetToBeginning();
        spriteMid.GetComponent<TweenPosition>().ResetToBeginning();
        spriteLeft.GetComponent<TweenAlpha>().ResetToBeginning();
        spriteRight.GetComponent<TweenAlpha>().ResetToBeginning();
        spriteMid.GetComponent<TweenAlpha>().ResetToBeginning();
        spriteMid.GetComponent<TweenScale>().ResetToBeginning();


    }

    void CheckShowOrHideIcon()
    {
        // Deactivating this object also stops Update, so the banner stays hidden until
        // ShowComboIcon runs again.
        if (timeToHide.Try())
        {
            gameObject.SetActive(false);

        }

        if (timeToShowEffect.Try())
        {
            pEffectBoung.SetActive(true);
        }

        if (timeToHideIconBegin.Try())
        {
            spriteLeft.gameObject.SetActive(false);
            spriteRight.gameObject.SetActive(false);
        }
        if (timeToHideIconEnd.Try())
        {
            spriteMid.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Must be assigned. ResetToBegin hides it, and CheckShowOrHideIcon shows it when
    /// timeToShowEffect fires.
    /// </summary>
    public GameObject pEffectBoung;
}
