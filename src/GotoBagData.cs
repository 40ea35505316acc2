/// <summary>
/// Opens the bag as a picker: the tab to show and the slot of itemIdArr a picked item goes to.
/// </summary>
public class GotoBagData
{
    public string from;
    public int[] itemIdArr;
    public int index;
    public int tabIndex;

    public void SetData(string from, int[] itemIdArr, int index, int tabIndex)
    {
        this.from = from;
        this.itemIdArr = itemIdArr;
        this.index = index;
        this.tabIndex = tabIndex;
    }
}
