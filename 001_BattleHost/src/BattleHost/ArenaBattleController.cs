/*
 * Sets up an arena-style PVP battle: each non-null input role is added at the station given by its
 * key, and then every non-animal role on the battle's roster enters the battle.
 */
using BattleInterface;

namespace BattleHost
{
    class ArenaBattleController : PvpBattleController
    {
        public override void InitRoles(InputData inputData)
        {
            //临时的数据
            foreach (var roleEntry in inputData.roles)
            {
                if (roleEntry.Value != null)
                {
                    Singleton<Battle>.me.AddRole((Stations)roleEntry.Key, new Role(roleEntry.Value, (Stations)roleEntry.Key));
                }
            }

            // This second pass goes over the battle's own roster instead of the input, so roles
            // are entered only after all of them have been added.
            foreach (var role in Singleton<Battle>.me.roles)
            {
                if (role != null && !role.isAnimal)
                    role.EnterBattle();
            }
        }
    }
}
