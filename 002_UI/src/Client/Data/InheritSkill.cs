namespace Client.Data
{
    /// <summary>
    /// A talent (pursuit skill) of a card; UiCardData's UpgradeFactorSkill lists those of the
    /// current card.
    /// </summary>
    public class InheritSkill
    {
        public int Id;
    }
}
