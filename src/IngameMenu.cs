/// <summary>
/// The in-game menu's marks for log book items that have not been looked at yet.
/// </summary>
public class IngameMenu
{
    public static IngameMenu s_Instance = null;

    private bool m_bNewLegalItem;
    private bool m_bNewIllegalItem;

    public IngameMenu()
    {
        s_Instance = this;
    }

    public void NewItems(bool bLegal, bool bIllegal)
    {
        m_bNewLegalItem = bLegal;
        m_bNewIllegalItem = bIllegal;
    }

    public bool GetNewIllegalItem()
    {
        return m_bNewIllegalItem;
    }
}
