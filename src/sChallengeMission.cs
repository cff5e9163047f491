/*
 * Holds the settings of one challenge mission: speed and time modifiers, aircraft lists, item
 * limits, upgrades, breach limit, style, description, bonus, and a fixed list of passengers. The
 * constructor only copies its arguments into the public fields. Arrays are stored as references,
 * so later changes to a caller's array show up in the mission.
 */
using System;

// Challenge Mission Data Structure
public class sChallengeMission
{
    /// <summary>
    /// Performs no validation. Array lengths, counts and enum ranges are stored exactly as given.
    /// </summary>
    public sChallengeMission(float fSpeedModifier, 
        float fPassengerTimeModifier, 
        int[] aPassengerDifficulty, 
        int nAircrafts, 
        eAirCraftType eSmallestAirCraft, 
        eAirCraftType eBiggestAirCraft, 
        eAirCraftType[] aeAirCrafts, 
        int[] aMaxLegalItems, 
        int[] aMaxIllegalItems, 
        ePowerUps[] aUpgrades, 
        float[] aUpgradeDurations, 
        int UpgradeLimiter, 
        int MaxSecurityBreaches, 
        eCMStyle Type, 
        int iStylePack, 
        string pszDescription, 
        int PerfectOnTimeBonus, 
        sChallengeMissionPassenger[] aPassengers)
    {
        m_SpeedModifier = fSpeedModifier;
        m_PassengerTimeModifier = fPassengerTimeModifier;
        m_aPassengerDifficulty = aPassengerDifficulty;
        m_nAircrafts = nAircrafts;
        m_SmallestAirCraftType = eSmallestAirCraft;
        m_BiggestAirCraftType = eBiggestAirCraft;
        m_aAircrafts = aeAirCrafts;
        m_aMaxLegalItems = aMaxLegalItems;
        m_aMaxIllegalItems = aMaxIllegalItems;
        m_aUpgrades = aUpgrades;
        m_aUpgradeDurations = aUpgradeDurations;
        m_UpgradeLimiter = UpgradeLimiter;
        m_MaxSecurityBreaches = MaxSecurityBreaches;
        m_Type = Type;
        m_iStylePack = iStylePack;
        m_pszDescription = pszDescription;
        m_PerfectOnTimeBonus = PerfectOnTimeBonus;
        m_aPassengers = aPassengers;
    }

    public float                    m_SpeedModifier;            // Passenger Speed Mod
    public float                    m_PassengerTimeModifier;    // Passenger Time Mod
    public int[]                    m_aPassengerDifficulty;     // pDiff Chance Spread, index0 = eCMPassengerDiff
    /// <summary>
    /// Set independently of m_aAircrafts.Length. Nothing here checks that the two agree.
    /// </summary>
    public int                      m_nAircrafts;               // Num in AircraftType array
    public eAirCraftType            m_SmallestAirCraftType;    // Smallest AirCraft type
    public eAirCraftType            m_BiggestAirCraftType;      // Biggest aircraft type
    public eAirCraftType[]          m_aAircrafts;               // Aircrafts.
    public int[]                    m_aMaxLegalItems;           // pItems limit
    public int[]                    m_aMaxIllegalItems;         // aircraft Illegal items limit
    public ePowerUps[]              m_aUpgrades;
    /// <summary>
    /// Stored separately from m_aUpgrades with no length check between them.
    /// </summary>
    public float[]                  m_aUpgradeDurations;
    public int                      m_UpgradeLimiter;
    public int                      m_MaxSecurityBreaches;
    public eCMStyle                 m_Type;
    public int                      m_iStylePack;
    public string                   m_pszDescription;
    public int                      m_PerfectOnTimeBonus;
    /// <summary>
    /// Per-passenger definitions, each with its own difficulty, queue slot, behaviour and
    /// illegal-item setting.
    /// </summary>
    public sChallengeMissionPassenger[] m_aPassengers;
};
