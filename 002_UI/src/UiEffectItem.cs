/*
 * Floating number effect built from sprites. Begin instantiates the effect prefab under a parent
 * and stores the text, style, animation settings and callback on its UiEffectItem. The caller then
 * calls play, which builds the sprites and starts the animation at once, or SetDelay, which hides
 * the animation anchor and lets Update start it once the delay has passed. SetText turns each
 * character into a sprite and centres the row, and StartAnimation picks a clip from the type and
 * direction. AnimationEnd destroys the object and runs the stored callback, and OnGUI draws test
 * controls only while m_bGUIShow is true.
 */
using System.Collections.Generic;
using UnityEngine;

public class UiEffectItem : MonoBehaviour
{
    public enum EffectTextType
    {
        TextType1=1,
        TextType2=2,
        TextType3=3
    }

    public enum EffectAnimationType
    {
        AnimationType1=1,
        AnimationType2=2,
    }

    public enum EffectAnimationDirection
    {
        AnimationDirectionLeft=1,
        AnimationDirectionRight=2,
    }

    public delegate void OnCallBackDelegate();

    /// <summary>
    /// Callback stored by Begin and invoked in AnimationEnd.
    /// </summary>
    private OnCallBackDelegate m_callBack;

    //动画类型
    private EffectAnimationType animationType;
    //动画方向 左右弹出方向
    private EffectAnimationDirection animationDirection;
    //屏幕位置
    private Vector3 pos;
    //飘字开始时间
    private float startTime;
    /// <summary>
    /// Time.time after which Update starts the animation; it is only checked while IsPlay is true.
    /// </summary>
    private float endTime;

    //飘字显示类型
    private EffectTextType textType = EffectTextType.TextType2;
    private string text = "2234564";

    private bool first = true;
    /// <summary>
    /// Uniform scale that SetText applies to scaleAnchor while it adds the sprites.
    /// </summary>
    public float scale=1.2f;

    //是否播放
    private bool IsPlay = false;
    private float duation1 =0.5f;

    /// <summary>
    /// Carries the Animation and UIWidget that StartAnimation and SetText use; SetDelay hides it
    /// until the delay ends.
    /// </summary>
    public GameObject animationAnchor;
    public GameObject scaleAnchor;
    public AnimationClip clip1;

    private bool m_bGUIShow = false;

    private List<UISprite> arrSprites = new List<UISprite>();

    /// <summary>
    /// Template that SetText copies once per character of the text.
    /// </summary>
    public GameObject goNumber;
   
    public UiEffectItem()
    {
    }

    /// <summary>
    /// Returns the new component without building text or starting an animation; a later SetDelay
    /// or play call does both.
    /// </summary>
    public static UiEffectItem Begin(EffectTextType textType, EffectAnimationType animationType, EffectAnimationDirection animationDirection, Vector3 pos,string text,GameObject goParent,OnCallBackDelegate callBack,float delay)
    {
        GameObject prefab = Resources.Load<GameObject>("UIPrefab/Effect/UIEffectAnimation");
        GameObject go = NGUITools.AddChild(goParent, prefab);
        UiEffectItem item = go.GetComponent<UiEffectItem>();
        item.textType = textType;
        item.animationType = animationType;
        item.animationDirection = animationDirection;
        item.pos = pos;
        item.text = text;
        //保存之后做回调
        item.m_callBack = callBack;

        return item;
    }

    void Start()
    {
        if (pos != Vector3.zero)
        {
        }

        if (startTime > 0)
        {
        }

        if (first)
        {
        }

        if (duation1 > 0)
        {
        }
    }

    public void SetDelay(float mDelay)
    {
        animationAnchor.SetActive(false);
        SetText(textType, text);
        // The text is built now while the anchor is hidden, and setting IsPlay lets Update show
        // and start it once Time.time passes endTime.
        this.endTime = Time.time + mDelay;
        this.startTime = Time.time;
        IsPlay = true;
        Debug.Log("endTime = "+endTime);
    }

	public void play()
	{
		SetText(textType, text);
		this.startTime = Time.time;
		StartAnimation(this.animationType);
	}

    void Update()
    {
        if (Time.time > endTime && IsPlay)
        {
            // IsPlay is cleared first, so each SetDelay starts the animation only once.
            IsPlay = false;
            animationAnchor.SetActive(true);
			StartAnimation(this.animationType);
        }
    }
    public void SetPostion(Vector3 pos)
    {
    }

    public void OnGUI()
    {
        if (!m_bGUIShow) return;


        text = GUI.TextField(new Rect(0, 0, 200, 80), text);

        if (GUI.Button(new Rect(100, 0, 200, 100), "Play"))
        {
            animationAnchor.GetComponent<Animation>().Play("uidamage_animation1");
        }
        if (GUI.Button(new Rect(300, 0, 200, 100), "StartAnimation（1）"))
        {
            StartAnimation(EffectAnimationType.AnimationType1);
        }
        if (GUI.Button(new Rect(500, 0, 200, 100), "StartAnimation（2）"))
        {
            StartAnimation(EffectAnimationType.AnimationType2);
        }


        int y = 200;
        if (GUI.Button(new Rect(0, y, 200, 100), "Test Type1"))
        {
            SetText(EffectTextType.TextType1, text);
        }
        y = y+80;
        if (GUI.Button(new Rect(0, y, 200, 100), "Test Type1"))
        {
            SetText(EffectTextType.TextType2, text);
        }

        if (GUI.Button(new Rect(500, 500, 100, 100), "Begin"))
        {
        }
    }

    void ClearSpriteArray()
    {
        foreach (UISprite sp in arrSprites)
        {
            GameObject.Destroy(sp.gameObject);
        }
    }

    void StartAnimation(EffectAnimationType animationType)
    {
        // Type1 plays clip 3; Type2 plays clip 2 for the left direction and clip 1 for any other
        // direction.
        if (animationType == EffectAnimationType.AnimationType1)
        {
            animationAnchor.GetComponent<Animation>().Play("uidamage_animation3");
        }
        else if (animationType == EffectAnimationType.AnimationType2)
        {
            if (this.animationDirection == EffectAnimationDirection.AnimationDirectionLeft)
            {
                animationAnchor.GetComponent<Animation>().Play("uidamage_animation2");
            }
            else
            {
                animationAnchor.GetComponent<Animation>().Play("uidamage_animation1");
            }
        }
    }


    //播放结束，或者给回调
    public void AnimationEnd()
    {
        // Unity defers Destroy to the end of the frame, so the callback below still runs while the
        // object exists.
        GameObject.Destroy(gameObject);
        m_callBack();
    }

    void SetText(EffectTextType textType,string t)
    {
        this.animationAnchor.GetComponent<UIWidget>().alpha =1;
        ClearSpriteArray();
        // TextType3 resets alpha and clears the old sprites but builds no new ones.
        if (textType == EffectTextType.TextType3)
        {
            return;
        }
    
        int i = 0;
        float w = 0;
        arrSprites = new List<UISprite>();
        string name = string.Empty;
        foreach (char c in t)
        {
            scaleAnchor.transform.localScale = this.scale * Vector3.one;
            Debug.Log(c.ToString());
            GameObject go = (GameObject)GameObject.Instantiate(goNumber);
            go.SetActive(true);
            go.transform.parent = scaleAnchor.transform;
            go.transform.ResetLocal();
            UISprite sprite = go.GetComponent<UISprite>();
            // The first character is parsed as a digit and picks an icon: 1 to 4 map to the four
            // names below, and any other digit leaves the name empty. The second character is
            // always drawn as the plus sprite whatever it is, and later characters use the sprite
            // named after the character.
            if (i == 0)
            {
                arrSprites.Add(sprite);
                if (int.Parse(c.ToString()) == 1)
                {
                    name = "haogandu";
                }
                else if (int.Parse(c.ToString()) == 2)
                {
                    name = "qizhi";
                }
                else if (int.Parse(c.ToString()) == 3)
                {
                    name = "xiuyang";
                }
                else if (int.Parse(c.ToString()) == 4)
                {
                    name = "xueshi";
                }
                //显示图片
                sprite.spriteName = "LoveNum/num" + (int)textType + "/" + name;
                sprite.MakePixelPerfect();
                w += sprite.width;
            }
            else if (i == 1)
            {
                arrSprites.Add(sprite);
                //显示+
                sprite.spriteName = "LoveNum/num" + (int)textType + "/plus";
                sprite.MakePixelPerfect();
                w += sprite.width;
            }
            else
            {
                arrSprites.Add(sprite);
                sprite.spriteName = "LoveNum/num" + (int)textType + "/" + c.ToString();
                sprite.MakePixelPerfect();
                w += sprite.width;
            }
            i++;
            Debug.Log(sprite.width);
        }
        // Centres the row on zero. E.g. widths 40, 20, 30 and 30 total 120, so the sprites start
        // at x -60, -20, 10 and 40.
        float x = -w / 2;
        foreach (UISprite s in arrSprites)
        {
            s.transform.localPosition = new Vector3(x, s.transform.localPosition.y, s.transform.localPosition.z);
            x += s.width;
        }
    }
}
