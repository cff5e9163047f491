/*
 * Holds one simulator mission slot: the settings passed to the constructor, plus the scene objects
 * and ten play buttons used to show it.
 */
using UnityEngine;
public class sSimulatorMissionSlot
{
	public int m_Type;

	public int m_Stars;

	public double m_fUnlockAge;

	public string m_pszTitle;

	public int m_Level;

	public eAirports m_Airport;

	public int m_nCareerDays;

	public GameObject m_SlotHeader;

	public GameObject m_SlotBody;

	public GameObject m_SlotFooter;

	public GameObject m_SlotTitle;

	public GameObject m_SlotInfo;

	public GameObject m_SlotLock;

	public MenuButtonItem[] m_aaPlayButtons = new MenuButtonItem[10];

	/// <summary>
	/// Sets only the data fields; the scene objects and the button slots start null.
	/// </summary>
	public sSimulatorMissionSlot(int type, int nStars, double fUnlockAge, string title, int level, eAirports airport, int days)
	{
		this.m_Type = type;
		this.m_Stars = nStars;
		this.m_fUnlockAge = fUnlockAge;
		this.m_pszTitle = title;
		this.m_Level = level;
		this.m_Airport = airport;
		this.m_nCareerDays = days;
	}
}
