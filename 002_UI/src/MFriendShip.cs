/// <summary>
/// The bonus one bond gives its card: the property type (1-based) and the value added.
/// </summary>
public class MFriendShip
{
    public int mType;
    public int mTypeValue;
}
