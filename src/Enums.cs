/// <summary>
/// Sound effects, in the order GameMaster loads them.
/// </summary>
public enum eSounds
{
    GMS_CRASHES_CLASS = 0,
    GMS_FINDITEM,
    GMS_MONEY,
};

/// <summary>
/// Named slots of GameMaster.m_aGenBoxes.
/// </summary>
public enum eGenBoxes
{
    GBS_FLASH_CHECK = 31,
    GBS_FLASH_X = 32,
};

public enum eSpecialPassengerBehaviour
{
    SPB_HOLD = 0,
    SPB_FIRST_CLASS,
    SPB_FLIGHT_CREW,
};

/// <summary>
/// Analytics ids of the buttons, stored in their items.
/// </summary>
public enum eMenuButtons
{
    MB_QUIT = 0,
    MB_BUY_PRODUCT_1,
    MB_BUY_PRODUCT_2,
    MB_BUY_PRODUCT_3,
    MB_BUY_PRODUCT_4,
    MB_BUY_PRODUCT_5,
    MB_BUY_PRODUCT_6,
    MB_BUY_PRODUCT_7,
    MB_PLAY_AD,
};

public enum eLogEntryType
{
    LET_LEGAL = 0,
    LET_ILLEGAL,
};

public enum eAchievement
{
    AID_SUPER_SORTER = 0,
};

// Types of the mission data whose values are not given in this code.
public enum eAirCraftType
{
};

public enum ePowerUps
{
};

public enum eCMStyle
{
};

public enum eCMPassengerDiff
{
};

public enum eCMPassengerBehaviour
{
};

public enum eCMPassengerIllegalItems
{
};

public enum eAirports
{
};
