/*
 * Plain data holder for one mission slot: type, title, level, airport and career day count, plus
 * separate button ids for starting a career day or a challenge day and matching analytics ids. The
 * constructor sets only these values; the button and GameObject references start null.
 */
using UnityEngine;
using UnityEngine.UI;

public class sMissionSlot
{
    public int          m_Type;
    public int          m_CareerDayStartButtonId;
    public int          m_CareerDayStartAnalyticsButtonId;
    public int          m_ChallengeDayStartButtonId;
    public int          m_ChallengeDayStartAnalyticsButtonId;
    public string       m_pszTitle;
    public int          m_Level;
    public int          m_Airport;
    public int          m_nCareerDays;
    /// <summary>
    /// A fixed 2 by 5 grid of play buttons; every entry stays null until assigned.
    /// </summary>
    public MenuButtonItem[,] m_aaPlayButtons = new MenuButtonItem[2, 5];
    public MenuButtonItem m_pXRayShopButton;
    public GameObject   m_SlotHeader;
    public GameObject   m_SlotBody;
    public GameObject   m_SlotFooter;
    public GameObject   m_SlotTitle;
    public GameObject   m_SlotInfo;

    /// <summary>
    /// Parameters map in order: bi and abi to the career-day ids, cbi and cabi to the challenge-day
    /// ids.
    /// </summary>
    public sMissionSlot(int type, int bi, int abi, int cbi, int cabi, string title, int level, int airport, int days)
    {
        m_Type                               = type;
        m_CareerDayStartButtonId             = bi;
        m_CareerDayStartAnalyticsButtonId    = abi;
        m_ChallengeDayStartButtonId          = cbi;
        m_ChallengeDayStartAnalyticsButtonId = cabi;
        m_pszTitle                           = title;
        m_Level                              = level;
        m_Airport                            = airport;
        m_nCareerDays                        = days;
    }
}
