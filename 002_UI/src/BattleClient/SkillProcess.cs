/*
 * Binds a role's skill data to its parsed script group and turns skill casts into bullets. Skill
 * fetches the SkillExpParserGroup at its index from the role's ExpGroupSet. SkillProcess adds
 * ClientBullet objects to BattleClient.me.bullets: either one single-target bullet per target, or
 * one bomb bullet carrying the whole target list. Two debug MonoBehaviours drawn in OnGUI follow.
 * One picks a role and property and asks the host debugger to add or subtract a value; the other
 * prints a role's stats.
 */
using UnityEngine;
using BattleInterface;

namespace BattleClient
{
    public class Skill
    {
        public BattleInterface.SkillData data;
        public ClientRole role;
        public int index = 0;
        public SkillExpParserGroup expParserGroup;

        public bool bIsExistExp;

        public Skill(BattleInterface.SkillData data, ClientRole role, int index)
        {
            this.data = data;
            this.role = role;
            this.index = index;
            // The role must already have its expGroupSet and at least one SkillScript entry.
            // bIsExistExp then records whether a group exists for this index.
            SwitchSillScript(role.data.SkillScript[0]);
            bIsExistExp = true;
            if (null == expParserGroup)
                bIsExistExp = false;
        }
        public void SwitchSillScript(string skillScript)
        {
            // Null when the role's set has no group at this index.
            expParserGroup = role.expGroupSet.Get(index);
        }

        /// <summary>
        /// Zero when no script group is bound.
        /// </summary>
        public float GetTotalDuration()
        {
            float total = 0;
            if (expParserGroup != null)
            {
                total = expParserGroup.GetTotalDuation();
            }
            return total;
        }
    }
    class SkillProcess
    {
        public SkillProcess()
        {
        }

        static public void ReleaseBullets(SkillProcessData data,string model,float duation,
                                string casterAnchor, string targetAnchor,BulletTrackType bulletType)
        {
            // A null list logs a warning; an empty list simply makes no bullets.
            if (data.skillTargets == null)
            {
                Debuger.LogWarning("No target exist (ReleaseBullets)");
                return;
            }
            foreach(ClientRole role in data.skillTargets)
            {
                // Each target gets its own BulletData and bullet, each carrying the skill's effect
                // property and value.
                BulletData bData = new BulletData();
                bData.EffectProperty = data.skill.data.EffectProperty;
                bData.EffectValue = data.skill.data.EffectValue;
                bData.Model = model;
                bData.Duation = duation;
                bData.casterAnchor = casterAnchor;
                bData.targetAnchor = targetAnchor;
                bData.trackType = bulletType;
                bData.bulletType = BulletType.Single;

                ClientBullet bullet = new ClientBullet( bData,data.attacker, role);

                bullet.caster = data.attacker;
                bullet.target = role;
                bullet.counter = 1;
                bullet.casterSkill = data.skill;
                BattleClient.me.bullets.Add(bullet);
            }
        }


        static public void ReleaseBomb(SkillProcessData data, string model,float duation,
                                string casterAnchor, string targetAnchor,BulletTrackType bulletType)
        {
            BulletData bData = new BulletData();
            bData.EffectProperty = data.skill.data.EffectProperty;
            bData.EffectValue = data.skill.data.EffectValue;
            bData.Model = model;
            bData.Duation = duation;
            bData.casterAnchor = casterAnchor;
            bData.targetAnchor = targetAnchor;
            bData.trackType = bulletType;
            bData.bulletType = BulletType.Bomb;

            // One bullet serves all targets, so the list goes to the constructor and no single
            // target is set.
            ClientBullet bullet = new ClientBullet( bData,data.attacker, data.skillTargets);

            bullet.caster = data.attacker;
            bullet.counter = 1;
            bullet.casterSkill = data.skill;
            BattleClient.me.bullets.Add(bullet);
        }
    }

    /*test code*/
    public class ChangeRolePropertity : MonoBehaviour
    {
        /// <summary>
        /// x and y anchor the whole button layout; rows are drawn 90, 60 and 30 pixels above y.
        /// </summary>
        public int x;
        public int y;
        public int roleIndex;
        public int roleProperty;
        public int buffid;
        /// <summary>
        /// Amount added or subtracted per click; editable in the text field.
        /// </summary>
        public long lDeitaValue=100;
        public bool show=true;

        void OnGUI()
        {
            if (show==false)
            {
                return;
            }
            if (BattleClient.me.hasInit == false)
            {
                return;
            }
            // The first row selects roles 0 to 6; the second row, also labelled 0 to 6, selects
            // roles 9 to 15.
            for (int i = 0; i < 7; ++i)
            {
                if (GUI.Button(new Rect(x + i * 30, y - 90, 30, 30), i.ToString()))
                {
                    roleIndex = i;
                }
            }
            for (int i = 0; i < 7; ++i)
            {
                if (GUI.Button(new Rect(x + i * 30, y - 60, 30, 30), (i).ToString()))
                {
                    roleIndex = i + 9;
                }
            }

            // Buttons 1 to 13 are labelled with the matching RoleProperty name.
            for (int i = 1; i < 14; ++i)
            {
                RoleProperty aa = (RoleProperty)i;
                if (GUI.Button(new Rect(x + i * 35 - 35, y - 30, 35, 30), aa.ToString()))
                {
                    roleProperty = i;
                }
            }


            if (GUI.Button(new Rect(x, y, 50, 30), "<<"))
            {
                roleIndex--;
            }
            if (GUI.Button(new Rect(x + 70, y, 50, 30), ">>"))
            {
                roleIndex++;
            }


            if (GUI.Button(new Rect(x + 140, y, 50, 30), "-"))
            {
                roleProperty--;
            }
            if (GUI.Button(new Rect(x + 210, y, 50, 30), "+"))
            {
                roleProperty++;
            }

            // The remaining controls are drawn only when the selected slot holds a role.
            ClientRole role = BattleClient.me.roles[roleIndex];
            if (role != null)
            {

                string strLinkValue = GUI.TextArea(new Rect(x + 260, y + 60, 60, 30), lDeitaValue.ToString());
                int parsedValue;
                // Text that does not parse as an int keeps the previous value.
                if (int.TryParse(strLinkValue, out parsedValue))
                    lDeitaValue = parsedValue;
                if (GUI.Button(new Rect(x, y + 60, 120, 30), "Sub(" + role.data.Name + "):" + (RoleProperty)roleProperty))
                {
                    // Sub sends the negated amount, and Add sends it unchanged, through the same
                    // host call.
                    HostChangePropertity(role.roleIndex, (RoleProperty)roleProperty, -lDeitaValue);
                }
                if (GUI.Button(new Rect(x + 120, y + 60, 120, 30), "Add(" + role.data.Name + "):" + (RoleProperty)roleProperty))
                {
                    HostChangePropertity(role.roleIndex, (RoleProperty)roleProperty, lDeitaValue);
                }
            }
        }

        void HostChangePropertity(int iRoleIndex, RoleProperty eProp, long lDeita)
        {
            // Does nothing when the host provides no debugger.
            BattleHostDebuger debug = BattleInterface.GetHost.Get().GetBattleHostDebuger();
            if (debug != null)
            {
                Debug.Log("HostChangePropertity:iRoleIndex(" + iRoleIndex + "),eProp(" + eProp + "),lDeita(" + lDeita + ")");
                debug.ChangePropertity(iRoleIndex, eProp, lDeita);
            }
        }
    }

    public class ShowRolesInfo : MonoBehaviour
    {
        public bool show;

        public bool showEfb;
        public bool showMaxMp;
        public bool showMaxHp;
        public bool showDcp;
        public bool showCp;

        public bool showDtp;
        public bool showTp;
        public int roleIndex;
        public int x;
        public int y;
        private GUIStyle m_GuiStyle = new GUIStyle();
        
        void Start()
        {
            // Components above 1 saturate, so the text shows as opaque red.
            m_GuiStyle.normal.textColor = new Color(255.0f, 0, 0, 255.0f);
        }

        void OnGUI()
        {
            // Only indexes 0 to 17 are read.
            if (show == true && BattleClient.me.hasInit == true && roleIndex >= 0 && roleIndex < 18)
            {
                ClientRole role = BattleClient.me.roles[roleIndex];
                if (role != null)
                {
                    // Ap, Hp, Mp, Dpp, Dmp and Sp are always shown; the other stats are added per
                    // flag.
                    GUI.Label(new Rect(x, y, 500, 500),
                    role.data.Name + ":" + "Ap( + " + role.data.Ap + ")" + "\nHp( + " + role.data.Hp + ")"  + "\nMp( + " + role.data.Mp + ")" + "\nDpp( + " + role.data.Dpp + ")" + "\nDmp( + " + role.data.Dmp+ ")"+ "\nSp( + " + role.data.Sp + ")" + "\n" +
                    (showTp ? "Tp( + " + role.data.Tp + ")\n" : string.Empty) +
                    (showDtp ? "Dtp( + " + role.data.Dtp + ")\n" : string.Empty) +

                    (showCp ? "Cp( + " + role.data.Cp + ")\n" : string.Empty) +
                    (showDcp ? "Dcp( + " + role.data.Dcp + ")\n" : string.Empty) +

                    (showMaxHp ? "MaxHp( + " + role.data.MaxHp + ")\n" : string.Empty) +
                    (showMaxMp ? "MaxMp( + " + role.data.MaxMp + ")\n" : string.Empty) + 
                    (showEfb ? "Efb( + " + role.data.Efb + ")\n" : string.Empty));
                }
            }
        }
    }

}
