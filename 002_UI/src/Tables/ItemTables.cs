// Rows of the item and equipment tables (Item, ItemValue, DropItem, Equipment and its suits, star levels and split).
using System;

/// <summary>
/// Row classes for the item and equipment tables, which Table&lt;T&gt; fills column by column from
/// CSV cells. The int[] members come from '|' separated cells, and empty cells leave members at 0
/// or null. The classes with no members take no columns at all, so each line of their table becomes
/// a blank row that GetById cannot find.
/// </summary>
[Serializable]
public class ItemData
{
    public int Id { get; set; }
    public int Quality { get; set; }
    public int ItemType { get; set; }
    public string Name { get; set; }
    public string Icon { get; set; }
    public string Desc { get; set; }
    public int NeedLevel { get; set; }
    public int SellCoin { get; set; }
    public int Value { get; set; }
    public int GroupId { get; set; }

    /// <summary>
    /// A copy of the row that can be changed without changing the table.
    /// </summary>
    public ItemData Clone()
    {
        // MemberwiseClone copies each member. Every member here is an int or a string, so nothing
        // changeable is shared between the copy and the table row.
        return (ItemData)MemberwiseClone();
    }
}

[Serializable]
public class ItemValueData
{
    public int Id { get; set; }
    public int Diamond { get; set; }
}

[Serializable]
public class DropItemData
{
    public int Id { get; set; }
    /// <summary>
    /// Each '|' item becomes one int. An empty cell leaves Items null rather than an empty array.
    /// </summary>
    public int[] Items { get; set; }
}

[Serializable]
public class EquipmentData
{
    public int Id { get; set; }
    public int Quality { get; set; }
    public int Type { get; set; }
    public int SuiteId { get; set; }
    public int StarAttr1 { get; set; }
    public int StarAttr2 { get; set; }
    public int StarAttr1Growth { get; set; }
    public int StarAttr2Growth { get; set; }
    public int[] AddadAttr1Value { get; set; }
    public int[] AddadAttr2Value { get; set; }
    public int BaseAttrProperty { get; set; }
    public int BaseAttrValue { get; set; }
    public string Name { get; set; }
    public int BaseItem { get; set; }
    public int SpecialItem { get; set; }
    public int AddadAttr1 { get; set; }
    public int AddadAttr2 { get; set; }
    public int BaseAttrGrowth { get; set; }
}

[Serializable]
public class EquipSuitData
{
    public int Id { get; set; }
    public int[] EquipGroup { get; set; }
    public int Attr1 { get; set; }
    public int Attr1Value { get; set; }
    public int Attr1Type { get; set; }
    public int Attr2 { get; set; }
    public int Attr2Value { get; set; }
    public int Attr2Type { get; set; }
    public int Attr3 { get; set; }
    public int Attr3Value { get; set; }
    public int Attr3Type { get; set; }
    public string Name { get; set; }
}

[Serializable]
public class EquipStarLevelData
{
    public int Id { get; set; }
    public int NeedCoin { get; set; }
    public int BaseItemCount { get; set; }
    public int SpecialItemCount { get; set; }
}

/// <summary>
/// With no members, every column is skipped and GetById returns null for any id. Only count and
/// datas show how many lines the table had.
/// </summary>
[Serializable]
public class EquipExpData
{
}

[Serializable]
public class EquipEnhanceData
{
}

[Serializable]
public class EquipmentSplitData
{
    public int Id { get; set; }
    public int Coin { get; set; }
    /// <summary>
    /// Items and ItemNums come from separate cells, so their lengths depend only on what each cell
    /// holds.
    /// </summary>
    public int[] Items { get; set; }
    public int[] ItemNums { get; set; }
}

[Serializable]
public class EquipCoinData
{
    public int Id { get; set; }
    public int NeedCoin { get; set; }
}

[Serializable]
public class EquipOtherValueData
{
}
