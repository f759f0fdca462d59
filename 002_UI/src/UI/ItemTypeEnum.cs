/// <summary>
/// Item types a shop row tells apart: fragments (9, as the bag marks them) show the fragment tag.
/// </summary>
public enum ItemTypeEnum
{
    FragmentIT = 9,     // 碎片
}
