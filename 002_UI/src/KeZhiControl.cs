/*
 * Shows formation hints in two modes. UpdateUi hides the enemy backgrounds, sets the pBeiJings
 * sprites from pIndexs, and shows the "k" or "bk" child of the first three pFPbjs from pJianTou.
 * It also collects that child's tweens into three shared lists and restarts ChangeShowOrNot, which
 * toggles pParent every three seconds and rewinds those tweens each time it turns on. UpdateDrag
 * stops that loop, forces pParent on, hides the hints and shows pEnemyBg or pEnemyBgBk per slot.
 * Both modes index six backgrounds and three pFPbjs, so the arrays need at least that many
 * entries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class KeZhiControl : MonoBehaviour {

    /// <summary>
    /// Container that the blink loop toggles and that UpdateDrag forces on.
    /// </summary>
    public GameObject pParent;
    public GameObject[] pFPbjs;
    public UISprite[] pBeiJings;
    public GameObject[] pEnemyBg;
    public GameObject[] pEnemyBgBk;

    /// <summary>
    /// These three lists hold the tweens of whichever arrow child is shown. UpdateUi refills them
    /// and ChangeShowOrNot rewinds them on every show.
    /// </summary>
    private List<TweenAlpha> pTweenAlphas = new List<TweenAlpha>();
    private List<TweenScale> pTweenScales = new List<TweenScale>();
    private List<TweenPosition> pTweenPositions = new List<TweenPosition>();

    void Start()
    {

    }

    public void UpdateUi(int[] pIndexs, int[] pJianTou)
    {
        // All six enemy backgrounds are hidden here, so only UpdateDrag ever shows them.
        for (int j = 0; j < 6; j++)
        {
            pEnemyBg[j].SetActive(false);
            pEnemyBgBk[j].SetActive(false);
        }
        // Clearing before refilling keeps tweens from an earlier call from being rewound by the
        // new loop.
        pTweenAlphas.Clear();
        pTweenPositions.Clear();
        pTweenScales.Clear();
        // The length of pIndexs drives this loop, so pBeiJings needs at least that many entries. A
        // value of 0 hides the entry, 1 picks the "Word/Word209" sprite, and any other value (2,
        // -1, ...) picks "Word/Word208".
        for (int i = 0; i < pIndexs.Length; i++)
        {
            if (pIndexs[i] == 0)
            {
                pBeiJings[i].gameObject.SetActive(false);
            }
            else if (pIndexs[i] == 1)
            {
                pBeiJings[i].gameObject.SetActive(true);
                pBeiJings[i].spriteName = "Word/Word209";
            }
            else
            {
                pBeiJings[i].gameObject.SetActive(true);
                pBeiJings[i].spriteName = "Word/Word208";
            }
        }
        // Only pJianTou[0..2] are read. A value of 1 shows "k" and hides "bk", and any other
        // nonzero value does the reverse. The shown child's alpha, position and scale tweens are
        // queued for the blink loop.
        for (int i = 0; i < 3; i++)
        {
            if (pJianTou[i] == 0)
            {
                pFPbjs[i].SetActive(false);
            }
            else if (pJianTou[i] == 1)
            {
                pFPbjs[i].SetActive(true);
                pFPbjs[i].transform.FindChild("bk").gameObject.SetActive(false);
                pFPbjs[i].transform.FindChild("k").gameObject.SetActive(true);
                pTweenAlphas.Add(pFPbjs[i].transform.FindChild("k").gameObject.GetComponent<TweenAlpha>());
                pTweenPositions.Add(pFPbjs[i].transform.FindChild("k").gameObject.GetComponent<TweenPosition>());
                pTweenScales.Add(pFPbjs[i].transform.FindChild("k").gameObject.GetComponent<TweenScale>());
            }
            else
            {
                pFPbjs[i].SetActive(true);
                pFPbjs[i].transform.FindChild("bk").gameObject.SetActive(true);
                pFPbjs[i].transform.FindChild("k").gameObject.SetActive(false);
                pTweenAlphas.Add(pFPbjs[i].transform.FindChild("bk").gameObject.GetComponent<TweenAlpha>());
                pTweenPositions.Add(pFPbjs[i].transform.FindChild("bk").gameObject.GetComponent<TweenPosition>());
                pTweenScales.Add(pFPbjs[i].transform.FindChild("bk").gameObject.GetComponent<TweenScale>());
            }
        }
        // Stopping first leaves a single blink loop even after repeated calls. It also stops any
        // other coroutine on this component.
        StopAllCoroutines();
        StartCoroutine(ChangeShowOrNot());
    }

    IEnumerator ChangeShowOrNot()
    {
        // Starting hidden means the first toggle turns pParent on with rewound tweens. After that
        // it alternates: shown for 3 seconds, hidden for 3 seconds.
        pParent.SetActive(false);
        while (true)
        {
            pParent.SetActive(!pParent.activeSelf);
            //汽泡初始化
            if (pParent.activeSelf)
            {
                for (int i = 0; i < pTweenAlphas.Count; i++)
                {
                    pTweenAlphas[i].ResetToBeginning();
                }
                for (int i = 0; i < pTweenScales.Count; i++)
                {
                    pTweenScales[i].ResetToBeginning();
                }
                for (int i = 0; i < pTweenPositions.Count; i++)
                {
                    pTweenPositions[i].ResetToBeginning();
                }
            }
            // The loop never exits on its own; StopAllCoroutines in UpdateUi or UpdateDrag ends
            // it.
            yield return new WaitForSeconds(3);
        }
    }

    /// <summary>
    /// This is the drag mode. The slot and arrow hints are hidden and only the enemy backgrounds
    /// are shown. The blink coroutine on this component is stopped here.
    /// </summary>
    public void UpdateDrag(int[] pIndexs)
    {
        // Stopping the loop before forcing pParent on keeps it from being hidden again three
        // seconds later.
        StopAllCoroutines();
        pParent.SetActive(true);
        for (int i = 0; i < 6; i++)
        {
            pBeiJings[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < 3; i++)
        {
            pFPbjs[i].SetActive(false);
        }
        // This uses the same encoding as UpdateUi: 0 hides both, 1 shows pEnemyBg, and anything
        // else shows pEnemyBgBk. Slots past pIndexs.Length keep their previous state.
        for (int i = 0; i < pIndexs.Length; i++)
        {
            if (pIndexs[i] == 0)
            {
                pEnemyBg[i].SetActive(false);
                pEnemyBgBk[i].SetActive(false);
            }
            else if (pIndexs[i] == 1)
            {
                pEnemyBg[i].SetActive(true);
                pEnemyBgBk[i].SetActive(false);
            }
            else
            {
                pEnemyBg[i].SetActive(false);
                pEnemyBgBk[i].SetActive(true);
            }
        }
        // Every background that is active among the six restarts its alpha tween from the
        // beginning.
        for (int i = 0; i < 6; i++)
        {
            if (pEnemyBg[i].activeSelf)
            {
                pEnemyBg[i].GetComponent<TweenAlpha>().ResetToBeginning();
            }
            if (pEnemyBgBk[i].activeSelf)
            {
                pEnemyBgBk[i].GetComponent<TweenAlpha>().ResetToBeginning();
            }
        }
    }
}
