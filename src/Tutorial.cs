/*
 * Builds and shows a modal popup with a title, a picture and wrapped body text for a one-time tip,
 * in either a standard style or a simulator style. OnInit loads every sprite and builds the whole
 * popup hierarchy once, hidden. InitTutorial then fills it for one tip, picks the matching
 * continue button, registers the page with the menu manager, optionally pauses the game and
 * records the tip as shown in Settings. Pressing the button asks the manager to clear the tutorial
 * page, and OnExit unpauses only when the showing call paused. SetFade and the wipe methods drive
 * the dim backdrop and the vertical slide.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MenuPage
{
    /// <summary>
    /// Created lazily by GetInstance; being public, it can also be assigned directly, and
    /// GetInstance then returns whatever is stored.
    /// </summary>
    public static Tutorial s_Instance;

    Sprite m_hHeader;
    Sprite m_hAlert;
    Sprite m_hPlateMid;
    Sprite m_hPlateBottom;
    Sprite[] m_ahImages;
    Sprite[] m_ahSimImages;
    Sprite m_hSimHeader;
    /// <summary>
    /// Set by each InitTutorial call that shows a tip; true means the game was paused on show and
    /// OnExit must unpause it.
    /// </summary>
    bool m_bResumeGame;

    GameObject m_Header;
    GameObject m_PlateMid;
    GameObject m_PlateBottom;
    GameObject m_Title;
    GameObject m_Image;
    GameObject m_Message;

    MenuButtonItem m_OkButton;
    MenuButtonItem m_SimOkButton;

    /// <summary>
    /// Sizes the image arrays when the constructor runs; changing these public statics later does
    /// not resize arrays that already exist. Valid indexes are 0 to 28 and 0 to 45.
    /// </summary>
    public static int NUM_TUTORIAL_IMAGES = 29;
    public static int NUM_SIM_TUTORIAL_IMAGES = 46;

    public Tutorial()
    {
        m_ahImages = new Sprite[NUM_TUTORIAL_IMAGES];
        m_ahSimImages = new Sprite[NUM_SIM_TUTORIAL_IMAGES];
    }

    public static Tutorial GetInstance()
    {
        // The first call constructs the page, and later calls return the same object.
        if ( s_Instance == null )
        {
            s_Instance = new Tutorial();
        }

        return ( s_Instance );
    }

    //------------------------------------

    public override void OnExit(int userData)
    {
        // Only userData 0 gets special handling; any other value goes straight to the base exit.
        switch (userData)
        {
            case 0:
                {
                    // Unpauses only if InitTutorial paused, so a tip shown without pausing leaves
                    // the game's pause state alone.
                    if ( m_bResumeGame )
                    {
                        GameMaster.s_Instance.Pause(false);
                    }
                }
                break;
        }

        base.OnExit(userData);
    }

    //------------------------------------

    enum eItemID
    {
        IID_QUIT
    }

    public override bool OnInit()
    {
        // Half the view size gives the popup centre, and every element below is placed relative to
        // it; for example, a 1024-high view gives hHeight 512.
        int hWidth = GameMaster.s_Instance.GetViewWidth()/2;
        int hHeight = GameMaster.s_Instance.GetViewHeight()/2;

        //Load sprite resources

        m_hHeader = Resources.Load("Sprites/menu/menu_largepopup_t", typeof(Sprite)) as Sprite;
        m_hAlert = Resources.Load("Sprites/menu/menu_largepopup_t_red", typeof(Sprite)) as Sprite;
        m_hPlateMid = Resources.Load("Sprites/menu/menu_largepopup_m", typeof(Sprite)) as Sprite;
        m_hPlateBottom = Resources.Load("Sprites/menu/menu_largepopup_b", typeof(Sprite)) as Sprite;

        m_hSimHeader = Resources.Load("Sprites/lab/sim_menu_tipheader", typeof(Sprite)) as Sprite;

        // Starts at 1, so slot 0 stays null. Index i loads Sprites/menu/tutorial_i, so 3 loads
        // tutorial_3. A missing resource leaves a null sprite rather than throwing.
        for ( int i = 1; i < NUM_TUTORIAL_IMAGES; i++ )
        {
            m_ahImages[i] = Resources.Load("Sprites/menu/tutorial_" + i, typeof(Sprite)) as Sprite;
        }

        // Only these simulator slots are filled, and every other entry of m_ahSimImages stays
        // null, so simulator tips using them show no picture. Each entry must be below
        // NUM_SIM_TUTORIAL_IMAGES.
        int[] valid_sim_images = { 1, 2, 3, 4, 5, 6, 7, 8, 16, 20, 27, 44, 45, 28, 29 };

        // The bound of 15 matches the table length. The path has no underscore, so 44 loads
        // Sprites/lab/sim_tutorial44.
        for ( int i = 0; i < 15; i++ )
        {
            m_ahSimImages[valid_sim_images[i]] = Resources.Load("Sprites/lab/sim_tutorial" + valid_sim_images[i], typeof(Sprite)) as Sprite;
        }

        Vector3 vPos = new Vector3();

        //Fade plate

        m_FadePlate = new GameObject("FadePlate");
        // Centred on the view and scaled to its full width and height, so the backdrop covers the
        // whole screen behind the popup.
        m_FadePlate.transform.SetParent(m_Manager.GetMenuParent().transform, false);
        vPos.x = hWidth;
        vPos.y = hHeight;
        m_FadePlate.transform.localPosition = vPos;
        vPos.x = GameMaster.s_Instance.GetViewWidth();
        vPos.y = GameMaster.s_Instance.GetViewHeight();
        m_FadePlate.transform.localScale = vPos;
        m_FadePlate.AddComponent<SpriteRenderer>();
        m_FadePlate.GetComponent<SpriteRenderer>().sprite = GameMaster.s_Instance.m_aGenBoxes[(int)GameMaster.SPRITE_BOXES.SB_WHITE_CENTRE];
        m_FadePlate.GetComponent<SpriteRenderer>().flipY = true;
        // Sorting 5000 keeps the backdrop below the plate pieces at 5100 and the image and buttons
        // at 5150. SetFade replaces the half alpha set here.
        m_FadePlate.GetComponent<SpriteRenderer>().sortingOrder = 5000;
        m_FadePlate.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0.5f);

        //Main plate.

        m_Plate = new GameObject("Tutorial");
        m_Plate.AddComponent<Canvas>();
        m_Plate.transform.SetParent(m_Manager.GetMenuParent().transform, false);
        m_Plate.transform.localPosition = s_vZero;
        m_Plate.transform.localScale = s_vOne;

        // Overriding sorting gives this canvas its own order of 5500 instead of inheriting the
        // order of its parent canvas.
        m_Plate.GetComponent<Canvas>().overrideSorting = true;
        m_Plate.GetComponent<Canvas>().sortingOrder = 5500;

        m_Header = new GameObject("Header");
        m_Header.AddComponent<SpriteRenderer>();
        m_Header.GetComponent<SpriteRenderer>().flipY = true;
        m_Header.GetComponent<SpriteRenderer>().sortingOrder = 5100;
        m_Header.transform.SetParent(m_Plate.transform, false);
        vPos = m_Header.transform.localPosition;
        vPos.x = hWidth;
        // With hHeight 512 this gives y 130. InitTutorial later resets it to an offset of 34 or
        // 36, depending on the mode.
        vPos.y = hHeight - 416 + 34; 
        m_Header.transform.localPosition = vPos;
       
        m_PlateMid = new GameObject("PlateMid");
        m_PlateMid.AddComponent<SpriteRenderer>();
        m_PlateMid.GetComponent<SpriteRenderer>().sprite = m_hPlateMid;
        m_PlateMid.GetComponent<SpriteRenderer>().flipY = true;
        m_PlateMid.GetComponent<SpriteRenderer>().sortingOrder = 5100;
        m_PlateMid.transform.SetParent(m_Plate.transform, false);

        vPos = m_PlateMid.transform.localPosition;
        vPos.x = hWidth;
        // The middle piece is stretched 22.875 times vertically around hHeight + 18 to span the
        // gap between the header and the bottom piece.
        vPos.y = hHeight + 18;
        m_PlateMid.transform.localPosition = vPos;
        vPos.x = 1;
        vPos.y = 22.875f;
        vPos.z = 1;
        m_PlateMid.transform.localScale = vPos;

        m_PlateBottom = new GameObject("PlateBottom");
        m_PlateBottom.AddComponent<SpriteRenderer>();
        m_PlateBottom.GetComponent<SpriteRenderer>().sprite = m_hPlateBottom;
        m_PlateBottom.GetComponent<SpriteRenderer>().flipY = true;
        m_PlateBottom.GetComponent<SpriteRenderer>().sortingOrder = 5100;
        m_PlateBottom.transform.SetParent(m_Plate.transform, false);
        vPos = m_PlateBottom.transform.localPosition;
        vPos.x = hWidth;
        // Comes to hHeight + 400, which is 912 for a 1024-high view and about 782 units from the
        // header.
        vPos.y = hHeight + 416 - 16;
        m_PlateBottom.transform.localPosition = vPos;



        //Title

        m_Title = new GameObject("Title");
        m_Title.AddComponent<Text>();
        m_Title.GetComponent<Text>().font = GameMaster.s_Instance.m_BigFont;
        m_Title.GetComponent<Text>().horizontalOverflow = HorizontalWrapMode.Overflow;
        m_Title.GetComponent<Text>().fontSize = 40;
        m_Title.GetComponent<Text>().alignment = TextAnchor.UpperCenter;
        vPos = m_Title.GetComponent<Text>().rectTransform.pivot;
        // Pivot y 1 puts the rect's reference point on its top edge. The -1 y scale set below
        // mirrors the text vertically, in line with the flipY on the sprites.
        vPos.y = 1;
        m_Title.GetComponent<Text>().rectTransform.pivot = vPos;
        m_Title.transform.SetParent(m_Plate.transform, false);
        vPos = m_Title.transform.localPosition;
        vPos.x = hWidth;
        vPos.y = hHeight - 416 + 10;
        m_Title.transform.localPosition = vPos;
        vPos.x = 1;
        vPos.y = -1;
        vPos.z = 1;
        m_Title.transform.localScale = vPos;

        //Image

        m_Image = new GameObject("Image");
        m_Image.AddComponent<SpriteRenderer>();
        m_Image.GetComponent<SpriteRenderer>().flipY = true;
        m_Image.GetComponent<SpriteRenderer>().sortingOrder = 5150;
        m_Image.transform.SetParent(m_Plate.transform, false);
        vPos = m_Image.transform.localPosition;
        vPos.x = hWidth;
        // The offsets sum to hHeight - 202, which is 310 for hHeight 512. Sorting 5150 draws the
        // picture over the plate pieces.
        vPos.y = hHeight - 416 + 68 + 24 + 122;
        m_Image.transform.localPosition = vPos;

        //Message

        m_Message = new GameObject("Message");
        m_Message.AddComponent<Text>();
        m_Message.GetComponent<Text>().font = GameMaster.s_Instance.m_SmallFont;
        // Text wraps within the 480-unit width set below and overflows vertically, so long bodies
        // run past the rect instead of being clipped. Rich text lets the body carry markup.
        m_Message.GetComponent<Text>().horizontalOverflow = HorizontalWrapMode.Wrap;
        m_Message.GetComponent<Text>().verticalOverflow = VerticalWrapMode.Overflow;
        m_Message.GetComponent<Text>().fontSize = 28;
        m_Message.GetComponent<Text>().supportRichText = true;
        m_Message.GetComponent<Text>().color = new Color(0,0,0,1);
        m_Message.GetComponent<Text>().alignment = TextAnchor.UpperCenter;
        vPos = m_Message.GetComponent<Text>().rectTransform.pivot;
        vPos.y = 1;
        m_Message.GetComponent<Text>().rectTransform.pivot = vPos;
        m_Message.GetComponent<Text>().rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 480);
        m_Message.transform.SetParent(m_Plate.transform, false);
        vPos = m_Message.transform.localPosition;
        vPos.x = hWidth;
        // Works out to hHeight - 70, which is 442 for hHeight 512, below the image.
        vPos.y = hHeight - 416 + 68 + 24 + 244 + 10;
        m_Message.transform.localPosition = vPos;
        vPos.x = 1;
        vPos.y = -1;
        vPos.z = 1;
        m_Message.transform.localScale = vPos;

        //Continue Button.

        MenuItemBaseData menuItemData = new MenuItemBaseData(
            (int)eItemID.IID_QUIT,
            "menu/menu_continue_button",
            s_White,
            false,
            hWidth,
            hHeight+416 - 40 - 32,
            0,
            0,
            0,
            5150
            );

        // Both buttons share IID_QUIT, so OnTouchEnd handles them the same way. The standard one
        // sits at hHeight + 344 and the simulator one at hHeight + 328.
        m_OkButton = AddMenuItem( new MenuButtonItem(),menuItemData );

        MenuItemBaseData simMenuItemData = new MenuItemBaseData(
            (int)eItemID.IID_QUIT,
            GameMaster.s_Instance.m_aGenBoxes[9],
            s_White,
            false,
            hWidth,
            hHeight + 416 - 40 - 48,
            0,
            0,
            0,
            5150
            );

        m_SimOkButton = AddMenuItem(new MenuButtonItem(), simMenuItemData);
        // Only the simulator button gets a text label, with a 2-unit black shadow; the standard
        // one shows only the sprite loaded from its path.
        m_SimOkButton.SetText(0, 28, GameMaster.s_Instance.m_BigSimFont, s_White, "CONTINUE");
        m_SimOkButton.SetTextShadow(0, 2, s_Black);

        //Disable the page at start.

        m_Plate.SetActive(false);
        // Everything starts hidden; InitTutorial shows the plate, and SetFade shows the backdrop.
        m_FadePlate.SetActive(false);

        return (true);
    }

    //------------------------------------
    public override void OnTouchEnd(int buttonID)
    {
        switch (buttonID)
        {
            case (int)eItemID.IID_QUIT:
                {
                    // Passes 0, the userData value that OnExit checks before unpausing.
                    m_Manager.ClearTutorialPage(0, true);
                    break;
                }
        }
    }

    //------------------------------------

    public override void SetFade(float fFade)
    {
        // Zero hides the backdrop entirely; any other value, including a negative one, becomes its
        // alpha and shows it.
        if (fFade != 0.0f)
        {
            Color vTemp = m_FadePlate.GetComponent<SpriteRenderer>().color;
            vTemp.a = fFade;
            m_FadePlate.GetComponent<SpriteRenderer>().color = vTemp;
            m_FadePlate.SetActive(true);
        }
        else
        {
            m_FadePlate.SetActive(false);
        }
    }

    //------------------------------------

    public override void SetWipeIn(float fTime)
    {
        Vector3 vScreenPos = m_Plate.transform.localPosition;
        // Only y changes. For example, a 1024-high view with fTime 0.25 puts the plate at y 256,
        // and fTime 0 returns it to the rest position set in OnInit.
        vScreenPos.y = GameMaster.s_Instance.GetViewHeight() * fTime;
        m_Plate.transform.localPosition = vScreenPos;
    }

    //------------------------------------

    public override void SetWipeOut(float fTime)
    {
        Vector3 vScreenPos = m_Plate.transform.localPosition;
        // Uses the same mapping as SetWipeIn, so the direction of the slide depends only on the
        // fTime values the caller passes.
        vScreenPos.y = GameMaster.s_Instance.GetViewHeight() * fTime;
        m_Plate.transform.localPosition = vScreenPos;
    }

    public bool InitTutorial( int iTut, string pszTitle, string pszBody, int iImage, bool bAlert,bool bResumeGame, bool bAlwaysShow = false)
    {
        bool bResult = false;
        bool bIsSim = GameMaster.s_Instance.GetSimulatorMode();

        // The button swap runs before any check, so even when no tip is shown the page keeps
        // exactly one continue button that matches the current mode.
        RemoveItem(m_OkButton);
        RemoveItem(m_SimOkButton);
        InsertItem(bIsSim?m_SimOkButton:m_OkButton,null,true);

        //Don't allow any tutorials if we're on in the tutorial page!

        if ( m_Manager.GetTutorialPage() == null )
        {
            // No tip is shown while the current airport id is 6, whatever bAlwaysShow says.
            if (GameMaster.s_Instance.GetCurrentAirportId() != 6)
            {
                // bAlwaysShow skips only the shown-before check; the page and airport checks still
                // apply.
                if ( !Settings.s_Instance.GetIsTutorialShown( iTut ) || bAlwaysShow)
                {
                    // Recomputed here so the header position follows the current view height.
                    int hHeight = GameMaster.s_Instance.GetViewHeight() / 2;

                    m_Title.GetComponent<Text>().text = pszTitle;
                    m_Message.GetComponent<Text>().text = pszBody;

                    // Each branch sets every sprite, font, size and header position that depends
                    // on the mode, so switching modes between calls leaves nothing of the previous
                    // style. iImage must lie within the chosen array, or an
                    // IndexOutOfRangeException is thrown.
                    if (bIsSim)
                    {
                        m_Image.GetComponent<SpriteRenderer>().sprite = m_ahSimImages[iImage];
                        m_Header.GetComponent<SpriteRenderer>().sprite = m_hSimHeader;
                        m_PlateMid.GetComponent<SpriteRenderer>().sprite = GameMaster.s_Instance.m_aGenBoxes[11];
                        m_PlateBottom.GetComponent<SpriteRenderer>().sprite = GameMaster.s_Instance.m_aGenBoxes[12];
                        m_Title.GetComponent<Text>().font = GameMaster.s_Instance.m_BigSimFont;
                        m_Title.GetComponent<Text>().fontSize = 36;
                        m_Message.GetComponent<Text>().font = GameMaster.s_Instance.m_SmallSimFont;
                        m_Message.GetComponent<Text>().fontSize = 20;
                        Vector3 vPos = m_Header.transform.localPosition;
                        vPos.y = hHeight - 416 + 36;
                        m_Header.transform.localPosition = vPos;
                    }
                    else
                    {
                        m_Image.GetComponent<SpriteRenderer>().sprite = m_ahImages[iImage];
                        // bAlert affects only the standard header; the simulator style ignores it.
                        m_Header.GetComponent<SpriteRenderer>().sprite = bAlert ? m_hAlert : m_hHeader;
                        m_PlateMid.GetComponent<SpriteRenderer>().sprite = m_hPlateMid;
                        m_PlateBottom.GetComponent<SpriteRenderer>().sprite = m_hPlateBottom;
                        m_Title.GetComponent<Text>().font = GameMaster.s_Instance.m_BigFont;
                        m_Title.GetComponent<Text>().fontSize = 40;
                        m_Message.GetComponent<Text>().font = GameMaster.s_Instance.m_SmallFont;
                        m_Message.GetComponent<Text>().fontSize = 28;
                        Vector3 vPos = m_Header.transform.localPosition;
                        vPos.y = hHeight - 416 + 34;
                        m_Header.transform.localPosition = vPos;
                    }

                    m_bResumeGame = bResumeGame;
                    // Once the manager reports a tutorial page, the check above makes further
                    // calls return false.
                    m_Manager.SetTutorialPage(this,true);

                    if (bResumeGame)
                    {
                        // Pausing here when bResumeGame is true pairs with the unpause in OnExit.
                        GameMaster.s_Instance.Pause(true);
                    }

                    // The tip is marked and saved at once, so it is not repeated even if the game
                    // stops before the player continues.
                    Settings.s_Instance.SetTutorialShown(iTut);
                    Settings.s_Instance.Save();

                    bResult = true;

                    //Enable the tutorial page.

                    m_Plate.SetActive(true);
                }
            }
        }

        // True only when the tip was actually displayed.
        return ( bResult );
    }
}
