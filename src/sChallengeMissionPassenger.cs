using System;

// Challenge Mission Passenger Data Structure
public class sChallengeMissionPassenger
{
    /// <summary>
    /// Stores the values as given, with no validation.
    /// </summary>
    public sChallengeMissionPassenger(
        eCMPassengerDiff eDiff, 
        int             Type, 
        int             Slot, 
        eCMPassengerBehaviour eSpecial,
        eCMPassengerIllegalItems   eIllegalItems)
    {
        m_Difficulty        = eDiff;
        m_Type              = Type;
        m_QueueSlot         = Slot;
        m_Special = eSpecial;
        m_eIllegalItems     = eIllegalItems;
    }

    /// <summary>
    /// Empty constructor leaves every field at its default: zero enums and 0 ints.
    /// </summary>
    public sChallengeMissionPassenger()
    {
    }

    // m_Difficulty : This is here to ensure we get some kind of challenge going
    //                even if a user has a good supply of powerups.
    public eCMPassengerDiff         m_Difficulty;       // Passenger Difficulty

	public int			            m_Type;             // Passenger Type
	public int			            m_QueueSlot;        // Queue Slot
	/// <summary>
	/// Special behaviour for this passenger.
	/// </summary>
	public eCMPassengerBehaviour    m_Special;          // Special Behaviour
	public eCMPassengerIllegalItems m_eIllegalItems;

}
