/// <summary>
/// What happened to one item of a flash challenge, with the game times of each step. m_Type is 1
/// for a right drop and -1 for a wrong one.
/// </summary>
public struct sProcessedFlashItem
{
    public float m_fMoveInTime;
    public float m_fWaitTime;
    public float m_fStartDragTime;
    public float m_fReleaseTime;
    public float m_fMoveOutTime;
    public bool m_bIllegal;
    public int m_ItemId;
    public int m_Type;
}
