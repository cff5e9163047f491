/// <summary>
/// How many items of each of Baggage's three item groups a simulator day brings.
/// </summary>
public class sGameDay
{
    public int[] m_aMaxLegalItems;
    public int[] m_aMaxIllegalItems;

    public sGameDay(int[] aMaxLegalItems, int[] aMaxIllegalItems)
    {
        m_aMaxLegalItems = aMaxLegalItems;
        m_aMaxIllegalItems = aMaxIllegalItems;
    }
}
