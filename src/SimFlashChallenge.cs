/*
 * Runs a timed sorting minigame: items drawn from the log book slide onto the board one at a time,
 * and the player drags or flicks each one into the prohibited zone or the allowed zone, scoring it
 * right or wrong. OnPageEnter splits the log book entries into illegal and legal pools and resets
 * the round. OnTouch turns touches into grabs, drags and throw velocities, while OnTick drives the
 * intro countdown, the per-item MOVE_IN/WAIT/DRAG/RELEASED/MOVE_OUT cycle, the 20 second timer and
 * the end plate. Both handlers share the item position, item state and drag fields, and elapsed
 * play time is read as m_fGameTime - m_fTimer. A round ends after 22 items or when time runs out,
 * then pays 100 bucks per correct answer minus wrong answer and moves to the results page.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SimFlashChallenge : MenuPage {

    /// <summary>
    /// Page phases in the order OnTick walks them: INIT shows the countdown, PLAY runs the items,
    /// END shows the result plate, and EXIT keeps the END branch from running again once the
    /// results page has been pushed.
    /// </summary>
    private enum eState {
        INIT, PLAY, END, EXIT
    }

    /// <summary>
    /// Per-item cycle used only during PLAY. A scored item goes RELEASED -&gt; MOVE_OUT, and the
    /// next item then starts at MOVE_IN. A throw that reaches neither zone stays RELEASED and can
    /// be grabbed again.
    /// </summary>
    private enum eItemState {
        MOVE_IN, WAIT, DRAG, RELEASED, MOVE_OUT
    }

    /// <summary>
    /// Button ids handed to AddMenuItem and matched in OnTouchEnd. IID_ALLOWED, IID_PROHIBITED and
    /// IID_START are not registered as buttons here.
    /// </summary>
    private enum eItemID {
        IID_ALLOWED, IID_PROHIBITED, IID_LOG_BOOK, IID_QUIT, IID_ACHIEVEMENTS, IID_START
    }


    private MenuButtonItem			m_pQuitButton;
    private MenuButtonItem          m_pAchievementsButton;

    private GameObject				m_AllowedArea, m_ProhibitedArea;
    /// <summary>
    /// Resting tints of the two drop zones. OnTick reapplies them every frame, so a flash colour
    /// lasts only as long as MOVE_OUT keeps setting it.
    /// </summary>
    private Color					m_AllowedNormal = new Color(0.27058825f, 0.50588238f, 0.28627452f, 1f);
    private Color					m_ProhibitedNormal = new Color(0.56078434f, 0.31372550f, 0.28235295f, 1f);

    private GameObject				m_Intro;
    private GameObject				m_Item;
    /// <summary>
    /// One renderer per sprite layer of the shown item. Items with fewer layers disable the spare
    /// renderers, so an item definition may use at most 4 layers.
    /// </summary>
    private SpriteRenderer[]		m_aItemLayers = new SpriteRenderer[4];

    private GameObject				m_TimeBar;
    private GameObject				m_EndPlate;
    private GameObject				m_EndText;
    private GameObject				m_Bill;
    private GameObject				m_BucksText;
    /// <summary>
    /// Zone tints used while MOVE_OUT shows a right or wrong answer.
    /// </summary>
    private Color					m_FlashRight = new Color(0.13333334f, 0.8627451f, 0.15294118f, 1f);
    private Color					m_FlashWrong = new Color(0.99215686f, 0.12156863f, 0.10980392f, 1f);

    /// <summary>
    /// One result icon per item slot. The count of 22 matches the number of items that ends a
    /// round.
    /// </summary>
    private GameObject[]			m_aIcons = new GameObject[22];

    /// <summary>
    /// Feedback flags for the zones after an item is scored: 1 means a correct drop (green pulse),
    /// -1 means a wrong drop (red shake), and 0 means the zone was not involved.
    /// </summary>
    private int						m_iFlashAllowed, m_iFlashProhibited;

    /// <summary>
    /// Percent chance, set to 25, 50 or 75 per round, that the next item is drawn from the illegal
    /// pool.
    /// </summary>
    private int						m_IllegalItemProbability;

    private eState					m_eState;
    private eItemState				m_eItemState;

    /// <summary>
    /// Multi-purpose timer whose meaning depends on the phase: elapsed seconds in INIT and END, and
    /// a 0..1 animation parameter during MOVE_IN (counting down) and MOVE_OUT (counting up).
    /// </summary>
    private float					m_fStateTimer;
    /// <summary>
    /// m_fTimer counts down from m_fGameTime and only moves during PLAY, so m_fGameTime - m_fTimer
    /// gives the seconds played, e.g. 20 - 12.5 = 7.5.
    /// </summary>
    private float					m_fTimer, m_fGameTime;

    private sLogEntry				m_pCurrentItem;
    private Vector2					m_vItemPos;
    private Vector2					m_vStartItemDrag;
    /// <summary>
    /// m_vItemDragDiff is the finger-to-item offset at grab time, which keeps the item from jumping
    /// under the finger. m_vItemVelocity is the throw speed in pixels per second of play time.
    /// </summary>
    private Vector2					m_vItemDragDiff, m_vItemVelocity;
    private float					m_fStartDragTime;

    /// <summary>
    /// Pools rebuilt from the log book on each page entry; each holds up to 1024 entries of its
    /// kind.
    /// </summary>
    private sLogEntry[]				m_apAvailableIllegalItems = new sLogEntry[1024];
    private sLogEntry[]				m_apAvailableLegalItems = new sLogEntry[1024];

    private int						m_nAvailableIllegalItems, m_nAvailableLegalItems;

    private int						m_nItemsProcessed, m_nCorrect, m_nWrong;
    /// <summary>
    /// Timing and result record for each processed item, indexed by m_nItemsProcessed and exposed
    /// through GetProcessedItem.
    /// </summary>
    private sProcessedFlashItem[]	m_aItemsProcessed = new sProcessedFlashItem[22];

    /// <summary>
    /// True from a grab until the touch ends or is cancelled; it gates move handling in OnTouch.
    /// </summary>
    private bool					m_bDrag;

    /// <summary>
    /// Award for the round, computed once when it ends and then used to animate the bucks counter.
    /// </summary>
    private int						m_Bucks;



    public static SimFlashChallenge s_Instance = null;

    /// <summary>
    /// Returns the shared page, creating one on the first call when none is set.
    /// </summary>
    public static SimFlashChallenge GetInstance() {
        if (s_Instance == null) {
            s_Instance = new SimFlashChallenge();
        }
        return s_Instance;
    }

    /// <summary>
    /// Lays out the page once around the view centre, caches the objects the round animates, and
    /// registers the three footer buttons. The plate is then hidden. Positions are offsets in
    /// pixels from the centre, with 40 taken off in several places to match the board offset
    /// OnTouch and OnTick use.
    /// </summary>
    public override bool OnInit() {
        int pCenterX = (int) (GameMaster.s_Instance.GetViewCenter().x);
        int pCenterY = (int) (GameMaster.s_Instance.GetViewCenter().y);

        m_Plate = GameObject.Find("SimFlashChallenge");



        // Both the position and the scale come from the view size, so the background follows the
        // screen: with a 1024 x 768 view, the x scale is 1024 and the y scale is 768.
        Vector3	vPos = GameMaster.s_Instance.GetViewCenter();
        GameObject pObj = GameObject.Find("SimFlashChallenge/Bg");
        pObj.transform.localPosition = vPos;

        vPos.x = GameMaster.s_Instance.GetViewWidth();
        vPos.y = GameMaster.s_Instance.GetViewHeight();
        pObj.transform.localScale = vPos;

        // The whiteboard spans the view width with a fixed y scale of 830 and sits 15 px off
        // centre.
        pObj = GameObject.Find("SimFlashChallenge/WhiteBoard");
        vPos.x = GameMaster.s_Instance.GetViewWidth();
        vPos.y = 830;
        pObj.transform.localScale = vPos;
        vPos.x = pCenterX;
        vPos.y = pCenterY - 15;
        pObj.transform.localPosition = vPos;

        vPos.x = pCenterX;
        m_AllowedArea = GameObject.Find("SimFlashChallenge/Allowed");
        m_AllowedArea.transform.localPosition = vPos;
        m_ProhibitedArea = GameObject.Find("SimFlashChallenge/Prohibited");
        m_ProhibitedArea.transform.localPosition = vPos;

        m_Intro = GameObject.Find("SimFlashChallenge/Intro");
        vPos.x = pCenterX;
        vPos.y = pCenterY - 170;
        m_Intro.transform.localPosition = vPos;

        m_Item = GameObject.Find("SimFlashChallenge/Item");
        // Layer objects are found by the names ItemLayer0..ItemLayer3, matching the four renderer
        // slots.
        for (int i = 0; i < 4; ++i) {
            m_aItemLayers[i] = GameObject.Find("SimFlashChallenge/Item/ItemLayer" + i).GetComponent<SpriteRenderer>();
        }

        pObj = GameObject.Find("SimFlashChallenge/PlateTop");
        vPos.x = pCenterX;
        // Adding half the sprite height converts an intended edge position into the centre
        // position the transform needs, the same as for the drop zones.
        vPos.y = pCenterY - 430 - 40 + pObj.GetComponent<SpriteRenderer>().sprite.rect.height * 0.5f;
        pObj.transform.localPosition = vPos;
        pObj = GameObject.Find("SimFlashChallenge/PlateBottom");
        vPos.y = pCenterY + 350 - 40 + pObj.GetComponent<SpriteRenderer>().sprite.rect.height * 0.5f;
        pObj.transform.localPosition = vPos;

        pObj = GameObject.Find("SimFlashChallenge/PlateMid");
        vPos.y = pCenterY - 387 - 40 + 369;
        pObj.transform.localPosition = vPos;
        vPos.x = 1;
        // Stretches the middle plate so that it covers 738 px whatever the height of its sprite,
        // e.g. a 369 px sprite gets a y scale of 2.
        vPos.y = 738.0f / pObj.GetComponent<SpriteRenderer>().sprite.rect.height;
        pObj.transform.localScale = vPos;

        vPos.x = pCenterX;
        pObj = GameObject.Find("SimFlashChallenge/Footer");
        vPos.y = GameMaster.s_Instance.GetViewHeight() - 32;
        pObj.transform.localPosition = vPos;
        // The x scale is the view width divided by 32, e.g. 1024 / 32 = 32.
        vPos.x = GameMaster.s_Instance.GetViewWidth() / 32.0f;
        vPos.y = 1;
        pObj.transform.localScale = vPos;

        pObj = GameObject.Find("SimFlashChallenge/TimeBarEmpty");
        vPos.x = pCenterX;
        vPos.y = pCenterY - 410 + 16 - 40;
        pObj.transform.localPosition = vPos;
        m_TimeBar = GameObject.Find("SimFlashChallenge/TimeBarFull");
        vPos.y -= 4;
        m_TimeBar.transform.localPosition = vPos;

        pObj = GameObject.Find("SimFlashChallenge/Icon");
        int dx = 28;

        // Lays out 22 icons 28 px apart, centred on the view: slot 0 sits at centreX - 280 - 14 =
        // centreX - 294, and slot 21 sits at centreX + 294.
        for (int p = 0; p < 22; ++p) {
            vPos.x = pCenterX - (dx * 10) - (dx / 2) + (p) * dx;
            vPos.y = pCenterY + 410 - 40;

            if (p != 0) {
                // Each clone is copied from the previous icon. With worldPositionStays false, the
                // position passed to Instantiate becomes its local position under the plate.
                pObj = GameObject.Instantiate(pObj, vPos, Quaternion.identity);
                pObj.transform.SetParent(m_Plate.transform, false);
            } else {
                pObj.transform.localPosition = vPos;
            }
            m_aIcons[p] = pObj;
        }

        m_EndPlate = GameObject.Find("SimFlashChallenge/EndPlate");
        m_EndText = GameObject.Find("SimFlashChallenge/EndPlate/EndText");
        m_Bill = GameObject.Find("SimFlashChallenge/EndPlate/Bill");
        m_BucksText = GameObject.Find("SimFlashChallenge/EndPlate/Bucks");


        // The log book button sits at the right end of the footer (view width - 104), quit sits at
        // the left end (104), and achievements sits in the centre, all at view height - 32. Only
        // quit and achievements get a text label.
        MenuItemBaseData pData = new MenuItemBaseData(
            (int)eItemID.IID_LOG_BOOK, GameMaster.s_Instance.m_aGenBoxes[28],
            s_White, false, GameMaster.s_Instance.GetViewWidth() - 104, GameMaster.s_Instance.GetViewHeight() - 32, 0, 0, 41, 2050);
        AddMenuItem(new MenuButtonItem(), pData);


        pData = new MenuItemBaseData(
            (int)eItemID.IID_QUIT, GameMaster.s_Instance.m_aGenBoxes[29],
            s_White, false, 104, GameMaster.s_Instance.GetViewHeight() - 32, 0, 0, 42, 2050);
        m_pQuitButton = AddMenuItem(new MenuButtonItem(), pData);
        m_pQuitButton.SetText(0,	//	no image
            12,	//	inset
            GameMaster.s_Instance.m_SmallSimFont,
            s_White,
            "MAIN MENU");
        m_pQuitButton.SetTextShadow(	//	text drop shadow
            0,	//	no image
            2,	//	pixel offset
            s_Black);


        pData = new MenuItemBaseData(
            (int)eItemID.IID_ACHIEVEMENTS, GameMaster.s_Instance.m_aGenBoxes[30],
            s_White, false, pCenterX, GameMaster.s_Instance.GetViewHeight() - 32, 0, 0, 157, 2050);
        m_pAchievementsButton = AddMenuItem(new MenuButtonItem(), pData);
        m_pAchievementsButton.SetText(0,	//	no image
            12,	//	inset
            GameMaster.s_Instance.m_SmallSimFont,
            s_White,
            "ACHIEVEMENTS");
        m_pAchievementsButton.SetTextShadow(	//	text drop shadow
            0,	//	no image
            2,	//	pixel offset
            s_Black);

        // The plate stays hidden after setup; the page's own activation is left to the menu
        // system.
        m_Plate.SetActive(false);

        return true;
    }

    /// <summary>
    /// Resets everything a round needs: it rebuilds the item pools, draws the first item, clears
    /// the scores and icons, moves the zones to their intro start positions, makes the intro text
    /// transparent, refills the time bar, and sets 20 seconds of play. It runs on every entry, so a
    /// new round starts each time.
    /// </summary>
    public override void OnPageEnter(MenuPage pParent) {
        GameMaster pMaster = GameMaster.s_Instance;
        LogBook pLogBook = pMaster.GetLogBook();

        Vector2 vCenter = pMaster.GetViewCenter();

        float pCenterY = vCenter.y;
        pCenterY -= 40;

        m_nAvailableIllegalItems = 0;
        m_nAvailableLegalItems = 0;
        // Any entry that is not LET_ILLEGAL goes into the legal pool.
        for (int i = 0; i < pLogBook.GetNumEntries(); ++i) {
            sLogEntry pEntry = pLogBook.GetEntry(i);
            if (pEntry.m_Type == eLogEntryType.LET_ILLEGAL) {
                m_apAvailableIllegalItems[m_nAvailableIllegalItems++] = pEntry;
            } else {
                m_apAvailableLegalItems[m_nAvailableLegalItems++] = pEntry;
            }
        }
        // Random.Range with ints excludes the maximum, so this yields 1..3, giving a probability
        // of 25, 50 or 75.
        m_IllegalItemProbability = Random.Range(1, 4) * 25;
        // Random.Range(0, 100) yields 0..99, and values up to and including the probability pick
        // the illegal pool, e.g. at 25, 26 of the 100 values pick an illegal item. The same draw
        // repeats each time an item is scored.
        m_pCurrentItem = (Random.Range(0, 100) <= m_IllegalItemProbability) ? m_apAvailableIllegalItems[Random.Range(0, m_nAvailableIllegalItems)] : m_apAvailableLegalItems[Random.Range(0, m_nAvailableLegalItems)];

        m_nItemsProcessed = 0;
        m_nCorrect = 0;
        m_nWrong = 0;
        // Every slot gets the same unanswered sprite, and scoring later replaces it with a check
        // or an X.
        for (int i = 0; i < 22; ++i) {
            m_aIcons[i].GetComponent<SpriteRenderer>().sprite = GameMaster.s_Instance.m_aGenBoxes[33];
        }

        // These start positions sit 60 px outside the play positions OnTick uses (+230 and -370),
        // and the INIT animation eases the zones inward by those 60 px.
        Vector3 vPos = m_AllowedArea.transform.localPosition;
        vPos.y = pCenterY + 290 + m_AllowedArea.GetComponent<SpriteRenderer>().sprite.rect.height * 0.5f;
        m_AllowedArea.transform.localPosition = vPos;
        vPos.y = pCenterY - 430 + m_ProhibitedArea.GetComponent<SpriteRenderer>().sprite.rect.height * 0.5f;
        m_ProhibitedArea.transform.localPosition = vPos;

        m_AllowedArea.GetComponent<SpriteRenderer>().color = m_AllowedNormal;
        m_ProhibitedArea.GetComponent<SpriteRenderer>().color = m_ProhibitedNormal;

        // The intro starts fully transparent, and INIT fades it in over its first 0.25 s.
        Color vColour = s_Black;
        vColour.a = 0.0f;
        m_Intro.GetComponent<Text>().color = vColour;
        m_Intro.SetActive(true);
        m_Item.SetActive(false);
        // 0.997 is the same cap OnTick applies to the time bar fill, so the bar starts exactly
        // where play will draw it.
        m_TimeBar.GetComponent<Image>().fillAmount = 0.997f;
        m_EndPlate.SetActive(false);
        m_EndText.SetActive(false);
        m_Bill.SetActive(false);
        m_BucksText.SetActive(false);

        m_eState = eState.INIT;
        m_fStateTimer = 0.0f;

        // The timer is reset again when INIT switches to PLAY, so the intro does not use up play
        // time.
        m_fGameTime = 20.0f;
        m_fTimer = m_fGameTime;

        pMaster.GetWallet().Hide();

        GameMaster.s_Instance.PlayMusic("Scanner Simple");

        base.OnPageEnter(pParent);
    }

    /// <summary>
    /// Handles touches only in INIT, where a tap skips the countdown, and in PLAY, where the item
    /// is grabbed, dragged and thrown. Each event in the batch is handled in order, so a begin and
    /// an end in the same batch can grab and release within one call.
    /// </summary>
    public override void OnTouch(float timeStep, List<TouchEvent> rTouch) {
        base.OnTouch(timeStep, rTouch);

        // While m_bItemHit is set, the batch is ignored here after the base class has handled it.
        if (m_bItemHit) {
            return;
        }

        // Same board centre as OnTick, with 40 taken off y, so that hit tests and clamps match the
        // drawn layout.
        int pCenterY = GameMaster.s_Instance.GetViewHeight() >> 1;
        int pCenterX = GameMaster.s_Instance.GetViewWidth() >> 1;
        pCenterY -= 40;


        switch (m_eState) {
            case eState.INIT:
                for (int i = 0; i < rTouch.Count; ++i) {
                    TouchEvent evt = rTouch[i];
                    // Taps in the first 0.25 s are ignored, which lets the fade-in finish. A later
                    // tap jumps the state timer to 4.0, the value at which OnTick starts play on
                    // its next tick.
                    if (evt.m_event == eTouchEvent.TE_END && m_fStateTimer > 0.25f) {
                        m_fStateTimer = 4.0f;
                    }
                }
                break;
            case eState.PLAY:
                // The item can be touched only while it is at rest, held, or flying after a throw.
                // During MOVE_IN and MOVE_OUT it ignores touches.
                if ((m_eItemState == eItemState.WAIT) || (m_eItemState == eItemState.DRAG) || (m_eItemState == eItemState.RELEASED)) {
                    sBaggageItemDefinition pDef = (m_pCurrentItem.m_Type == eLogEntryType.LET_LEGAL) ? BaggageItem.GetOkItemDef(m_pCurrentItem.m_ItemId) : BaggageItem.GetIllegalItemDef(m_pCurrentItem.m_ItemId);
                    // The grab box is the first layer's sprite size but never under 75 px per side
                    // from the centre, e.g. a 60 px wide sprite is grabbed within 75 px, not 30.
                    int pItemHalfWidth = (int) (pDef.m_ahBoxes[0].rect.width * 0.5f);
                    if (pItemHalfWidth < 75) {
                        pItemHalfWidth = 75;
                    }
                    int pItemHalfHeight = (int) (pDef.m_ahBoxes[0].rect.height * 0.5f);
                    if (pItemHalfHeight < 75) {
                        pItemHalfHeight = 75;
                    }

                    for (int i = 0; i < rTouch.Count; ++i) {
                        TouchEvent evt = rTouch[i];
                        if (evt.m_event == eTouchEvent.TE_BEGIN) {
                            // Only a touch that begins inside the grab box starts a drag.
                            if ((Mathf.Abs(m_vItemPos.x - evt.m_pos.x) < pItemHalfWidth) && (Mathf.Abs(m_vItemPos.y - evt.m_pos.y) < pItemHalfHeight)) {
                                //	grab the item

                                m_vStartItemDrag.x = evt.m_pos.x;
                                m_vStartItemDrag.y = evt.m_pos.y;
                                // The offset from the item centre to the finger is kept, so the
                                // item moves with the finger instead of snapping its centre to it.
                                m_vItemDragDiff.x = evt.m_pos.x - m_vItemPos.x;
                                m_vItemDragDiff.y = evt.m_pos.y - m_vItemPos.y;

                                // Drag start is stamped in play time so the release can turn
                                // distance into speed.
                                m_fStartDragTime = m_fGameTime - m_fTimer;

                                m_bDrag = true;
                                // The record keeps the first grab time only, so a re-grab of an
                                // item that was thrown short does not overwrite it.
                                if (m_eItemState == eItemState.WAIT) {
                                    m_aItemsProcessed[m_nItemsProcessed].m_fStartDragTime = m_fGameTime - m_fTimer;
                                }
                                m_eItemState = eItemState.DRAG;
                            }
                        }
                        // A move or end event repositions the held item, so the final finger
                        // position is applied before the release below reads it.
                        if (m_bDrag) {
                            if ((evt.m_event == eTouchEvent.TE_MOVE) || (evt.m_event == eTouchEvent.TE_END)) {
                                //	move the item
                                m_vItemPos.x = evt.m_pos.x - m_vItemDragDiff.x;
                                m_vItemPos.y = evt.m_pos.y - m_vItemDragDiff.y;

                                int pValidXRange = 309;
                                // Keeps the whole item inside 309 px either side of the centre,
                                // e.g. a 100 px wide item with centreX 384 stays within x
                                // 125..643. The y limits below work the same way between centreY -
                                // 370 and centreY + 380.
                                if (m_vItemPos.x < pCenterX - pValidXRange + pDef.m_ahBoxes[0].rect.width * 0.5f) {
                                    m_vItemPos.x = pCenterX - pValidXRange + pDef.m_ahBoxes[0].rect.width * 0.5f;
                                } else if (m_vItemPos.x > pCenterX + pValidXRange - pDef.m_ahBoxes[0].rect.width * 0.5f) {
                                    m_vItemPos.x = pCenterX + pValidXRange - pDef.m_ahBoxes[0].rect.width * 0.5f;
                                }
                                if (m_vItemPos.y < pCenterY - 370 + pDef.m_ahBoxes[0].rect.height * 0.5f) {
                                    m_vItemPos.y = pCenterY - 370 + pDef.m_ahBoxes[0].rect.height * 0.5f;
                                } else if (m_vItemPos.y > pCenterY + 380 - pDef.m_ahBoxes[0].rect.height * 0.5f) {
                                    m_vItemPos.y = pCenterY + 380 - pDef.m_ahBoxes[0].rect.height * 0.5f;
                                }
                            }
                        }
                        // A cancelled touch also releases the item and throws it, but its last
                        // position is not applied first.
                        if (evt.m_event == eTouchEvent.TE_CANCEL || evt.m_event == eTouchEvent.TE_END) {
                            if (m_bDrag) {
                                m_bDrag = false;

                                //	calculate the velocity of of the item
                                Vector2 vEnd = evt.m_pos;
                                // Throw velocity is the total finger travel divided by the play
                                // time since the grab, e.g. 300 px in 0.5 s gives 600 px/s. If no
                                // play time has passed, the raw travel is used as the velocity.
                                m_vItemVelocity = vEnd - m_vStartItemDrag;
                                float fDiff = m_fGameTime - m_fTimer - m_fStartDragTime;
                                if (fDiff != 0.0f) {
                                    m_vItemVelocity /= fDiff;
                                }

                                m_eItemState = eItemState.RELEASED;
                                m_aItemsProcessed[m_nItemsProcessed].m_fReleaseTime = m_fGameTime - m_fTimer;
                            }
                        }
                    }
                }
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Routes footer button releases: log book and achievements open as overlays above this page,
    /// and quit pushes the lab front page.
    /// </summary>
    public override void OnTouchEnd(int buttonID) {
        switch (buttonID) {
            case (int)eItemID.IID_LOG_BOOK:
                m_Manager.SetOverlayPage(SimLogBookMenu.s_Instance);
                break;
            case (int)eItemID.IID_ACHIEVEMENTS:
                m_Manager.SetOverlayPage(SimAchievements.s_Instance);
                break;
            case (int)eItemID.IID_QUIT:
                m_Manager.PushPage(LabFront.s_Instance);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Advances the page each frame while the manager's state is 0. The drop zones are reset to
    /// their rest place, scale and tint first, so each phase only has to apply what differs this
    /// frame. The item transform is written from m_vItemPos on every tick, whatever the state.
    /// </summary>
    public override void OnTick(float fTimeStep) {
        if (m_Manager.GetState() == 0) {
            int pCenterX = GameMaster.s_Instance.GetViewWidth() >> 1;
            int pCenterY = GameMaster.s_Instance.GetViewHeight() >> 1;
            pCenterY -= 40;

            // Rest positions: the allowed zone is placed from centreY + 230 and the prohibited
            // zone from centreY - 370. Half the sprite height turns each edge into a centre
            // position.
            Vector3 vPos = m_AllowedArea.transform.localPosition;
            vPos.x = pCenterX;
            float fAllowedTop = pCenterY + 230;
            vPos.y = fAllowedTop + m_AllowedArea.GetComponent<SpriteRenderer>().sprite.rect.height * 0.5f;
            m_AllowedArea.transform.localPosition = vPos;
            float fProhibitedBot = pCenterY - 370;
            vPos.y = fProhibitedBot + m_ProhibitedArea.GetComponent<SpriteRenderer>().sprite.rect.height * 0.5f;
            m_ProhibitedArea.transform.localPosition = vPos;

            vPos.x = vPos.y = 1;
            m_ProhibitedArea.transform.localScale = vPos;
            m_AllowedArea.transform.localScale = vPos;
            m_AllowedArea.GetComponent<SpriteRenderer>().color = m_AllowedNormal;
            m_ProhibitedArea.GetComponent<SpriteRenderer>().color = m_ProhibitedNormal;

            switch (m_eState) {
                case eState.INIT:
                    // With m_fStateTimer under 0.25, sin(pi/2 * t * 4) rises from 0 to 1, easing
                    // each zone 60 px inward while the intro alpha goes from 0 to 1 (t * 4).
                    m_fStateTimer += fTimeStep;
                    if (m_fStateTimer < 0.25f) {
                        vPos.x = pCenterX;
                        vPos.y = pCenterY + 290 + m_AllowedArea.GetComponent<SpriteRenderer>().sprite.rect.height * 0.5f - (60 * Mathf.Sin(Mathf.PI * 0.5f * m_fStateTimer * 4));
                        m_AllowedArea.transform.localPosition = vPos;
                        vPos.y = pCenterY - 430 + m_ProhibitedArea.GetComponent<SpriteRenderer>().sprite.rect.height * 0.5f + (60 * Mathf.Sin(Mathf.PI * 0.5f * m_fStateTimer * 4));
                        m_ProhibitedArea.transform.localPosition = vPos;
                        Color vColour = m_Intro.GetComponent<Text>().color;
                        vColour.a = m_fStateTimer * 4;
                        m_Intro.GetComponent<Text>().color = vColour;
                    } else {
                        m_Intro.GetComponent<Text>().color = s_Black;
                    }

                    // Reached after 4 s, or on the next tick after a tap in OnTouch sets the timer
                    // to 4.0.
                    if (m_fStateTimer >= 4.0f) {
                        m_eState = eState.PLAY;
                        // Play time starts here, after the intro, and the first record's move-in
                        // time is therefore 0.
                        m_fTimer = m_fGameTime;

                        m_aItemsProcessed[m_nItemsProcessed].m_fMoveInTime = m_fGameTime - m_fTimer;
                        m_eItemState = eItemState.MOVE_IN;
                        m_fStateTimer = 1.0f;

                        sBaggageItemDefinition pDef = (m_pCurrentItem.m_Type == eLogEntryType.LET_LEGAL) ? BaggageItem.GetOkItemDef(m_pCurrentItem.m_ItemId) : BaggageItem.GetIllegalItemDef(m_pCurrentItem.m_ItemId);
                        // The first item starts just off the left edge (x = -half width), and
                        // MOVE_IN slides it to the centre.
                        m_vItemPos.x = (pDef.m_ahBoxes[0].rect.width * -0.5f);
                        m_vItemPos.y = pCenterY;

                        m_aItemsProcessed[m_nItemsProcessed].m_bIllegal = (m_pCurrentItem.m_Type != eLogEntryType.LET_LEGAL);
                        m_aItemsProcessed[m_nItemsProcessed].m_ItemId = m_pCurrentItem.m_ItemId;

                        // Loads each layer's sprite and tints it with the scanner colour of that
                        // layer's material. Renderers beyond m_nLayers are turned off so they show
                        // nothing from the previous item.
                        for (int i = 0; i < pDef.m_nLayers; ++i) {
                            m_aItemLayers[i].sprite = pDef.m_ahBoxes[i];
                            m_aItemLayers[i].color = GameMaster.s_Instance.GetScanner().GetMaterialColor(pDef.m_aMaterials[i]);
                            m_aItemLayers[i].enabled = true;
                        }
                        for (int i = pDef.m_nLayers; i < 4; ++i) {
                            m_aItemLayers[i].enabled = false;
                        }
                        m_Item.SetActive(true);
                        m_Intro.SetActive(false);
                    }

                    // The countdown shows (int)(4.5 - timer), e.g. 4 at 0.3 s and 0 from 3.6 s
                    // until play starts at 4.0 s.
                    m_Intro.GetComponent<Text>().text = "Discard prohibited items by\ndragging them to the top zone.\n \n \n " + (int) (4.5f - m_fStateTimer) + " \n \n Tap to Start\n \n \nDrag allowed items on to the\nbriefcase below.";
                    break;
                case eState.PLAY:
                    switch (m_eItemState) {
                        // m_fStateTimer falls from 1 to 0 at 4 per second, so the slide-in takes
                        // 0.25 s.
                        case eItemState.MOVE_IN:
                            m_fStateTimer -= fTimeStep * 4;
                            if (m_fStateTimer <= 0.0f) {
                                m_fStateTimer = 0.0f;
                                m_eItemState = eItemState.WAIT;
                                m_aItemsProcessed[m_nItemsProcessed].m_fWaitTime = m_fGameTime - m_fTimer;
                            }
                            sBaggageItemDefinition pDef = (m_pCurrentItem.m_Type == eLogEntryType.LET_LEGAL) ? BaggageItem.GetOkItemDef(m_pCurrentItem.m_ItemId) : BaggageItem.GetIllegalItemDef(m_pCurrentItem.m_ItemId);
                            // x = centreX - (centreX + halfWidth) * t, so t = 1 puts the item at
                            // -halfWidth and t = 0 at centreX. For example, with centreX 384 and a
                            // 200 px item, t = 0.5 gives 384 - 484 * 0.5 = 142.
                            m_vItemPos.x = pCenterX - (pCenterX + pDef.m_ahBoxes[0].rect.width * 0.5f) * m_fStateTimer;
                            break;
                        case eItemState.WAIT:
                            break;
                        case eItemState.DRAG:
                            break;
                        case eItemState.RELEASED:
                            // A thrown item keeps flying at its release velocity. Only x is
                            // clamped to the board, so y can travel until it crosses a zone line.
                            m_vItemPos += m_vItemVelocity * fTimeStep;
                            sBaggageItemDefinition pDef2 = (m_pCurrentItem.m_Type == eLogEntryType.LET_LEGAL) ? BaggageItem.GetOkItemDef(m_pCurrentItem.m_ItemId) : BaggageItem.GetIllegalItemDef(m_pCurrentItem.m_ItemId);
                            int pValidXRange = 309;
                            if (m_vItemPos.x < pCenterX - pValidXRange + pDef2.m_ahBoxes[0].rect.width * 0.5f) {
                                m_vItemPos.x = pCenterX - pValidXRange + pDef2.m_ahBoxes[0].rect.width * 0.5f;
                            } else if (m_vItemPos.x > pCenterX + pValidXRange - pDef2.m_ahBoxes[0].rect.width * 0.5f) {
                                m_vItemPos.x = pCenterX + pValidXRange - pDef2.m_ahBoxes[0].rect.width * 0.5f;
                            }

                            // An item is scored as soon as its centre is more than 320 px from the
                            // board centre in y: below -320 counts as the prohibited zone and
                            // above +320 as the allowed zone. An item between the lines stays
                            // RELEASED.
                            bool bDone = false;
                            if (m_vItemPos.y < pCenterY - 320) {
                                if (m_pCurrentItem.m_Type == eLogEntryType.LET_ILLEGAL) {
                                    //	got it right
                                    ++m_nCorrect;
                                    // Each answer sets its record type (1 right, -1 wrong), the
                                    // zone flash flags, the icon of the current slot and a sound,
                                    // before the slot count advances below.
                                    m_aItemsProcessed[m_nItemsProcessed].m_Type = 1;
                                    m_iFlashAllowed = 0;
                                    m_iFlashProhibited = 1;
                                    m_aIcons[m_nItemsProcessed].GetComponent<SpriteRenderer>().sprite = GameMaster.s_Instance.m_aGenBoxes[(int)eGenBoxes.GBS_FLASH_CHECK];
                                    GameMaster.s_Instance.PlaySoundFx(eSounds.GMS_FINDITEM);
                                } else {
                                    ++m_nWrong;
                                    m_aItemsProcessed[m_nItemsProcessed].m_Type = -1;
                                    m_iFlashAllowed = 0;
                                    m_iFlashProhibited = -1;
                                    m_aIcons[m_nItemsProcessed].GetComponent<SpriteRenderer>().sprite = GameMaster.s_Instance.m_aGenBoxes[(int)eGenBoxes.GBS_FLASH_X];
                                    GameMaster.s_Instance.PlaySoundFx(eSounds.GMS_CRASHES_CLASS);
                                }
                                bDone = true;
                            } else if (m_vItemPos.y > pCenterY + 320) {
                                if (m_pCurrentItem.m_Type == eLogEntryType.LET_LEGAL) {
                                    //	got it right
                                    ++m_nCorrect;
                                    m_aItemsProcessed[m_nItemsProcessed].m_Type = 1;
                                    m_iFlashAllowed = 1;
                                    m_iFlashProhibited = 0;
                                    m_aIcons[m_nItemsProcessed].GetComponent<SpriteRenderer>().sprite = GameMaster.s_Instance.m_aGenBoxes[(int)eGenBoxes.GBS_FLASH_CHECK];
                                    GameMaster.s_Instance.PlaySoundFx(eSounds.GMS_FINDITEM);
                                } else {
                                    ++m_nWrong;
                                    m_aItemsProcessed[m_nItemsProcessed].m_Type = -1;
                                    m_iFlashAllowed = -1;
                                    m_iFlashProhibited = 0;
                                    m_aIcons[m_nItemsProcessed].GetComponent<SpriteRenderer>().sprite = GameMaster.s_Instance.m_aGenBoxes[(int)eGenBoxes.GBS_FLASH_X];
                                    GameMaster.s_Instance.PlaySoundFx(eSounds.GMS_CRASHES_CLASS);
                                }
                                bDone = true;
                            }

                            // After scoring, the count advances and the next item is drawn and
                            // loaded immediately, parked off the left edge. MOVE_OUT then plays
                            // the zone feedback before MOVE_IN slides the new item in.
                            if (bDone == true) {
                                m_aItemsProcessed[m_nItemsProcessed].m_fMoveOutTime = m_fGameTime - m_fTimer;

                                ++m_nItemsProcessed;
                                m_pCurrentItem = (Random.Range(0, 100) <= m_IllegalItemProbability) ? m_apAvailableIllegalItems[Random.Range(0, m_nAvailableIllegalItems)] : m_apAvailableLegalItems[Random.Range(0, m_nAvailableLegalItems)];

                                m_eItemState = eItemState.MOVE_OUT;
                                m_fStateTimer = 0.0f;

                                sBaggageItemDefinition pDef3 = (m_pCurrentItem.m_Type == eLogEntryType.LET_LEGAL) ? BaggageItem.GetOkItemDef(m_pCurrentItem.m_ItemId) : BaggageItem.GetIllegalItemDef(m_pCurrentItem.m_ItemId);
                                m_vItemPos.x = (pDef3.m_ahBoxes[0].rect.width * -0.5f);
                                m_vItemPos.y = pCenterY;

                                for (int i = 0; i < pDef3.m_nLayers; ++i) {
                                    m_aItemLayers[i].sprite = pDef3.m_ahBoxes[i];
                                    m_aItemLayers[i].color = GameMaster.s_Instance.GetScanner().GetMaterialColor(pDef3.m_aMaterials[i]);
                                    m_aItemLayers[i].enabled = true;
                                }
                                for (int i = pDef3.m_nLayers; i < 4; ++i) {
                                    m_aItemLayers[i].enabled = false;
                                }
                                m_Item.SetActive(true);
                            }
                            break;
                        case eItemState.MOVE_OUT:
                            // Feedback is keyed off m_fStateTimer going from 0 to 1: a correct
                            // zone is tinted green and scaled by 1 + 0.1 * sin(pi * t), peaking at
                            // 1.1 when t = 0.5. A wrong zone is tinted red and shaken 5 px either
                            // side of the centre through two full cycles.
                            if (m_iFlashProhibited == 1) {
                                m_ProhibitedArea.GetComponent<SpriteRenderer>().color = m_FlashRight;
                                vPos.x = vPos.y = 1 + 0.1f * Mathf.Sin(Mathf.PI * m_fStateTimer);
                                m_ProhibitedArea.transform.localScale = vPos;
                            } else if (m_iFlashProhibited == -1) {
                                m_ProhibitedArea.GetComponent<SpriteRenderer>().color = m_FlashWrong;
                                vPos = m_ProhibitedArea.transform.localPosition;
                                vPos.x = pCenterX + 5 * Mathf.Sin(Mathf.PI * m_fStateTimer * 2 * 2);
                                m_ProhibitedArea.transform.localPosition = vPos;
                            }
                            if (m_iFlashAllowed == 1) {
                                m_AllowedArea.GetComponent<SpriteRenderer>().color = m_FlashRight;
                                vPos.x = vPos.y = 1 + 0.1f * Mathf.Sin(Mathf.PI * m_fStateTimer);
                                m_AllowedArea.transform.localScale = vPos;
                            } else if (m_iFlashAllowed == -1) {
                                m_AllowedArea.GetComponent<SpriteRenderer>().color = m_FlashWrong;
                                vPos = m_AllowedArea.transform.localPosition;
                                vPos.x = pCenterX + 5 * Mathf.Sin(Mathf.PI * m_fStateTimer * 2 * 2);
                                m_AllowedArea.transform.localPosition = vPos;
                            }
                            // At 5 per second the feedback lasts 0.2 s. The timer is then left at
                            // 1.0, which is the start value MOVE_IN needs.
                            m_fStateTimer += fTimeStep * 5;
                            if (m_fStateTimer >= 1.0f) {
                                m_fStateTimer = 1.0f;
                                m_eItemState = eItemState.MOVE_IN;
                                // The 22nd scored item ends the round here. Setting END makes the
                                // time-out branch below skip its own award, so the bucks are
                                // granted only once.
                                if (m_nItemsProcessed == 22) {
                                    m_eState = eState.END;
                                    m_fStateTimer = 0;
                                    vPos.x = pCenterX;
                                    vPos.y = GameMaster.s_Instance.GetViewHeight();
                                    m_EndPlate.transform.localPosition = vPos;
                                    m_EndPlate.SetActive(true);

                                    // The award is 100 per correct answer minus 100 per wrong
                                    // answer, e.g. 18 right and 4 wrong give 1,400. A zero result
                                    // skips the wallet call.
                                    m_Bucks = (GetNumCorrect() - GetNumWrong()) * 100;
                                    if (m_Bucks != 0) {
                                        GameMaster.s_Instance.GetWallet().AwardBucks(m_Bucks, (m_Bucks > 0) ? 0 : 3, new Vector2(pCenterX, (GameMaster.s_Instance.GetViewCenter().y + 120)), 1.5f, 1.5f);
                                    }
                                } else {
                                    // The record for the item drawn during RELEASED is started
                                    // only now, because m_nItemsProcessed already points at its
                                    // slot.
                                    m_aItemsProcessed[m_nItemsProcessed].m_fMoveInTime = m_fGameTime - m_fTimer;
                                    m_aItemsProcessed[m_nItemsProcessed].m_bIllegal = (m_pCurrentItem.m_Type != eLogEntryType.LET_LEGAL);
                                    m_aItemsProcessed[m_nItemsProcessed].m_ItemId = m_pCurrentItem.m_ItemId;
                                }
                            }

                            // While slots remain, the icon just scored (index m_nItemsProcessed -
                            // 1) is scaled to 26 by 32 plus a pulse of up to 6 at t = 0.5, each
                            // divided by the sprite rect size of slot m_nItemsProcessed. The bound
                            // check keeps that index inside the 22 slots.
                            if (m_nItemsProcessed < 22) {
                                vPos.x = (26 + 6 * Mathf.Sin(Mathf.PI * m_fStateTimer)) / m_aIcons[m_nItemsProcessed].GetComponent<SpriteRenderer>().sprite.rect.width;
                                vPos.y = (32 + 6 * Mathf.Sin(Mathf.PI * m_fStateTimer)) / m_aIcons[m_nItemsProcessed].GetComponent<SpriteRenderer>().sprite.rect.height;
                                m_aIcons[m_nItemsProcessed - 1].transform.localScale = vPos;
                            }

                            break;
                    }

                    // The clock runs in every item state, including while the item is held, in
                    // flight or playing its feedback.
                    m_fTimer -= fTimeStep;
                    if (m_fTimer <= 0) {
                        m_fTimer = 0.0f;

                        // When time runs out the game ends only if no item is held or in flight. A
                        // dragged or thrown item is scored first, and the game then ends at the
                        // following MOVE_IN, unless that was the 22nd item and has ended it already.
                        if (m_eState == eState.PLAY && (m_eItemState == eItemState.MOVE_IN || m_eItemState == eItemState.WAIT)) {
                            m_eState = eState.END;
                            m_fStateTimer = 0;
                            vPos.x = pCenterX;
                            vPos.y = GameMaster.s_Instance.GetViewHeight();
                            m_EndPlate.transform.localPosition = vPos;
                            m_EndPlate.SetActive(true);

                            m_Bucks = (GetNumCorrect() - GetNumWrong()) * 100;
                            if (m_Bucks != 0) {
                                GameMaster.s_Instance.GetWallet().AwardBucks(m_Bucks, (m_Bucks > 0) ? 0 : 3, new Vector2(pCenterX, (GameMaster.s_Instance.GetViewCenter().y + 120)), 1.5f, 1.5f);
                            }
                        }
                    }
                    // The bar fills in proportion to the time left, capped at 0.997 like its
                    // initial value, e.g. 10 s left of 20 gives 0.5.
                    float fTimeToEnd = (m_fTimer / m_fGameTime);
                    if (fTimeToEnd > 0.997f) {
                        fTimeToEnd = 0.997f;
                    }
                    m_TimeBar.GetComponent<Image>().fillAmount = fTimeToEnd;
                    break;
                case eState.END:
                    // In END, m_fStateTimer counts seconds since the round ended.
                    m_fStateTimer += fTimeStep;
                    // For the first 0.25 s, the end plate eases from the bottom of the view (y =
                    // view height) up to the view centre, following a quarter sine.
                    if (m_fStateTimer < 0.25f)
                    {
                        vPos.x = pCenterX;
                        vPos.y = GameMaster.s_Instance.GetViewHeight() - GameMaster.s_Instance.GetViewCenter().y * Mathf.Sin(Mathf.PI * 0.5f * m_fStateTimer * 4);
                        m_EndPlate.transform.localPosition = vPos;
                    } else {
                        vPos.x = pCenterX;
                        vPos.y = GameMaster.s_Instance.GetViewCenter().y;
                        m_EndPlate.transform.localPosition = vPos;

                        // The result line uses rich text colour tags: green for correct, red for
                        // wrong.
                        m_EndText.GetComponent<Text>().text = "<color=#00a000ff>CORRECT: " + GetNumCorrect() + "</color>\n<color=#ff0000ff>WRONG: " + GetNumWrong() + "</color>";

                        m_EndText.SetActive(true);


                        // The shown amount counts down with the wallet: while the wallet is in
                        // ABS_WAIT_COUNT, it is m_Bucks scaled by the award timer over the 1.5
                        // passed to AwardBucks, e.g. 1,400 with 0.75 left shows 700. The checks
                        // below stop the count from crossing zero. Before that state, and for 2 s,
                        // the full award shows; after 2 s, 0 shows.
                        int pBucks = m_Bucks;
                        if (GameMaster.s_Instance.GetWallet().GetAwardState() == eAwardBucksState.ABS_WAIT_COUNT) {
                            pBucks = (int)(pBucks * (GameMaster.s_Instance.GetWallet().GetAwardTimer() / 1.5f));
                            if ((m_Bucks > 0) && (pBucks < 0)) {
                                pBucks = 0;
                            } else if ((m_Bucks < 0) && (pBucks > 0)) {
                                pBucks = 0;
                            }
                        } else if (m_fStateTimer > 2.0f) {
                            pBucks = 0;
                        }

                        // The bill shows only for a positive amount, and is hidden while the
                        // wallet is counting with a negative award timer.
                        m_Bill.SetActive(!((GameMaster.s_Instance.GetWallet().GetAwardState() == eAwardBucksState.ABS_WAIT_COUNT) && (GameMaster.s_Instance.GetWallet().GetAwardTimer() < 0.0f)) && (pBucks > 0));
                        m_BucksText.SetActive(true);
                        // Zero is drawn in black, a gain in green and a loss in red. "N0" adds
                        // group separators in the current culture, e.g. 1400 shows as 1,400 in
                        // English cultures.
                        m_BucksText.GetComponent<Text>().text = "<color=#" + ((pBucks == 0) ? "000000ff" : ((pBucks > 0) ? "00a000ff" : "ff0000ff")) + ">" + pBucks.ToString("N0") + "</color>";

                    }

                    // The plate holds for 5 s when bucks were awarded, giving the counter time to
                    // finish, and for 3 s otherwise.
                    if (m_fStateTimer >= ((m_Bucks != 0) ? 5.0f : 3.0f)) {
                        // The achievement needs at least 20 correct out of the 22 items.
                        if (m_nCorrect >= 20) {
                            SimAchievements.s_Instance.CompleteAchievement(eAchievement.AID_SUPER_SORTER);
                        }
                        // EXIT stops this branch from repeating the analytics report and the page
                        // push on later ticks.
                        m_eState = eState.EXIT;
                        Analytics.getInstance().reportFlashChallenge();

                        SimResults.s_Instance.NextDayCondition();
                        m_Manager.PushPage(SimResults.s_Instance);

                    }
                    break;
            }
            // The wallet advances only under the same manager-state condition, which keeps its
            // award counter in step with the end plate that reads it.
            GameMaster.s_Instance.GetWallet().Tick(fTimeStep);
        }
        // Runs outside the state check, so the item is drawn at m_vItemPos on every tick.
        m_Item.transform.localPosition = m_vItemPos;
        base.OnTick(fTimeStep);
    }



    /// <summary>
    /// Number of items scored this round, at most 22.
    /// </summary>
    public int GetNumProcessedItems() {
        return m_nItemsProcessed;
    }

    public int GetNumCorrect() {
        return m_nCorrect;
    }

    public int GetNumWrong() {
        return m_nWrong;
    }

    public int GetIllegalItemProbability() {
        return m_IllegalItemProbability;
    }

    /// <summary>
    /// Returns the record at iIndex; only indices below GetNumProcessedItems hold this round's
    /// results.
    /// </summary>
    public sProcessedFlashItem GetProcessedItem(int iIndex) {
        return m_aItemsProcessed[iIndex];
    }

}
