/*
 * Holds a card's Id together with its Hp and Mp values.
 */
namespace BattleInterface
{
    public class CardResultData
    {
        public int Id { get; set; }

        public int Hp { get; set; }

        public int Mp { get; set; }
    }
}
