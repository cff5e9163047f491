/*
 * One instance is created lazily by GetInstance. OnInit, run once when the page is added to the
 * manager, builds a half-opaque black fade plate over the view, a plate holding a title and one
 * text per achievement, and a close button, then hides everything. Completion lives in
 * m_abCompleted, indexed by the eAchievement value. CompleteAchievement sets a flag and saves only
 * the first time. The manager's transitions call SetFade and SetWipeIn or SetWipeOut, and the
 * close button clears the overlay.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Overlay page listing the simulator's achievements and which are complete.
/// </summary>
public class SimAchievements : MenuPage
{
    public static SimAchievements s_Instance = null;

    private static string[] s_aszNames = { "SUPER SORTER" };
    private static string[] s_aszDescriptions = { "Sort 20 items right in one flash challenge." };

    private enum eItemID
    {
        IID_CLOSE,
    };

    private bool[] m_abCompleted = new bool[s_aszNames.Length];
    private GameObject[] m_aTexts = new GameObject[s_aszNames.Length];

    public static SimAchievements GetInstance()
    {
        if (s_Instance == null)
        {
            s_Instance = new SimAchievements();
        }
        return s_Instance;
    }

    public override bool OnInit()
    {
        // Halving gives the view centre, so a width of 640 gives 320.
        int iX = GameMaster.s_Instance.GetViewWidth() >> 1;
        int iY = GameMaster.s_Instance.GetViewHeight() >> 1;

        m_FadePlate = new GameObject("FadePlate");
        m_FadePlate.transform.SetParent(m_Manager.GetMenuParent().transform, false);
        m_FadePlate.transform.localPosition = new Vector3(iX, iY, 0.0f);
        // The fade sprite is placed at the view centre and scaled by the full view width and
        // height.
        m_FadePlate.transform.localScale = new Vector3(GameMaster.s_Instance.GetViewWidth(), GameMaster.s_Instance.GetViewHeight(), 1.0f);
        m_FadePlate.AddComponent<SpriteRenderer>();
        m_FadePlate.GetComponent<SpriteRenderer>().sprite = GameMaster.s_Instance.m_aGenBoxes[(int)GameMaster.SPRITE_BOXES.SB_WHITE_CENTRE];
        m_FadePlate.GetComponent<SpriteRenderer>().flipY = true;
        m_FadePlate.GetComponent<SpriteRenderer>().sortingOrder = 4300;
        m_FadePlate.GetComponent<SpriteRenderer>().color = s_BlackHalfOpaque;

        CreatePlate("SimAchievements", 4390);
        CreateText("Title", m_Plate.transform, GameMaster.s_Instance.m_BigSimFont, 40, s_White, iX, 26, "ACHIEVEMENTS");
        for (int i = 0; i < s_aszNames.Length; i++)
        {
            // Rows start at y 200 and sit 120 apart.
            m_aTexts[i] = CreateText("Achievement", m_Plate.transform, GameMaster.s_Instance.m_SmallSimFont, 28, s_White, iX, 200 + i * 120, "");
            UpdateText(i);
        }

        // Width and height of 0 take the sprite's own size, and the button sits 272 to the right
        // of centre.
        MenuItemBaseData data = new MenuItemBaseData((int)eItemID.IID_CLOSE, GameMaster.s_Instance.m_aGenBoxes[0], s_White, false, iX + 272, 50, 0, 0, 0, 4350);
        AddMenuItem(new MenuButtonItem(), data);

        m_Plate.SetActive(false);
        m_FadePlate.SetActive(false);
        return true;
    }

    private void UpdateText(int i)
    {
        // A completed entry reads its name followed by ": COMPLETE", then its description on a new
        // line.
        m_aTexts[i].GetComponent<Text>().text = s_aszNames[i] + (m_abCompleted[i] ? ": COMPLETE" : "") + "\n" + s_aszDescriptions[i];
    }

    public bool isCompleted(eAchievement eId)
    {
        // The enum value indexes the arrays directly, so it must be below the number of names.
        return m_abCompleted[(int)eId];
    }

    public void SetCompleted(eAchievement eId)
    {
        m_abCompleted[(int)eId] = true;
        UpdateText((int)eId);
    }

    /// <summary>
    /// Records the achievement and saves the game, the first time only.
    /// </summary>
    public void CompleteAchievement(eAchievement eId)
    {
        if (!isCompleted(eId))
        {
            SetCompleted(eId);
            GameMaster.s_Instance.Save(false, false);
        }
    }

    public override void OnTouchEnd(int buttonID)
    {
        if (buttonID == (int)eItemID.IID_CLOSE)
        {
            m_Manager.ClearOverlayPage(eOverlayPageFX.FX_NONE);
        }
    }

    public override void SetFade(float fFade)
    {
        Color col = m_FadePlate.GetComponent<SpriteRenderer>().color;
        // Only alpha changes, and the manager passes values from 0 to 0.5.
        col.a = fFade;
        m_FadePlate.GetComponent<SpriteRenderer>().color = col;
        // The plate is hidden at exactly 0, so EnterLayer's SetFade(0) hides it.
        m_FadePlate.SetActive(fFade != 0.0f);
    }

    public override void SetWipeIn(float fTime)
    {
        Vector3 v = m_Plate.transform.localPosition;
        // A value of 1 puts the plate one full view height down and 0 leaves it at rest. Entering
        // runs from 1 to 0 and exiting from 0 to 1, so both wipes use the same slide.
        v.y = GameMaster.s_Instance.GetViewHeight() * fTime;
        m_Plate.transform.localPosition = v;
    }

    public override void SetWipeOut(float fTime)
    {
        SetWipeIn(fTime);
    }
}
