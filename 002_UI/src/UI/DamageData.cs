/*
 * Holds one player id and the damage recorded for that player.
 */
namespace UI
{
    public class DamageData
    {
        public long Pid;
        public long damage;
    }
}
