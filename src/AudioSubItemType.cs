/// <summary>
/// Two kinds of sub item: Clip and Item.
/// </summary>
public enum AudioSubItemType
{
    Clip,
    Item,
}
