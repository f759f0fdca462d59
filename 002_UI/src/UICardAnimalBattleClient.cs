/*
 * Drives the card animal part of the battle HUD: an energy collecting button whose four ring icons
 * light up as energy rises, small and big skill buttons for the animal, and a head panel with its
 * HP and MP. Awake caches child objects by path, and Start wires the three click handlers and
 * builds the collecting effect; both must run before the other methods touch those fields. The
 * battle client pushes state in through SetTargetEnergySliderValue, SetCardAnimalMPHPValue and the
 * show and hide methods. Clicks go back out through OnInput, ManualFireSkill and ManualCallAnimal.
 * InitCardAnimalBattle clears the per-battle flags and icons.
 */
using UnityEngine;
using UI;
using BattleClient;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class UICardAnimalBattleClient : MonoBehaviour
{
    private GameObject bottomRight;
    private GameObject bottomLeft;
    private GameObject bottomCenter;
    public GameObject absorbEngry;

    private GameObject btnSmall;
    private GameObject btnBig;

    public GameObject btnSmallInDeque;
    public GameObject btnBigInDeque;

    public GameObject btnCollecting;

    public GameObject goAnimalHead;
    public UISprite spAnimalHeadIcon;
    public UISlider slMp;
    public UISlider slHp;
    public UILabel lbHp;
    public UILabel lbMp;

    private UILabel lbAnimalEnergy;
    private UILabel lbOtherAnimalEnergy;
    private UISlider sliderEnergy;

    private TweenScale bigSkillScale;
    private TweenScale smallSkillScale;
    /// <summary>
    /// Set once energy first reaches 6000 and cleared only by InitCardAnimalBattle, so the ready
    /// effect restarts at most once between resets.
    /// </summary>
    private bool isReadyToCallAnimal = false;

    /// <summary>
    /// -1 differs from any real HP, so the first SetCardAnimalMPHPValue after a reset always writes
    /// the HP display.
    /// </summary>
    private int currentHp = -1;
    private int currentMp = -1;

    private GameObject objEffect;
    private GameObject collectingEffect;
    private GameObject collectingEnough;
    private UITexture textureAdjust;

    private UnityEngine.Transform effectTarget;

    /// <summary>
    /// Last energy value received; the next value is compared with it to detect a rise, and it must
    /// reach 6000 before the animal can be called.
    /// </summary>
    public int currentValue = 0;

    private Transform mTransform;

    private UISprite bgHeadIcon;

    private GameObject EffctReleaseSkill;

    private GameObject EffectHalo;

    private GameObject EffectEnergyBall1;

    private GameObject EffectEnergyBall2;

    private GameObject EffectEnergyBall3;

    private GameObject EffectEnergyBall4;

    private GameObject[] AnimalIcons = new GameObject[4];

    /// <summary>
    /// Whether each ring icon is currently lit, so its sound plays only when its level is crossed,
    /// not on every update.
    /// </summary>
    private bool[] isHaveShowIcon = new bool[4];

    /// <summary>
    /// Fractions of 6000 at which ring icons 0 to 3 light.
    /// </summary>
    private float[] persentLevel = new float[4] { 0.25f, 0.50f, 0.75f, 1f };

    /// <summary>
    /// Restarts every tweener on the object from its beginning, so repeated gains replay the
    /// animation instead of continuing it.
    /// </summary>
    public void PlayAbsorbEngry()
    {
        absorbEngry.SetActive(true);
        UITweener[] t = absorbEngry.GetComponents<UITweener>();
        foreach (UITweener tt in t)
        {
            tt.ResetToBeginning();
            tt.PlayForward();
        }
    }


    void Awake()
    {
        mTransform = gameObject.transform;

        bottomLeft = mTransform.Find("BottomLeft").gameObject;
        bottomCenter = mTransform.Find("BottomCenter").gameObject;
        bottomRight = mTransform.Find("BottomRight").gameObject;
        btnSmall = mTransform.Find("BottomCenter/Content/ButtonSmall").gameObject;
        btnSmallInDeque = btnSmall.transform.Find("InDeque").gameObject;
        btnBig = mTransform.Find("BottomCenter/Content/ButtonBig").gameObject;
        btnBigInDeque = btnBig.transform.Find("InDeque").gameObject;
        btnCollecting = mTransform.Find("BottomLeft/Content/ButtonCollectting").gameObject;
        absorbEngry = mTransform.Find("BottomLeft/AbsorbEngry").gameObject;
        effectTarget = mTransform.Find("BottomLeft/Content/ButtonCollectting/effectTarget");

        smallSkillScale = mTransform.Find("BottomCenter/Content/ButtonSmall/Light").GetComponent<TweenScale>();
        bigSkillScale = mTransform.Find("BottomCenter/Content/ButtonBig/Light").GetComponent<TweenScale>();

        objEffect = mTransform.Find("BottomLeft/Content/ButtonCollectting").gameObject;

        goAnimalHead = bottomRight.transform.Find("AnimalHead").gameObject;
        spAnimalHeadIcon = goAnimalHead.transform.Find("Tu").GetComponent<UISprite>();
        slMp = goAnimalHead.transform.Find("Mp").GetComponent<UISlider>();
        slHp = goAnimalHead.transform.Find("Hp").GetComponent<UISlider>();
        lbMp = goAnimalHead.transform.Find("Mp/mp").GetComponent<UILabel>();
        lbHp = goAnimalHead.transform.Find("Hp/hp").GetComponent<UILabel>();

        bgHeadIcon = PanelTools.FindChild<UISprite>(btnCollecting, "Icon");
        collectingEnough = PanelTools.FindChild(btnCollecting, "SkillCanRelease");
        EffectHalo = PanelTools.FindChild(btnCollecting, "Halo");
        GameObject imagesList = PanelTools.FindChild(btnCollecting, "Huan");

        // Ring icons are the children named 0 to 3 under Huan; all four are switched on and off
        // later by index.
        for (int i = 0; i < 4; i++)
        {
            AnimalIcons[i] = PanelTools.FindChild(imagesList, i.ToString());
        }

        absorbEngry.SetActive(false);
    }

    public void InitCardAnimalBattle()
    {
        isReadyToCallAnimal = false;
        currentHp = -1;
        currentMp = -1;

        // collectingEffect is built in Start, so it may still be null if this runs first.
        if (collectingEffect != null)
            collectingEffect.SetActive(false);

        if (collectingEnough != null)
            collectingEnough.SetActive(false);

        for (int i = 0; i < 4; i++)
        {
            AnimalIcons[i].SetActive(false);
            isHaveShowIcon[i] = false;
        }

        EffectHalo.SetActive(false);

        goAnimalHead.SetActive(false);
    }

    /// <summary>
    /// 战斗ui显示model刷新
    /// </summary>
    public void OnUIBattlePanelRefresh()
    {
        absorbEngry.SetActive(false);
        UpdateAnimalsIcon();
        UpdateSkillIcon();
        // Camp 0's animal decides the layout: in a god animal battle with that animal in battle,
        // the head panel replaces the collecting button; otherwise the button shows and the head
        // hides.
        ClientRole captain = Singleton<BattleClient.BattleClient>.me.camps[0].GetCampAnimal();

        if (Singleton<BattleClient.BattleClient>.me.battleModeType == BattleModeType.GodAnimalBattle &&
            captain != null && captain.isInBattle)
        {
            goAnimalHead.SetActive(true);
            btnCollecting.SetActive(false);
        }
        else
        {
            goAnimalHead.SetActive(false);
            btnCollecting.SetActive(true);
        }
    }

    public void UpdateSkillIcon()
    {
        BattleClient.BattleClient client = Singleton<BattleClient.BattleClient>.me;
        bool show = false;

        // Both queued markers are cleared on every refresh; a successful button click turns its
        // marker back on until the next refresh.
        btnSmallInDeque.SetActive(show);

        btnBigInDeque.SetActive(show);

        ClientRole captain = client.camps[0].GetCampAnimal();

        // Needs the animal to have skills at indices 1 and 2; their skill table entries supply the
        // icons written to the Tu sprites of the big and small buttons.
        if (client.hasInit && captain != null)
        {
            int bigSkillId = 0;
            int smallSkillId = 0;
            Skill skill1 = captain.GetSkillFromIndex(1);
            Skill skill2 = captain.GetSkillFromIndex(2);
            bigSkillId = skill1.data.Id;
            smallSkillId = skill2.data.Id;

            SkillTableData bigSkillData = Table<SkillTableData>.me.GetById(smallSkillId);
            SkillTableData smallKillData = Table<SkillTableData>.me.GetById(bigSkillId);

            btnBig.transform.Find("Tu").GetComponent<UISprite>().spriteName = bigSkillData.Icon;
            btnSmall.transform.Find("Tu").GetComponent<UISprite>().spriteName = smallKillData.Icon;
        }
    }

    void Start()
    {
        UIEventListener.Get(btnSmall).onClick = OnButtonSmallSkill;
        UIEventListener.Get(btnBig).onClick = OnButtonBigSkill;
        UIEventListener.Get(btnCollecting).onClick = OnButtonCollecting;

        // The effect is parented under the collecting button at zero offset, unit scale and no
        // rotation, then left inactive.
        GameObject obj = Resources.Load<GameObject>("UIPrefab/Effect/UI_Effect/UI_Effect_XiQuNengLiang");
        GameObject go = Instantiate(obj) as GameObject;
        if (go != null)
        {
            go.transform.parent = objEffect.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            collectingEffect = go;
        }

        Debuger.Log("------OnStart()------");

        collectingEffect.SetActive(false);
        collectingEnough.SetActive(false);
    }

    private void UpdateAnimalsIcon()
    {
        ClientRole role = Singleton<BattleClient.BattleClient>.me.camps[0].GetCampAnimal();
        if (role != null)
        {
            string name = "Battling/" + Singleton<BattleClient.BattleClient>.me.camps[0].GetCampAnimal().data.Id.ToString();
            bgHeadIcon.spriteName = name;
            spAnimalHeadIcon.spriteName = name;
        }
    }

    void Update()
    {
    }


    private void OnButtonSmallSkill(GameObject obj)
    {
        // Manual skill input is ignored during auto battle; OnInput must accept these camp and
        // button values before the skill fires and the queued marker shows.
        if (Singleton<BattleClient.BattleClient>.me.IsAutoBattle)
            return;

        int camp = 6;
        int skillButton = 1;

        if (Singleton<BattleClient.BattleClient>.me.OnInput(camp, skillButton, false))
        {
            Singleton<BattleClient.BattleClient>.me.ManualFireSkill(camp, skillButton);
            btnSmallInDeque.SetActive(true);
        }
    }

    private void OnButtonBigSkill(GameObject obj)
    {
        if (Singleton<BattleClient.BattleClient>.me.IsAutoBattle)
            return;

        int camp = 6;
        int skillButton = 2;

        if (Singleton<BattleClient.BattleClient>.me.OnInput(camp, skillButton, false))
        {
            Singleton<BattleClient.BattleClient>.me.ManualFireSkill(camp, skillButton);
            btnBigInDeque.SetActive(true);
        }
    }

    /// <summary>
    /// The tween is played forward even when deactivating, whereas ActiveSmallSkill plays only on
    /// activation.
    /// </summary>
    public void ActiveBigSkill(bool isActive)
    {
        bigSkillScale.gameObject.SetActive(isActive);
        bigSkillScale.enabled = isActive;
        bigSkillScale.PlayForward();
    }

    public void ActiveSmallSkill(bool isActive)
    {
        smallSkillScale.gameObject.SetActive(isActive);
        smallSkillScale.enabled = isActive;
        if (isActive)
            smallSkillScale.PlayForward();
    }

    /// <summary>
    /// Shows or hides the collecting area per show, and always hides the head panel, the skill
    /// buttons and both skill light tweens.
    /// </summary>
    public void ReadyToCollecting(bool show)
    {
        SetActiveOfContent(show, false);
        bigSkillScale.gameObject.SetActive(false);
        smallSkillScale.gameObject.SetActive(false);
    }

    public void EnterCardAnimalBattle()
    {
        SetActiveOfContent(false, true);
    }

    public void ExitCardAnimalBattle()
    {
        SetActiveOfContent(false, false);
    }

    /// <summary>
    /// left controls the bottom-left collecting area; right controls the head panel and the
    /// bottom-center skill buttons together.
    /// </summary>
    private void SetActiveOfContent(bool left, bool right)
    {
        bottomLeft.SetActive(left);
        goAnimalHead.SetActive(right);
        bottomCenter.SetActive(right);
    }

    public void SetTargetEnergySliderValue(int current, int target, float fTime)
    {
        // The absorb animation plays only when energy grows, not when it stays level or drops.
        if (current > currentValue)
        {
            PlayAbsorbEngry();
        }
        currentValue = current;

        // Example: current 1600 gives about 0.27, lighting icon 0 with the U_0020 sound. A later
        // 6000 gives 1.0, lighting icons 1 and 2 with U_0020 and icon 3 with U_0021 plus the ready
        // check. A drop to 1000, about 0.17, turns all four off again.
        float pn = ((float)current) / 6000;
        for (int i = 0; i < 4; ++i)
        {
            if (pn >= persentLevel[i] && isHaveShowIcon[i] == false)
            {
                isHaveShowIcon[i] = true;
                AnimalIcons[i].SetActive(true);
                if (i != 3)
                {
                    // 音效
                    AudioManager.me.Play("Audios/ui/U_0020", AudioManager.ChannelName.TiShi, false, false);
                }

                if (i == 3)
                {
                    // 音效
                    AudioManager.me.Play("Audios/ui/U_0021", AudioManager.ChannelName.TiShi, false, false);
                    onStartCanSkill();
                }
            }
            else if (pn < persentLevel[i] && isHaveShowIcon[i] == true)
            {
                isHaveShowIcon[i] = false;
                AnimalIcons[i].SetActive(false);
            }
        }
    }

    private void onStartCanSkill()
    {
        if (currentValue >= 6000)
        {
            if (isReadyToCallAnimal == false)
            {
                isReadyToCallAnimal = true;
                collectingEnough.transform.localScale = Vector3.one;
                // Toggling off then on makes the ready object's child animations start again from
                // the beginning.
                collectingEnough.SetActive(false);
                collectingEnough.SetActive(true);
            }
        }
    }

    public void SetCardAnimalMPHPValue(int currentHp, int maxHp, int currentMp, int maxMp)
    {
        // HP is redrawn only when it changes; example: 450 of 900 sets the slider to 0.5 and the
        // label to 450/900.
        if (this.currentHp != currentHp)
        {
            this.currentHp = currentHp;
            slHp.value = 1.0f * currentHp / maxHp;
            lbHp.text = currentHp + "/" + maxHp;
        }

        // MP is redrawn whenever the incoming value differs from the stored currentMp.
        if (this.currentMp != currentMp)
        {
            slMp.value = 1.0f * currentMp / maxMp;
            lbMp.text = currentMp + "/" + maxMp;
        }
    }

    public void OnButtonCollecting(GameObject obj)
    {
        // The calling flag is set on every click, even when no call is made; the call itself needs
        // at least 6000 energy and an initialised battle client.
        Battle_GodAnimal.me.isCallingAnimal = true;
        if (currentValue >= 6000 && Singleton<BattleClient.BattleClient>.me.hasInit)
        {
            Singleton<BattleClient.BattleClient>.me.ManualCallAnimal();
        }
    }

    /// <summary>
    /// Needs at least two transforms. The path is their positions with z forced to 1, followed by
    /// the collecting target's position. Example: two sources give a three-point curved path from
    /// the first source through the second to the target.
    /// </summary>
    public void PlayEffectByDefinePath(Transform[] tras, float duration)
    {
        if (tras != null && tras.Length > 1)
        {
            Vector3[] trav = new Vector3[tras.Length + 1];
            for (int i = 0; i < tras.Length; i++)
            {
                trav[i] = tras[i].position;
                trav[i].z = 1f;
            }
            trav[tras.Length] = this.effectTarget.position;

            GameObject particlesEffect = ObjectsPoolMgr.me.CreateParticlesTrailObject("UI_Effect_LiZi_Trail", trav[0]);

            if (particlesEffect != null)
            {
                particlesEffect.transform.parent = UIUtility.GetInstance().rootPanel.transform;
                particlesEffect.transform.position = trav[0];
                particlesEffect.transform.rotation = Quaternion.identity;
                particlesEffect.transform.localScale = Vector3.one;

                HOTween.To(particlesEffect.transform, duration,
                    new TweenParms().Prop("position", new PlugVector3Path(trav, PathType.Curved))
                    .Ease(EaseType.EaseInOutQuart).OnStepComplete(PathCycleComplete));

                // The timer component gets a lifetime 0.1 seconds longer than the tween, so the
                // trail finishes its movement first.
                DestroyByTimeCtrl ctrl = Utils.getComponentSingleton<DestroyByTimeCtrl>(particlesEffect);
                ctrl.Init(false, string.Empty, 0f);
                ctrl.duation = duration + 0.1f;

                particlesEffect.SetActive(true);
            }
        }
    }

    void PathCycleComplete()
    {
    }
}
