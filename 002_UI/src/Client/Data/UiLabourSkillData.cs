/*
 * Passes skill choices between the labour skill panels. Before opening the change panel, the list
 * panel stores the current skill, the target skill and a confirm callback here; before opening the
 * upgrade panel, it stores the skill to upgrade. The number of upgrades left today comes from the
 * player's labour record.
 */
using Common;
using System;
using UnityEngine;

namespace Client.Data
{
    public class UiLabourSkillData : Singleton<UiLabourSkillData>
    {
        public int freeChangeTimes = 3;
        public SkillLabourData currentSkillData, targetSkillData;
        public System.Action OnSureChangeHandle;
        //换成1升级
        public int ChangeOrUpgradek;
        public SkillLabourData currentUpSkillData;


        /// <summary>
        /// The list panel calls this with mode 0 when a change is chosen. The stored callback later
        /// sends the change request.
        /// </summary>
        public void UpdateChangeSkillData(SkillLabourData currentSkillData, SkillLabourData targetSkillData, System.Action CallBack, int ChangeOrUpgradek)
        {
            this.currentSkillData = currentSkillData;
            this.targetSkillData = targetSkillData;
            this.OnSureChangeHandle = CallBack;
            this.ChangeOrUpgradek = ChangeOrUpgradek;
        }

        public void UpdateUpSkillData(SkillLabourData labourskilldata)
        {
            currentUpSkillData = labourskilldata;
        }

        /// <summary>
        /// Remaining upgrades are 3 minus today's count, so 1 used gives 2.
        /// </summary>
        public int GetDailyUpSkillTime()
        {
            return 3 - UserData.me.player.Labour.DailySkillDevTimes;
        }
    }
}
