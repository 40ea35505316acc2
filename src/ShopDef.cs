public class ShopDef
{
    // the item sold
    public int ID;
    public int Cost;
    // 0 = unlimited, else how many can be bought
    public int Limited;
    // place in the shop
    public int PosID;
}
