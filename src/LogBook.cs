using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Every item the player has been shown, in the order they were added, each marked new until the
/// log book page is left.
/// </summary>
public class LogBook
{
    /// <summary>
    /// A row of the log book page is its sprite plus 8 + 64 + 40 for the gap, name and divider.
    /// </summary>
    public const int ROW_EXTRA_HEIGHT = 112;

    private List<sLogEntry> m_lEntries = new List<sLogEntry>();

    /// <summary>
    /// Adds the item unless it is listed already; true when it is new.
    /// </summary>
    public bool AddEntry(int itemId, eLogEntryType type, Sprite hSprite)
    {
        foreach (sLogEntry e in m_lEntries)
        {
            if (e.m_ItemId == itemId && e.m_Type == type)
            {
                return false;
            }
        }
        sLogEntry entry = new sLogEntry();
        entry.m_ItemId = itemId;
        entry.m_Type = type;
        entry.m_bIsNew = true;
        entry.m_Height = (int)hSprite.rect.height;
        m_lEntries.Add(entry);
        return true;
    }

    public int GetNumEntries()
    {
        return m_lEntries.Count;
    }

    public sLogEntry GetEntry(int i)
    {
        return m_lEntries[i];
    }

    public int GetLegalHeight()
    {
        return GetHeight(eLogEntryType.LET_LEGAL);
    }

    public int GetIllegalHeight()
    {
        return GetHeight(eLogEntryType.LET_ILLEGAL);
    }

    private int GetHeight(eLogEntryType type)
    {
        int height = 0;
        foreach (sLogEntry e in m_lEntries)
        {
            if (e.m_Type == type)
            {
                height += e.m_Height + ROW_EXTRA_HEIGHT;
            }
        }
        return height;
    }

    public void ClearNewItemMarks()
    {
        foreach (sLogEntry e in m_lEntries)
        {
            e.m_bIsNew = false;
        }
    }
}
