using UnityEngine;

/// <summary>
/// The simulator lab's front page, the first page of the game. Entering it puts the game in
/// simulator mode and brings the wallet in; as the base page it ticks the wallet.
/// </summary>
public class LabFront : MenuPage
{
    public static LabFront s_Instance = null;

    public static LabFront GetInstance()
    {
        if (s_Instance == null)
        {
            s_Instance = new LabFront();
        }
        return s_Instance;
    }

    public override bool OnInit()
    {
        CreatePlate("LabFront", GameMaster.ORDER_IN_LAYER_BACK);
        CreateText("Title", m_Plate.transform, GameMaster.s_Instance.m_BigSimFont, 40, s_White, GameMaster.s_Instance.GetViewWidth() >> 1, 120, "SIMULATOR LAB");
        m_Plate.SetActive(false);
        return true;
    }

    public override void OnPageEnter(MenuPage pParent)
    {
        GameMaster.s_Instance.SetSimulatorMode(true);
        GameMaster.s_Instance.GetWallet().Hide();
        GameMaster.s_Instance.GetWallet().WipeIn();
        GameMaster.s_Instance.PlayMusic("Scanner Simple");
        base.OnPageEnter(pParent);
    }

    public override void OnTick(float fTimeStep)
    {
        GameMaster.s_Instance.GetWallet().Tick(fTimeStep);
        base.OnTick(fTimeStep);
    }
}
