/*
 * Shows one floating damage, heal, energy, status or passive-skill marker above a battle role on
 * the UI. Begin gets an instance from the battle system's float-effect controller. SetInit turns
 * the FloatEffectType into a display kind, a digit style, an animation, a direction, a delay and a
 * graphic offset. ResetStart then sets the display window and arms the effect. OnUpdate, driven
 * from outside, follows the role's model on screen and builds the content and starts an animation
 * on the first frame inside the window. IsRunning reports false once the window has passed. Digit
 * sprites are pooled per instance and reused on every rebuild.
 */
using UnityEngine;
using System.Collections.Generic;
namespace BattleClient
{
    public class UiFloatEffect : MonoBehaviour
    {



        /// <summary>
        /// Chooses how StartAnimation moves the content. AnimationType1 and AnimationType2 play
        /// clips on animationAnchor. AnimalStatic plays no clip and only resets the anchor
        /// transforms.
        /// </summary>
        public enum AnimationType
        {
            AnimalStatic = 0,
            AnimationType1 = 1,
            AnimationType2 = 2,


        }

        /// <summary>
        /// Set from the role's roleIndex. It only matters for AnimationType2, where it picks which
        /// of two clips plays.
        /// </summary>
        public enum AnimationDirection
        {
            AnimationDirectionLeft = 1,
            AnimationDirectionRight =2,

        }

        /// <summary>
        /// The numeric value picks the digit sprite folder in SetText. For example, TextDamage (3)
        /// draws digits from "Number/Number3/".
        /// </summary>
        public enum TextType
        {
            TextDamage = 3,
            TextCure = 1,
            TextCriticalDamage = 4,
            TextCriticalCure = 2,
            TextAddMpBySelf = 5,
        }

        private TextType textType = TextType.TextDamage;
        /// <summary>
        /// The original event type. SetText and EnableGraphic read it again, for sign sprites, word
        /// prefixes and the graphic sprite name.
        /// </summary>
        private FloatEffectType type;
        private AnimationType animationType;
        private AnimationDirection animationDirection;
        /// <summary>
        /// Chooses which Enable method OnUpdate calls on the first frame inside the window.
        /// </summary>
        private UiFloatEffectType floatType;
        private string buffName;
        public ClientRole role;


        /// <summary>
        /// Stays false after SetInit until ResetStart runs, so a configured effect stays idle until
        /// it is armed.
        /// </summary>
        private bool hasStart;



        /// <summary>
        /// The local y that EnableGraphic gives the graphic sprite. CalDeitaYForGraphic supplies
        /// it.
        /// </summary>
        private float deitaYForGraphic;
        /// <summary>
        /// Seconds added to Time.time in Init to give startTime.
        /// </summary>
        private float delay;
        /// <summary>
        /// The display window runs from startTime up to endTime. Both are computed in Init.
        /// </summary>
        private float startTime;
        private float endTime;
        /// <summary>
        /// Read after the Enable calls, so sprite visibility matches what was actually built.
        /// </summary>
        private bool showSprite;
        private bool showLabel;
        private GameObject targetRoleModel;
        /// <summary>
        /// The value drawn as digits. Zero draws nothing unless forceShow is set.
        /// </summary>
        private int num;
        public bool forceShow;
        /// <summary>
        /// True only from ResetStart until the first OnUpdate at or after endTime.
        /// </summary>
        private bool m_bIsRunning;
        /// <summary>
        /// World-space lift above the model's pivot, added before projecting to the screen in
        /// UpdatePosition.
        /// </summary>
        private Vector3 offInY = new Vector3(0, 1.3f, 0); //默认调整值，可修改

        public GameObject animationAnchor;
        /// <summary>
        /// Parent of all digit sprites. AddNumberItem scales it to scale, and EnableGraphic sets it
        /// back to 1.
        /// </summary>
        public GameObject scaleAnchor;
        public AnimationClip clip1;

        public UILabel label;
        public UISprite sprite;

        //debugpanel
        private bool m_bGUIShow = false;

        /// <summary>
        /// Editable text for the debug panel. EnableText also overwrites it with num.
        /// </summary>
        string text = "123";

        /// <summary>
        /// True until the first OnUpdate inside the window, so the content is built and the
        /// animation started once per run. Init sets it back to true.
        /// </summary>
        bool first = true;


        /// <summary>
        /// The template cloned for each digit or word sprite.
        /// </summary>
        public GameObject goNumber;

        /// <summary>
        /// Inactive digit objects kept for reuse by CreateNumberObject.
        /// </summary>
        private List<GameObject> m_listNumberObjects = new List<GameObject>();

        /// <summary>
        /// Applied to scaleAnchor while digits are shown, so numbers draw at 1.2 times their
        /// pixel-perfect size.
        /// </summary>
        public float scale = 1.2f;

        

        /// <summary>
        /// The sprites that currently make up the number, from left to right. SetText uses the list
        /// to center them, and ClearSpriteArray uses it to return them to the pool.
        /// </summary>
        private List<UISprite> arrSprites = new List<UISprite>();

        /// <summary>
        /// Maps a graphic-style effect type to a sprite path. Types not listed return null, and
        /// then EnableGraphic shows nothing. The Add and Sub damage types and their critical
        /// variants share sprites.
        /// </summary>
        private static string GetSpriteName(FloatEffectType type)
        {
            switch (type)
            {
                case FloatEffectType.MigicImmune:
                    return "Battle/Number/Other/0002";
                case FloatEffectType.PhysicImmune:
                    return "Battle/Number/Other/0003";
                case FloatEffectType.SkillImmune:
                    return "Battle/Number/Other/0033";
                case FloatEffectType.Invincible:
                    return "Battle/Number/Other/0014";
                case FloatEffectType.JingHua:
                    return "Battle/Number/Other/0005";
                case FloatEffectType.QuSan:
                    return "Battle/Number/Other/0006";
                case FloatEffectType.KillEnemyReward:
                    return "Battle/Number/Other/0007";
                case FloatEffectType.AssistAttack:
                    return "Battle/Number/Other/0008";
                case FloatEffectType.Dodge:
                    return "Battle/Number/Other/0009";
                case FloatEffectType.JiSi:
                    return "Battle/Number/Other/0010";
                case FloatEffectType.FanJi:
                    return "Battle/Number/Other/0012";
                case FloatEffectType.MianKong:
                    return "Battle/Number/Other/0013";
                case FloatEffectType.AddDamage:
                    return "Battle/Number/Other/0016";
                case FloatEffectType.SubDamage:
                    return "Battle/Number/Other/0015";
                case FloatEffectType.CriticalAddDamage:
                    return "Battle/Number/Other/0016";
                case FloatEffectType.CriticalSubDamage:
                    return "Battle/Number/Other/0015";
                case FloatEffectType.ApPromopt:
                    return "Battle/Number/Other/0017";
                case FloatEffectType.DppPromopt:
                    return "Battle/Number/Other/0018";
                case FloatEffectType.DmpPromopt:
                    return "Battle/Number/Other/0019";
                case FloatEffectType.CpPropmopt:
                    return "Battle/Number/Other/0020";
                case FloatEffectType.DcpPromopt:
                    return "Battle/Number/Other/0021";
                case FloatEffectType.TpPromopt:
                    return "Battle/Number/Other/0022";   
                case FloatEffectType.DtpPromopt:
                    return "Battle/Number/Other/0023";
                case FloatEffectType.ApReduce:
                    return "Battle/Number/Other/0024"; 
                case FloatEffectType.DppReduce:
                    return "Battle/Number/Other/0025";
                case FloatEffectType.DmpReduce:
                    return "Battle/Number/Other/0026";
                case FloatEffectType.CpReduce:
                    return "Battle/Number/Other/0027";
                case FloatEffectType.DcpReduce:
                    return "Battle/Number/Other/0028";
                case FloatEffectType.TpReduce:
                    return "Battle/Number/Other/0029";
                case FloatEffectType.DtpReduce:
                    return "Battle/Number/Other/0030";
                case FloatEffectType.SubEngry:
                    return "Battle/Number/Other/0032";
                default:
                    return null;
            }
        }

        /// <summary>
        /// The four damage-modifier types keep their graphic at local y 0. Every other graphic is
        /// placed at y -10.
        /// </summary>
        private static float CalDeitaYForGraphic(FloatEffectType type)
        {

            if (type == FloatEffectType.AddDamage 
                || type == FloatEffectType.SubDamage
                || type == FloatEffectType.CriticalAddDamage
                || type == FloatEffectType.CriticalSubDamage)
            {
                return 0;
            }
            else
            {
                return -10;
            }
          

        }

        /// <summary>
        /// The default is TextCure. Plain damage and the three damage-over-time types return
        /// TextDamage at once. The critical types give TextCriticalDamage, and AddEnergy gives
        /// TextAddMpBySelf. For example, Cure or any unlisted type yields TextCure.
        /// </summary>
        private static TextType SelectTextType(FloatEffectType type)
        {
            TextType tempTextType = TextType.TextCure;
            if (type == FloatEffectType.Damage
                || type == FloatEffectType.PlusSignDamage
                || type == FloatEffectType.SubSignDamage
                || type == FloatEffectType.ZhongDu
                || type == FloatEffectType.LiuXue
                || type == FloatEffectType.RanShao)
            {
                return TextType.TextDamage;
            }
            if (type == FloatEffectType.Critical
                || type == FloatEffectType.CriticalPlusSignDamage
                || type == FloatEffectType.CriticalSubSignDamage)
            {
                tempTextType = TextType.TextCriticalDamage;
            }
            if (type == FloatEffectType.AddEnergy)
            {
                tempTextType = TextType.TextAddMpBySelf;
            }
            return tempTextType;
        }

        /// <summary>
        /// Numeric damage, heal and energy events show as digits (Text). PassiveSkill shows its
        /// buff name in the label (TextA). Every other type falls to Graphic.
        /// </summary>
        private static UiFloatEffectType SelectFloatType(FloatEffectType type)
        {
            switch (type)
            {
                case FloatEffectType.PlusSignDamage:
                case FloatEffectType.SubSignDamage:
                case FloatEffectType.CriticalPlusSignDamage:
                case FloatEffectType.CriticalSubSignDamage:
                case FloatEffectType.AddEnergy:
                case FloatEffectType.ZhongDu:
                case FloatEffectType.LiuXue:
                case FloatEffectType.RanShao:
                case FloatEffectType.Damage:
                case FloatEffectType.Cure:
                case FloatEffectType.Critical:
                    {
                        return UiFloatEffectType.Text;
                    }
                case FloatEffectType.PassiveSkill:
                    {
                        return UiFloatEffectType.TextA;
                    }
                default:
                    return UiFloatEffectType.Graphic;
            }
        }

        /// <summary>
        /// Critical uses AnimationType2 and PassiveSkill stays static. Every other type uses
        /// AnimationType1.
        /// </summary>
        private static AnimationType SelectAnimationiType(FloatEffectType type)
        {
            AnimationType tempType = AnimationType.AnimationType1;
            if (type == FloatEffectType.Critical)
            {
                tempType = AnimationType.AnimationType2;
            }
            if (type == FloatEffectType.PassiveSkill)
            {
                tempType = AnimationType.AnimalStatic;
            }
            return tempType;
        }

        /// <summary>
        /// A roleIndex of 9 or more gives Right, anything lower gives Left. For example, 8 gives
        /// Left and 9 gives Right.
        /// </summary>
        private static AnimationDirection SelectAnimationDictionin(ClientRole role)
        {
            
            AnimationDirection tempType = AnimationDirection.AnimationDirectionLeft;
            if (role.roleIndex >= 9)
            {
                tempType = AnimationDirection.AnimationDirectionRight;
            }

            return tempType;
        }

        /// <summary>
        /// Most types wait 0.2 s before showing. The immunity, invincible, dodge and AddEnergy
        /// markers show at once.
        /// </summary>
        private static float CalDelayTime(FloatEffectType type)
        {
            if (type != FloatEffectType.PhysicImmune
                && type != FloatEffectType.MigicImmune
                && type != FloatEffectType.SkillImmune
                && type != FloatEffectType.Invincible
                && type != FloatEffectType.Dodge
                && type != FloatEffectType.AddEnergy)
            {

                return 0.2f;
            }
            return 0;
        }

        /// <summary>
        /// Creation and configuration happen in the controller from GetUIFloatEffectCtrl. This
        /// method only forwards the arguments.
        /// </summary>
        public static UiFloatEffect Begin(ClientRole role, FloatEffectType type, int num=0, bool forceShow=false,string strBuffName=null)
        {
            return BattleClientSystem.GetInstance.GetUIFloatEffectCtrl().CreateFloatEffect(role, type, num, forceShow, strBuffName);
        }

        // Use this for initialization
        void Start()
        {
            // Unity calls Start once, on the first frame the component is enabled. It runs Init,
            // which recomputes the window from the current delay and clears the digits.
            Init();
        }

        /// <summary>
        /// Builds digits only for a nonzero num or when forced. For example, num 0 without
        /// forceShow leaves showLabel false and nothing is drawn.
        /// </summary>
        private void EnableText()
        {
            if (num!=0 || forceShow == true)
            {
                text = num.ToString();
                SetText(textType, num.ToString());                                                             
            }

        }

        /// <summary>
        /// With a null buffName the label stays hidden and showLabel stays false.
        /// </summary>
        private void EnableTextA()
        {
            if (buffName != null)
            {
                label.gameObject.SetActive(true);
                label.text = buffName;
                showLabel = true;
            }
        }

        /// <summary>
        /// Returns every digit sprite to the pool and hides the label.
        /// </summary>
        private void DisableText()
        {
            ClearSpriteArray();
            label.gameObject.SetActive(false);
            showLabel = false;
        }



        private void EnableGraphic()
        {
           
            // AddNumberItem may have left scaleAnchor at scale, so the graphic is put back to its
            // natural size here.
            scaleAnchor.transform.localScale = Vector3.one;
            
            string spriteName = GetSpriteName(type);
            if (spriteName == null)
                {
                    return;
                }


                {
                    // Copies the sprite's local position and replaces only its y.
                    Vector3 tmpVector3 = new Vector3(sprite.transform.localPosition.x,
                        sprite.transform.localPosition.y,
                        sprite.transform.localPosition.z);
                    tmpVector3.y = deitaYForGraphic;
                    sprite.transform.localPosition = tmpVector3;
                    
                    
                }
                sprite.spriteName = spriteName;
                sprite.gameObject.SetActive(true);
                // Sizes the sprite to its atlas image before it is shown.
                sprite.MakePixelPerfect();
                showSprite = true;
        }

        private void DisableGraphic()
        {
            sprite.gameObject.SetActive(false);
            showSprite = false;
        }

        /// <summary>
        /// Does nothing until ResetStart has set both hasStart and m_bIsRunning. Before startTime
        /// nothing changes. Inside the window the marker follows its model every frame. The first
        /// update at or after endTime clears m_bIsRunning. For example, with a 0.2 s delay armed at
        /// time 10.0, the content appears at 10.2 and the run ends at the first update at or after
        /// 11.2.
        /// </summary>
        public void OnUpdate()
        {
           
            if (!hasStart)
            {
                return;
            }
            if (!m_bIsRunning)
            {
                return;
            }
               
            float currentTime = Time.time;
            if (currentTime >= startTime)
            {
                
                if (currentTime < endTime)
                {

                    UpdatePosition();
                    
                       
                       
                        // Content is built on the first frame inside the window, not at arming
                        // time, so the delay also holds back the sprites and the animation.
                        if (first)
                        {
                             if (floatType == UiFloatEffectType.Text)
                             {
                                 EnableText();
                             }
                             else if (floatType == UiFloatEffectType.Graphic)
                             {
                                 EnableGraphic();
                             }
                             else if (floatType == UiFloatEffectType.Mixed)
                             {
                                 EnableText();
                                 EnableGraphic();
                             }
                             else if (floatType == UiFloatEffectType.TextA)
                             {
                                 EnableTextA();
                             }
                            
                            
                            // Visibility is applied after the Enable calls. A type whose Enable
                            // method built nothing keeps both the sprite and the label hidden.
                            gameObject.SetActive(true);
                            sprite.gameObject.SetActive(showSprite);
                            label.gameObject.SetActive(showLabel);
                            
                            // Plays once per run, right after the content exists.
                            StartAnimation(animationType);
                            
                            first = false;
                        }
                    
                }
                else
                {
                    m_bIsRunning = false;
                }
            }
            


        }

        /// <summary>
        /// Projects the model position, raised by offInY, to screen space with the battle camera,
        /// then to world space with the UI camera. z is forced to 0. Nothing moves when there is no
        /// model or UICamera.currentCamera is null, so the marker keeps its last position.
        /// </summary>
        public void UpdatePosition()
        {
            if (targetRoleModel != null)
            {
                Vector3 pos = targetRoleModel.transform.position + offInY;              
                Vector3 screenPos = BattleClientScene.GetInstance().GetBattleCamera().WorldToScreenPoint(pos);
                Vector3 posOut = Vector3.zero;
                if (UICamera.currentCamera != null)
                {
                    posOut = UICamera.currentCamera.ScreenToWorldPoint(screenPos);
                    posOut.z = 0;
                    gameObject.transform.position = posOut;
                }
            }

            
        }



        /// <summary>
        /// Drawn only when m_bGUIShow is true. The buttons replay clips and render the text field
        /// in each TextType.
        /// </summary>
        public void OnGUI()
        {
            if (!m_bGUIShow)
            {
                return;
            }
            text = GUI.TextField(new Rect(0, 0, 200, 80),text);

            if (GUI.Button(new Rect(100, 0, 200, 100), "Play"))
            {
                
                animationAnchor.GetComponent<Animation>().Play("uidamage_animation1");
            }

            if (GUI.Button(new Rect(300, 0, 200, 100), "StartAnimation（1）"))
            {

                StartAnimation(AnimationType.AnimationType1);
            }

            if (GUI.Button(new Rect(500, 0, 200, 100), "StartAnimation（2）"))
            {
                animationDirection = AnimationDirection.AnimationDirectionLeft;
                StartAnimation(AnimationType.AnimationType2);
            }

            if (GUI.Button(new Rect(700, 0, 200, 100), "StartAnimation（3）"))
            {
                animationDirection = AnimationDirection.AnimationDirectionRight;
                StartAnimation(AnimationType.AnimationType2);
            }


            {
                int i = 200;
                if (GUI.Button(new Rect(0, i, 200, 100), "Test Type1"))
                {
                    SetText(TextType.TextDamage, text);
                }
                i += 80;
                if (GUI.Button(new Rect(0, i, 200, 100), "Test Type1"))
                {
                    SetText(TextType.TextCure, text);
                }
                i += 80;
                if (GUI.Button(new Rect(0, i, 200, 100), "Test Type1"))
                {
                    SetText(TextType.TextCriticalDamage, text);
                }
                i += 80;
                if (GUI.Button(new Rect(0, i, 200, 100), "Test Type1"))
                {
                    SetText(TextType.TextCriticalCure, text);
                }
                i += 80;
                if (GUI.Button(new Rect(0, i, 200, 100), "Test Type1"))
                {
                    SetText(TextType.TextAddMpBySelf, text);
                }
            }


            if (GUI.Button(new Rect(500, 500, 100, 100), "Begin"))
            {
                
            }

        }

        /// <summary>
        /// Returns each current digit object to the pool before emptying the list.
        /// </summary>
        private void ClearSpriteArray()
        {
            foreach (UISprite temSprite in arrSprites)
            {
                ProcessNumberObjectDead(temSprite.gameObject);
            }
            arrSprites.Clear();
        }

        /// <summary>
        /// AnimationType1 plays clip 3. AnimationType2 plays clip 2 for Left and clip 1 for Right.
        /// AnimalStatic plays no clip and resets the anchors to their rest position and scale.
        /// </summary>
        private void StartAnimation(AnimationType animationType)
        {
            if(animationType == AnimationType.AnimationType1)
            {
                animationAnchor.GetComponent<Animation>().Play("uidamage_animation3");
            }
            else if (animationType == AnimationType.AnimationType2)
            {
                if (animationDirection == AnimationDirection.AnimationDirectionLeft)
                {
                    animationAnchor.GetComponent<Animation>().Play("uidamage_animation2");
                }
                else
                {
                    animationAnchor.GetComponent<Animation>().Play("uidamage_animation1");
                }
            }
            else if (animationType == AnimationType.AnimalStatic)
            {
                animationAnchor.transform.localPosition = Vector3.zero;
                animationAnchor.transform.localScale = Vector3.one;
                scaleAnchor.transform.localScale = Vector3.one;
            }
        }


        /// <summary>
        /// Rebuilds the row of digit sprites for t in the style of textType. The text is first
        /// given a leading '-' if it lacks one. That dash becomes a "Jian" sprite for the SubSign
        /// types and a "Jia" sprite for the PlusSign types, and is dropped for every other type.
        /// For example, num 123 as Damage becomes "-123", which gives sprites 1, 2 and 3. As
        /// SubSignDamage it gives Jian, 1, 2 and 3.
        /// </summary>
        private void SetText(TextType textType,string t)
        {
            
            // Sets alpha back to full in case an earlier animation faded the anchor.
            UIWidget myWidget = this.animationAnchor.GetComponent<UIWidget>();
            myWidget.alpha = 1f;

            ClearSpriteArray();
            if (t.Substring(0, 1) != "-")
            {
                t = "-"+t;
            }
            
            float marginX = 0;
            string strSpriteName = string.Empty;
            arrSprites = new List<UISprite>();
            string strType = string.Empty;
            // Each of the three damage-over-time types gets a word sprite from "Number/Word2/" in
            // front of the digits. That sprite is counted in the width and centered with the
            // digits.
            if (type == FloatEffectType.ZhongDu || type == FloatEffectType.LiuXue || type == FloatEffectType.RanShao)
            {
                switch (type)
                {
                    case FloatEffectType.LiuXue:
                        strType = "LiuXue";
                        break;
                    case FloatEffectType.RanShao:
                        strType = "RanShao";
                        break;
                    case FloatEffectType.ZhongDu:
                        strType = "ZhongDu";
                        break;
                    default:
                        break;
                }
                int wide = AddNumberItem("Word2/" + strType);
                marginX += wide;
            }
            foreach (char c in t)
            {
                bool isNumber = false;
                if (c == '-' && (type == FloatEffectType.SubSignDamage || type == FloatEffectType.CriticalSubSignDamage))
                {
                    strSpriteName = "Jian";
                    isNumber = true;
                }
                else if (c == '-' && (type == FloatEffectType.PlusSignDamage ||type == FloatEffectType.CriticalPlusSignDamage))
                {
                    strSpriteName = "Jia";
                    isNumber = true;
                }
                

                else if (c == '-')
                {
                    isNumber = false;
                }
                else
                {
                    strSpriteName = c.ToString();
                    isNumber = true;
                }

                if (isNumber)
                {
                    // For example, textType TextCure (1) and digit 7 give the sprite
                    // "Number/Number1/7".
                    int wide = AddNumberItem("Number" + ((int)textType).ToString() + "/" + strSpriteName);
                    marginX += wide;
                }
                   
            }

            // Centers the row on the anchor. The first sprite goes at -marginX/2 and each next one
            // is shifted by the width of the one before. For example, three 20-wide sprites land
            // at x -30, -10 and 10.
            float deitaX = -marginX/2;
            foreach(UISprite temSprite in arrSprites)
            {
                temSprite.transform.localPosition = new Vector3(deitaX, temSprite.transform.localPosition.y,
                    temSprite.transform.localPosition.z);
                deitaX += temSprite.width;
            }
        }
  
        /// <summary>
        /// Takes a pooled or new digit object and parents it under scaleAnchor with a reset local
        /// transform. It sets the sprite to "Number/" + str and makes it pixel-perfect, records it
        /// in arrSprites, and returns its width for SetText's layout.
        /// </summary>
        private int AddNumberItem(string str)
        {
            scaleAnchor.transform.localScale = scale * Vector3.one;
            GameObject obj = CreateNumberObject(goNumber);
            obj.SetActive(true);
            obj.transform.parent = scaleAnchor.transform;
            obj.transform.ResetLocal();

            UISprite sprite = obj.GetComponent<UISprite>();
            arrSprites.Add(sprite);
            sprite.spriteName = "Number/" + str;
            sprite.MakePixelPerfect();
            return sprite.width;
        }

        /// <summary>
        /// Computes the window from the current time plus delay: 1.5 s for TextA and 1 s for all
        /// other kinds. It also hides the label and sprite, restores alpha, sets first back to true
        /// and returns old digits to the pool. floatType and delay come from SetInit, so SetInit
        /// must run first.
        /// </summary>
        public void Init()
        {
            startTime = Time.time + delay;
            if (floatType == UiFloatEffectType.TextA)
            {
                endTime = startTime + 1.5f;
            }
            else
            {
                endTime = startTime + 1f;
            }
            
            label.gameObject.SetActive(false);
            sprite.gameObject.SetActive(false);

            
            UIWidget myWidget = this.animationAnchor.GetComponent<UIWidget>();
            myWidget.alpha = 1f;
            
            first = true;

            if (string.IsNullOrEmpty(text))
            {
            }
            ClearSpriteArray();
        }




        /// <summary>
        /// 以复制的形式创建物件
        /// </summary>
        /// <param name="objResNum"></param>
        private GameObject CreateNumberObject(GameObject objResNum)
        {
           
            // A null template yields null, and AddNumberItem would then have no object to use.
            if (objResNum == null) return null;
            GameObject numObj = null;
            // Reuses the first pooled object before cloning a new one. A clone keeps the
            // template's name.
            if (m_listNumberObjects.Count > 0)
            {
                numObj = m_listNumberObjects[0];
                m_listNumberObjects.Remove(numObj);
            }
            if (numObj == null)
            {
                numObj = Instantiate(objResNum) as GameObject;
                numObj.name = objResNum.name;
            }
            else
            {
                numObj.SetActive(true);
            }
            return numObj;
        }

        /// <summary>
        /// 当伤害飘字死亡时的处理(将其放入列表准备重用)
        /// </summary>
        /// <param name="objDead"></param>
        private bool ProcessNumberObjectDead(GameObject objDead)
        {
            if (objDead == null) return false;
            objDead.SetActive(false);
            m_listNumberObjects.Add(objDead);
            return true;
        }


        /// <summary>
        /// Configures the effect for a new event without starting it. It derives every display
        /// choice from eType and role and hides any content left from an earlier run. role must be
        /// non-null, because its model and roleIndex are read. hasStart stays false until
        /// ResetStart.
        /// </summary>
        public void SetInit(ClientRole role, FloatEffectType eType, int iNum, bool bForceShow, string strBuffName)
        {
            this.role = role;
            hasStart = false;

            floatType = SelectFloatType(eType);
            textType = SelectTextType(eType);
            animationType = SelectAnimationiType(eType);
            animationDirection = SelectAnimationDictionin(role);
            targetRoleModel = role.model;

            forceShow = bForceShow;
            num = iNum;
            delay = CalDelayTime(eType);
            type = eType;
            deitaYForGraphic = CalDeitaYForGraphic(eType);
            DisableGraphic();
            DisableText();

            buffName = strBuffName;
        }

        /// <summary>
        /// Arms the effect: Init sets the window, then both flags let OnUpdate proceed. It should
        /// follow SetInit, so that Init sees the new delay and floatType.
        /// </summary>
        public void ResetStart()
        {
            Init();
            hasStart = true;
            m_bIsRunning = true;
            
        }

        /// <summary>
        /// False before ResetStart and after the window has passed.
        /// </summary>
        public bool IsRunning()
        {
            return m_bIsRunning;
        }
    }
    

}
