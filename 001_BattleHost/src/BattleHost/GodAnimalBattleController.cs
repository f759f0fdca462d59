/*
 * Releases enemy passives for god-animal battles. Each role in slots 9 to 15 first gets its
 * trigger passives and then buffs chosen by role Id: ids 30011–30013 get 101, ids 30031–30033 get
 * 102, and ids 30021–30023 get both 111 and 112. Other ids get no extra buff. The ready flag is
 * then set.
 */
using BattleInterface;

namespace BattleHost
{
    class GodAnimalBattleController : PveCheckBattleController
    {
        public override void ReleasAnimyCampPassive()
        {
            // 给敌方阵营角色添加触发型被动 之前
            for (int i = 9; i <= 15; ++i)
            {
                Role role = Singleton<Battle>.me.roles[i];
                if (role != null)
                {
                    // 添加触发型被动；
                    Singleton<Battle>.me.InitPassiveBuff(role);
                    if (role.data.Id == 30011 || role.data.Id == 30012 || role.data.Id == 30013)
                    {
                        role.TryAddBuffById(101, 1);
                    }
                    else if (role.data.Id == 30031 || role.data.Id == 30032 || role.data.Id == 30033)
                    {
                        role.TryAddBuffById(102, 1);
                    }
                    else if (role.data.Id == 30021 || role.data.Id == 30022 || role.data.Id == 30023)
                    {
                        role.TryAddBuffById(111, 1);
                        role.TryAddBuffById(112, 1);
                    }
                }
            }

            //标示当前敌方阵营被动释放完毕
            Singleton<Battle>.me.hasAnimyCampReady = true;
        }
    }
}
