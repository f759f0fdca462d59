/*
 * Switches the client battle into a special mode for one role and plays that role's entrance.
 * AnimalToBattle sets the battle mode and reprocesses the battle data. For the camp at index 0 it
 * also moves the battle panel into the mode, then runs expression group 3 on the role and hides
 * the regular scene visuals. GetAnimalToBattleDurationTime reads the same group to report how long
 * the entrance lasts. onEvent calls ExitCardAnimalBattle when the battle ends.
 */
using UnityEngine;

using BattleClient;
using UI;

namespace BattleClient
{
    public class Battle_GodAnimal : Singleton<Battle_GodAnimal>
    {
        public bool isCallingAnimal=false;

        /// <summary>
        /// Sets Mp to zero for the role held at index 6 of the client's role list, if that slot
        /// holds a role.
        /// </summary>
        public void Init()
        {
            ClientRole animalRole = Singleton<BattleClient>.me.roles[6];
            if (animalRole != null) animalRole.data.Mp = 0;
        }

        public void onEvent(BattleEvent evt)
        {
            if (evt.eventType == BattleEventType.RoundOver)
            {
                Debuger.Log("Battle_GodAnimal get big round reach event to get Energy.");
            }

            if (evt.eventType == BattleEventType.BattleOver)
            {
                ExitCardAnimalBattle();
            }
        }

        public void ChangeVisiblesToAnimal()
        {
            BattleClientScene.GetInstance().ChangeModelsVisible(false);
            BattleClientScene.GetInstance().ChangeEffectsVisible(false);
            BattleClientScene.GetInstance().ChangeModelsVisible1(true);
            BattleClientScene.GetInstance().ChangeFogVisible(false);
        }

        // 武魂进入战斗
        public void AnimalToBattle(ClientRole animalRole)
        {
            // The battle mode is set before the battle data is reprocessed, so the processing sees
            // the new mode.
            Singleton<BattleClient>.me.battleModeType = BattleModeType.GodAnimalBattle;

            Singleton<BattleClient>.me.ProcessAnimalRoleInBattleDatas();

            // Only camp index 0 moves the battle panel into this mode. Other camps still get the
            // effect and the visibility change below.
            if (animalRole.camp.campIndex == 0)
            {
                UI.PanelManage.me.GetPanel<UI.UIBattleXClient>(UI.PanelID.BattlePanelClient).EnterCardAnimalBattle();
            }

            #region 特效 表现
            SkillProcessData animalSkillEffectProcessData = new SkillProcessData();
            animalSkillEffectProcessData.attacker = animalRole;
            // Expression group 3 is the entrance sequence. GetAnimalToBattleDurationTime reads the
            // same key, so the two must stay in step.
            animalRole.expGroupSet.Get(3).Do(animalSkillEffectProcessData);
            #endregion

            // Hides the regular models, effects and fog and shows the other model set.
            ChangeVisiblesToAnimal();
        }

        public void ExitCardAnimalBattle()
        {
        }

        public float GetAnimalToBattleDurationTime(ClientRole targetAnimal)
        {
            // The base is 1 second. For example, if group 3 lasts 2.5 s, the result is 3.5 s. If
            // the role has no group 3, the result is 1 s.
            float showTime = 1;
            SkillExpParserGroup animalAppearExpParserGroup = targetAnimal.expGroupSet.Get(3);
            if (animalAppearExpParserGroup != null)
            {
                // 出场技能持续时间+从小变大时间1s
                showTime += animalAppearExpParserGroup.GetTotalDuation();
            }
            return showTime;
        }
    }
}
