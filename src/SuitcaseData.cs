/*
 * Turns the server's bag message into four slot items. Reset replaces every slot at once, and each
 * filled slot is a new ItemData with a count of 1.
 */
using BattleClientProto;

/// <summary>
/// The four suitcase slots; null = empty.
/// </summary>
public class SuitcaseData
{
    public ItemData Food { get; private set; }
    public ItemData Blessing { get; private set; }
    public ItemData LeftProp { get; private set; }
    public ItemData RightProp { get; private set; }

    public void Reset(SYNCBag_0x3141 msg)
    {
        Food = Slot(msg.food1);
        Blessing = Slot(msg.litem);
        LeftProp = Slot(msg.nitem1);
        RightProp = Slot(msg.nitem2);
    }

    private static ItemData Slot(uint id)
    {
        return id == 0 ? null : new ItemData((int)id, 1);
    }
}
