/// <summary>
/// The tab the god animal panel shows (GodData.showTag): level up, star up or skills.
/// </summary>
public enum GodTag
{
    UpLevel,
    UpStar,
    UpSkill,
}
