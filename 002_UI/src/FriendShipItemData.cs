/// <summary>
/// What one bond slot shows: the target card and its quality, the bond group's name, the bonus
/// now (type text and value) and the text of the next bonus, and whether the bond is formed
/// (isJBRP) and its whole group active.
/// </summary>
public class FriendShipItemData
{
    public int quality;
    public CardTableData card;
    public string name;
    public string cardName;
    public string friendName;
    public string valueType;
    public int value;
    public string valueNow;
    public string valueTypeNext;
    public bool isGroupActive;
    public bool isJBRP;
    public int type;

    public FriendShipItemData(int quality, CardTableData card, string name, string cardName, string friendName, string valueType, int value, string valueNow, string valueTypeNext, bool isGroupActive, bool isJBRP, int type)
    {
        this.quality = quality;
        this.card = card;
        this.name = name;
        this.cardName = cardName;
        this.friendName = friendName;
        this.valueType = valueType;
        this.value = value;
        this.valueNow = valueNow;
        this.valueTypeNext = valueTypeNext;
        this.isGroupActive = isGroupActive;
        this.isJBRP = isJBRP;
        this.type = type;
    }
}
