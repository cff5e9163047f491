/// <summary>
/// The main menu's segment ids, which a page hands back to the menu manager when it closes.
/// </summary>
public class MainMenu
{
    public enum eMenuSegmentID
    {
        MSID_FREE_BUCKS = 0,
    };
}
