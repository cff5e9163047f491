using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown after a flash challenge: the simulator day the player has reached, and a way back to the
/// lab.
/// </summary>
public class SimResults : MenuPage
{
    public static SimResults s_Instance = null;

    private enum eItemID
    {
        IID_CONTINUE,
    };

    private GameObject m_Day;

    public static SimResults GetInstance()
    {
        if (s_Instance == null)
        {
            s_Instance = new SimResults();
        }
        return s_Instance;
    }

    public override bool OnInit()
    {
        int iX = GameMaster.s_Instance.GetViewWidth() >> 1;
        int iY = GameMaster.s_Instance.GetViewHeight() >> 1;
        CreatePlate("SimResults", GameMaster.ORDER_IN_LAYER_BACK);
        CreateText("Title", m_Plate.transform, GameMaster.s_Instance.m_BigSimFont, 40, s_White, iX, 120, "RESULTS");
        m_Day = CreateText("Day", m_Plate.transform, GameMaster.s_Instance.m_SmallSimFont, 32, s_White, iX, iY - 80, "");

        MenuItemBaseData data = new MenuItemBaseData((int)eItemID.IID_CONTINUE, GameMaster.s_Instance.m_aGenBoxes[9], s_White, false, iX, iY + 200, 0, 0, 0, GameMaster.ORDER_IN_LAYER_BACK + 50);
        MenuButtonItem continueButton = AddMenuItem(new MenuButtonItem(), data);
        continueButton.SetText(0, 28, GameMaster.s_Instance.m_BigSimFont, s_White, "CONTINUE");
        continueButton.SetTextShadow(0, 2, s_Black);

        m_Plate.SetActive(false);
        return true;
    }

    public override void OnPageEnter(MenuPage pParent)
    {
        m_Day.GetComponent<Text>().text = "LEVEL " + (GameMaster.s_Instance.GetSimLevel() + 1) + "\nDAY " + (GameMaster.s_Instance.GetSimDay() + 1);
        base.OnPageEnter(pParent);
    }

    /// <summary>
    /// As a base page it ticks the wallet, which finishes the flash challenge's award here.
    /// </summary>
    public override void OnTick(float fTimeStep)
    {
        GameMaster.s_Instance.GetWallet().Tick(fTimeStep);
        base.OnTick(fTimeStep);
    }

    public override void OnTouchEnd(int buttonID)
    {
        if (buttonID == (int)eItemID.IID_CONTINUE)
        {
            m_Manager.PushPage(LabFront.s_Instance);
        }
    }

    /// <summary>
    /// Moves the simulator on to its next day, or to the first day of the next level after a
    /// level's last; the last day of the last level stays. The progress is saved.
    /// </summary>
    public void NextDayCondition()
    {
        GameMaster gm = GameMaster.s_Instance;
        int level = gm.GetSimLevel();
        int day = gm.GetSimDay() + 1;
        if (day >= gm.GetNumSimGameDays(level))
        {
            if (level + 1 < gm.GetNumSimLevels())
            {
                level++;
                day = 0;
            }
            else
            {
                day--;
            }
        }
        gm.SetSimGameDay(level, day);
        gm.Save(false, false);
    }
}
