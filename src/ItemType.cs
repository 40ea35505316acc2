// Item kinds, one bag tab each.
public enum ItemType
{
    Food = 1,
    Prop = 2,
    Blessing = 3,
    Specialty = 4,
}
