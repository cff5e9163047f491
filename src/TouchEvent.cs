using UnityEngine;

public enum eTouchEvent
{
    TE_BEGIN = 0,
    TE_MOVE,
    TE_END,
    TE_CANCEL,
};

/// <summary>
/// One touch of a frame, in view coordinates (y down), as GameMaster hands them to the menus.
/// </summary>
public class TouchEvent
{
    public eTouchEvent m_event;
    public Vector2 m_pos;

    public TouchEvent(eTouchEvent evt, Vector2 pos)
    {
        m_event = evt;
        m_pos = pos;
    }
}
