using UnityEngine;
using System.Collections.Generic;

public enum eOverlayPageFX
{
    FX_NONE = 0,
};

/// <summary>
/// Holds the menu pages in three layers, from the top: tutorial, overlay and page. Only the top
/// layer takes touches; every shown layer ticks. Overlay and tutorial pages fade and wipe in and
/// out over TRANSITION_TIME.
/// </summary>
public class MenuManager
{
    private const float TRANSITION_TIME = 0.25f;
    private const float FADE_ALPHA = 0.5f;

    private class sTransition
    {
        public MenuPage m_Page;
        public bool m_bIn;
        public float m_fTime;
        public int m_UserData;
    }

    private GameObject m_MenuParent;
    private List<MenuPage> m_lPages = new List<MenuPage>();
    private List<sTransition> m_lTransitions = new List<sTransition>();
    private MenuPage m_Page;
    private MenuPage m_OverlayPage;
    private MenuPage m_TutorialPage;

    public MenuManager()
    {
        m_MenuParent = GameObject.Find("MenuContainer");
    }

    /// <summary>
    /// Hands the page this manager and runs its OnInit once.
    /// </summary>
    public void AddPage(MenuPage page)
    {
        page.m_Manager = this;
        m_lPages.Add(page);
        page.OnInit();
    }

    public GameObject GetMenuParent()
    {
        return m_MenuParent;
    }

    /// <summary>
    /// 0 while the page alone is up and nothing moves; otherwise 1 during a transition, 2 under an
    /// overlay and 3 under a tutorial page.
    /// </summary>
    public int GetState()
    {
        if (m_lTransitions.Count > 0)
        {
            return 1;
        }
        if (m_TutorialPage != null)
        {
            return 3;
        }
        return (m_OverlayPage != null) ? 2 : 0;
    }

    public MenuPage GetPage()
    {
        return m_Page;
    }

    public MenuPage GetOverlayPage()
    {
        return m_OverlayPage;
    }

    public MenuPage GetTutorialPage()
    {
        return m_TutorialPage;
    }

    public void PushPage(MenuPage page)
    {
        if (m_Page != null)
        {
            m_Page.OnExit(0);
        }
        m_Page = page;
        page.OnPageEnter(null);
    }

    public void SetOverlayPage(MenuPage page)
    {
        m_OverlayPage = EnterLayer(m_OverlayPage, page);
    }

    public void ClearOverlayPage(eOverlayPageFX fx)
    {
        ExitLayer(m_OverlayPage, 0);
        m_OverlayPage = null;
    }

    public void SetTutorialPage(MenuPage page, bool bFade)
    {
        m_TutorialPage = EnterLayer(m_TutorialPage, page);
    }

    /// <summary>
    /// The page's OnExit gets the segment as its user data once it has wiped out.
    /// </summary>
    public void ClearTutorialPage(MainMenu.eMenuSegmentID segment, bool bFade)
    {
        ExitLayer(m_TutorialPage, (int)segment);
        m_TutorialPage = null;
    }

    private MenuPage EnterLayer(MenuPage current, MenuPage page)
    {
        if (current != null && current != page)
        {
            current.SetFade(0.0f);
            current.OnExit(0);
        }
        m_lTransitions.RemoveAll(t => t.m_Page == page);
        page.OnPageEnter(current);
        page.SetWipeIn(1.0f);
        page.SetFade(0.0f);
        sTransition tr = new sTransition();
        tr.m_Page = page;
        tr.m_bIn = true;
        m_lTransitions.Add(tr);
        return page;
    }

    private void ExitLayer(MenuPage page, int userData)
    {
        if (page == null)
        {
            return;
        }
        m_lTransitions.RemoveAll(t => t.m_Page == page);
        sTransition tr = new sTransition();
        tr.m_Page = page;
        tr.m_bIn = false;
        tr.m_UserData = userData;
        m_lTransitions.Add(tr);
    }

    /// <summary>
    /// Touches go to the top layer, and to none while a transition runs.
    /// </summary>
    public void OnTouch(float fTimeStep, List<TouchEvent> rTouch)
    {
        if (m_lTransitions.Count > 0)
        {
            return;
        }
        MenuPage top = (m_TutorialPage != null) ? m_TutorialPage : ((m_OverlayPage != null) ? m_OverlayPage : m_Page);
        if (top != null)
        {
            top.OnTouch(fTimeStep, rTouch);
        }
    }

    public void OnTick(float fTimeStep)
    {
        foreach (sTransition tr in new List<sTransition>(m_lTransitions))
        {
            tr.m_fTime += fTimeStep;
            float f = (tr.m_fTime >= TRANSITION_TIME) ? 1.0f : tr.m_fTime / TRANSITION_TIME;
            if (tr.m_bIn)
            {
                tr.m_Page.SetWipeIn(1.0f - f);
                tr.m_Page.SetFade(FADE_ALPHA * f);
            }
            else
            {
                tr.m_Page.SetWipeOut(f);
                tr.m_Page.SetFade(FADE_ALPHA * (1.0f - f));
            }
            if (f >= 1.0f)
            {
                m_lTransitions.Remove(tr);
                if (!tr.m_bIn)
                {
                    tr.m_Page.OnExit(tr.m_UserData);
                }
            }
        }

        MenuPage[] aShown = { m_Page, m_OverlayPage, m_TutorialPage };
        foreach (MenuPage page in aShown)
        {
            if (page != null)
            {
                page.OnTick(fTimeStep);
            }
        }
    }
}
