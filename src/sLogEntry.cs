/// <summary>
/// One item in the log book.
/// </summary>
public class sLogEntry
{
    public int m_ItemId;
    public eLogEntryType m_Type;
    public bool m_bIsNew;
    public int m_Height;
}
