/*
 * Gives the icon a horizontal slide: a TweenPosition from x -20 to x 20 over 0.5 seconds.
 */
using Client.Data;
using Common;
using Facebook.Unity;
using Net;
using Net.Data;
using UnityEngine;

public class AnimaItem: MonoBehaviour
{
    public UITexture imgSp;

    public UITexture ICon;


    string[] AnimaName = new string[] { "cutin_001","cutin_002","cutin_003", "cutin_004","cutin_005","cutin_006", "cutin_007","cutin_008","cutin_009","cutin_010"};

    public void addTweenPostion()
    {
        // Each call adds another TweenPosition component, so two calls leave two tweens on the
        // same object.
        TweenPosition tweenPostition = ICon.gameObject.AddComponent<TweenPosition>();
        tweenPostition.from = new Vector3(-20, 0, 0);
        tweenPostition.to = new Vector3(20, 0, 0);
        tweenPostition.duration = 0.5f;
    }
}
