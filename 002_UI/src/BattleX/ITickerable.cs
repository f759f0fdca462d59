/*
 * Defines ITickerable, a contract for objects that expose a parameterless Ticker method.
 */
namespace BattleX
{
    public interface ITickerable
    {
        void Ticker();
    }
}
