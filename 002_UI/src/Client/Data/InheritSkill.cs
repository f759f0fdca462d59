namespace Client.Data
{
    /// <summary>
    /// A skill that a card takes over from the cards spent on upgrading it; UiCardData's
    /// UpgradeFactorSkill lists those of the current card.
    /// </summary>
    public class InheritSkill
    {
    }
}
