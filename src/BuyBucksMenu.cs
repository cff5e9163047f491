/*
 * Builds and runs a scrolling shop page where the player buys currency packs through Purchaser or
 * watches an AdColony rewarded video for free currency. OnInit creates all sprites, texts and
 * buttons once and hides them. OnPageEnter must run after OnInit, because the scroll limit it
 * computes depends on m_nBuyButtons, which OnInit sets. OnTouch records vertical drags, and OnTick
 * turns the drag samples into a velocity that keeps the list moving and slowing after release,
 * then repositions every row from m_ScrollTop. Touch-end IDs either start a purchase or play the
 * ad, and OnVideoFinished pays out the amount that OnV4VCResult last stored.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Stores;
using UnityEngine.Purchasing;

/*
===========================================================================
BuyBucksMenu
===========================================================================
*/

public class BuyBucksMenu : MenuPage {
	/// <summary>
	/// Vertical distance between rows. It sets both the per-row layout in OnTick and the total list
	/// length used for the scroll limit in OnPageEnter.
	/// </summary>
	private const int ITEM_Y_SPACING = 230;
	private const int ITEM_Y_START = 20;

	/// <summary>
	/// Single page instance, created lazily by GetInstance.
	/// </summary>
	public static BuyBucksMenu				s_Instance = null;

	private Sprite							m_hInAppBucks = null;
    private Sprite                          m_hTapJoyPlateMid = null;
    private Sprite                          m_hTapJoyPlateEdge = null;

    private GameObject						m_Header = null;
	private GameObject						m_Bg = null;
	private GameObject						m_Title = null;

	/// <summary>
	/// Sized 9, but OnInit fills only indices 0–6. OnTick's null checks skip the remaining slots.
	/// </summary>
	private GameObject[]					m_aIcons = new GameObject[9];
	private GameObject[]					m_aDescriptions = new GameObject[9];

	/// <summary>
	/// Three-piece plate behind the ad offer: a left edge, a stretched middle, and a mirrored right
	/// edge.
	/// </summary>
	private GameObject[]					m_aAdIcons = new GameObject[3];
	private GameObject						m_AdDescription = null;

	/// <summary>
	/// Index 0 holds the free ad button and indices 1–7 hold the paid buttons, matching
	/// eItemID.IID_BUY_1..IID_BUY_7.
	/// </summary>
	private MenuButtonItem[]				m_apBuyButtons = new MenuButtonItem[9];

	/// <summary>
	/// Scroll offset in pixels, clamped to the range [m_MaxScroll, 0]. 0 is the top of the list and
	/// more negative values scroll further down.
	/// </summary>
	private float							m_ScrollTop;
	private float							m_ScrollSpeed;
	/// <summary>
	/// Ring buffer of per-tick drag speeds. Its size of 8 must remain a power of two, because
	/// OnTick wraps the index with the mask &amp; 7.
	/// </summary>
	private float[]							m_aScrollSpeedAcc = new float[8];
	private int								m_nSamples;
	private int								m_iSampleIndex;
	/// <summary>
	/// Lowest allowed m_ScrollTop, which is zero or negative. It is 0 when the whole list fits on
	/// screen.
	/// </summary>
	private int								m_MaxScroll;

    /// <summary>
    /// Currency granted when the next video finishes. PlayV4VCAd resets it to 0, and only a
    /// successful OnV4VCResult sets it.
    /// </summary>
    private int                             m_AdBucksReward = 0;

	/// <summary>
	/// Despite the name, this is updated to the Y of each move event during a drag, so it tracks
	/// the latest finger position.
	/// </summary>
	private int								m_StartDragY;
	/// <summary>
	/// Finger Y at the previous tick. The difference from m_StartDragY gives the per-tick drag
	/// distance.
	/// </summary>
	private int								m_LastTickDragY;
	private bool							m_bDrag = false;

	/// <summary>
	/// Number of rows laid out and scrolled. It stays 0 until OnInit sets it to 8.
	/// </summary>
	private int								m_nBuyButtons = 0;

    static string s_AdColonyZoneId = "YOUR_ADCOLONY_ZONE_ID";

	/// <summary>
	/// These values double as button IDs delivered to OnTouchEnd and, for the buy entries, as
	/// indices into m_apBuyButtons.
	/// </summary>
	private enum eItemID {
		IID_QUIT,
		IID_BUY_1,
		IID_BUY_2,
		IID_BUY_3,
		IID_BUY_4,
		IID_BUY_5,
		IID_BUY_6,
		IID_BUY_7,
		IID_BUY_FREE
	};

	/// <summary>
	/// Creates the page on first call and then returns the same object each time.
	/// </summary>
	public static BuyBucksMenu GetInstance() {
		if(s_Instance == null) {
			s_Instance = new BuyBucksMenu();
		}
		return s_Instance;
	}

    /// <summary>
    /// AdColony callback. It pays out m_AdBucksReward, saves, and closes the page, but only when
    /// the ad was actually shown. If no successful OnV4VCResult arrived after PlayV4VCAd, the
    /// reward is 0.
    /// </summary>
    private void OnVideoFinished(bool bAdWasShown)
    {
        Debug.Log("On Video Finished");

        // Only reward if the video was shown (false if skipped, etc...)
        if (bAdWasShown)
        {
            GameMaster.s_Instance.GetWallet().SetBillAnimationType(0);
            GameMaster.s_Instance.GetWallet().SetBillSpawnPos(new Vector2(0, 0));
            GameMaster.s_Instance.GetWallet().AddBucks(m_AdBucksReward, 1.0f);
            GameMaster.s_Instance.Save(false, false);

            m_Manager.ClearTutorialPage(MainMenu.eMenuSegmentID.MSID_FREE_BUCKS , true);
        }

        // Runs in both branches to resume the music that PlayV4VCAd paused.
        GameMaster.s_Instance.StartMusic();
    }

    /// <summary>
    /// Stores the granted amount only on success. On failure, m_AdBucksReward keeps the 0 that
    /// PlayV4VCAd set, so a later payout adds nothing.
    /// </summary>
    private void OnV4VCResult(bool success, string name, int amount)
    {
        if (success)
        {
            Debug.Log("V4VC SUCCESS: name = " + name + ", amount = " + amount);
            m_AdBucksReward = amount;
        }
        else
        {
            Debug.LogWarning("V4VC FAILED!");
        }
    }

    /// <summary>
    /// Clears any earlier reward, then shows the video only when the zone reports a rewarded ad is
    /// available. prePopup picks OfferV4VC over ShowV4VC, and postPopup is forwarded to either one.
    /// When no ad is available, the music is not paused.
    /// </summary>
    public void PlayV4VCAd(string zoneID, bool prePopup, bool postPopup)
    {
        m_AdBucksReward = 0;

        if (AdColony.IsV4VCAvailable(zoneID))
        {
            GameMaster.s_Instance.PauseMusic();

            Debug.Log("Play AdColony V4VC Ad");

            if (prePopup)
            {
                AdColony.OfferV4VC(postPopup, zoneID);
            }
            else
            {
                AdColony.ShowV4VC(postPopup, zoneID);
            }
        }
        else
        {
            Debug.Log("V4VC Ad Not Available");
        }
    }

    /// <summary>
    /// Builds the whole page once and leaves it hidden. Callbacks are registered before Configure
    /// so that results from this page's ads reach OnVideoFinished and OnV4VCResult.
    /// </summary>
    public override bool OnInit() {
        int iViewWidth_Half = GameMaster.s_Instance.GetViewWidth() >> 1;
        int iViewHeight_Half = GameMaster.s_Instance.GetViewHeight() >> 1;

        AdColony.OnVideoFinished    = OnVideoFinished;
        AdColony.OnV4VCResult   = OnV4VCResult;

		AdColony.Configure("version:1.0,store:google", "YOUR_ADCOLONY_APP_ID", new string[]{s_AdColonyZoneId});

		m_hInAppBucks = Resources.Load("Sprites/menu/menu_inapppurchaseicon1", typeof(Sprite)) as Sprite;
        m_hTapJoyPlateMid = Resources.Load("Sprites/menu/xrayshop_tapjoybody", typeof(Sprite)) as Sprite;
        m_hTapJoyPlateEdge = Resources.Load("Sprites/menu/xrayshop_tapjoy_edge", typeof(Sprite)) as Sprite;

        Vector3 av3SpriteOffset = new Vector3();

		// Full-screen overlay, centred on the view and scaled to its size, tinted black at 50%
		// alpha. SetFade later replaces this alpha.
		m_FadePlate = new GameObject("FadePlate");
		m_FadePlate.transform.SetParent(m_Manager.GetMenuParent().transform, false);
		av3SpriteOffset.x = iViewWidth_Half;
		av3SpriteOffset.y = iViewHeight_Half;
		m_FadePlate.transform.localPosition = av3SpriteOffset;
		av3SpriteOffset.x = GameMaster.s_Instance.GetViewWidth();
		av3SpriteOffset.y = GameMaster.s_Instance.GetViewHeight();
		m_FadePlate.transform.localScale = av3SpriteOffset;
		m_FadePlate.AddComponent<SpriteRenderer>();
		m_FadePlate.GetComponent<SpriteRenderer>().sprite = GameMaster.s_Instance.m_aGenBoxes[(int)GameMaster.SPRITE_BOXES.SB_WHITE_CENTRE];
		m_FadePlate.GetComponent<SpriteRenderer>().flipY = true;
		m_FadePlate.GetComponent<SpriteRenderer>().sortingOrder = 2399;
		m_FadePlate.GetComponent<SpriteRenderer>().color = new Color(0.0f, 0.0f, 0.0f, 0.5f);

		// Root canvas for the page. Every other element is parented here, so SetWipeIn and
		// SetWipeOut move them all together.
		m_Plate = new GameObject("BuyBucksMenu");
		m_Plate.AddComponent<Canvas>();
		m_Plate.transform.SetParent(m_Manager.GetMenuParent().transform, false);
		m_Plate.transform.localPosition = s_vZero;
		m_Plate.transform.localScale = s_vOne;
		m_Plate.GetComponent<Canvas>().overrideSorting = true;
		m_Plate.GetComponent<Canvas>().sortingOrder = GameMaster.ORDER_IN_LAYER_MENUG;

		m_Header = new GameObject("Header");
		m_Header.AddComponent<SpriteRenderer>();
		m_Header.GetComponent<SpriteRenderer>().flipY = true;
		m_Header.GetComponent<SpriteRenderer>().sortingOrder = GameMaster.ORDER_IN_LAYER_MENUG + 1;
		m_Header.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/menu/menu_header", typeof(Sprite)) as Sprite;

		m_Header.transform.SetParent(m_Plate.transform, false);
		av3SpriteOffset = m_Header.transform.localPosition;
		av3SpriteOffset.x = iViewWidth_Half;
		// Sets the header's centre half its height below the plate origin so its top edge sits at
		// y 0.
		av3SpriteOffset.y = (m_Header.GetComponent<SpriteRenderer>().sprite.rect.height * 0.5f);
		m_Header.transform.localPosition = av3SpriteOffset;

		m_Bg = new GameObject("Bg");
		m_Bg.AddComponent<SpriteRenderer>();
		m_Bg.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/menu/menu_xrayshop_backdrop", typeof(Sprite)) as Sprite;
		m_Bg.GetComponent<SpriteRenderer>().flipY = true;
		m_Bg.GetComponent<SpriteRenderer>().sortingOrder = GameMaster.ORDER_IN_LAYER_BACK;

		m_Bg.transform.SetParent(m_Plate.transform, false);
		av3SpriteOffset = m_Bg.transform.localPosition;
		av3SpriteOffset.x = iViewWidth_Half;
		// Centres the backdrop in the area below the header.
		av3SpriteOffset.y = iViewHeight_Half + m_Header.GetComponent<SpriteRenderer>().sprite.rect.height * 0.5f;
		m_Bg.transform.localPosition = av3SpriteOffset;
		av3SpriteOffset.x = av3SpriteOffset.z = 1.0f;
		// Stretches the backdrop vertically to fill the view minus the header. For example, a 1136
		// view, a 100-pixel header and a 500-pixel backdrop give a scale of 1036 / 500 = 2.072.
		av3SpriteOffset.y = (GameMaster.s_Instance.GetViewHeight() - m_Header.GetComponent<SpriteRenderer>().sprite.rect.height) / m_Bg.GetComponent<SpriteRenderer>().sprite.rect.height;
		m_Bg.transform.localScale = av3SpriteOffset;

		m_Title = new GameObject("Title");
		m_Title.AddComponent<Canvas>();
		m_Title.GetComponent<Canvas>().overrideSorting = true;
		m_Title.GetComponent<Canvas>().sortingOrder = GameMaster.ORDER_IN_LAYER_MENUG + 2;
		m_Title.AddComponent<Text>();
		m_Title.GetComponent<Text>().font = GameMaster.s_Instance.m_BigFont;
		m_Title.GetComponent<Text>().horizontalOverflow = HorizontalWrapMode.Overflow;
		m_Title.GetComponent<Text>().fontSize = 40;
		m_Title.GetComponent<Text>().alignment = TextAnchor.UpperCenter;
		av3SpriteOffset = m_Title.GetComponent<Text>().rectTransform.pivot;
		av3SpriteOffset.y = 1.0f;
		m_Title.GetComponent<Text>().rectTransform.pivot = av3SpriteOffset;
		m_Title.transform.SetParent(m_Plate.transform, false);
		av3SpriteOffset = m_Title.transform.localPosition;
		av3SpriteOffset.x = iViewWidth_Half;
		av3SpriteOffset.y = 26;
		m_Title.transform.localPosition = av3SpriteOffset;
		av3SpriteOffset.x = av3SpriteOffset.z = 1.0f;
		// A negative Y scale on text matches the flipY used on the sprites, so text reads the same
		// way up as the art.
		av3SpriteOffset.y = -1.0f;
		m_Title.transform.localScale = av3SpriteOffset;
		m_Title.GetComponent<Text>().text = "BUY X-RAY BUCKS";

		m_Title.GetComponent<Canvas>().overrideSorting = true;

		// Creates an icon and a description for seven products. Purchaser.s_aProducts must have at
		// least seven entries. The Y values set here are overwritten by OnTick on every frame.
		for(int i = 0; i < 7; ++i) {
			GameObject hIcon = new GameObject("Icon");
			hIcon.AddComponent<SpriteRenderer>();
			hIcon.GetComponent<SpriteRenderer>().flipY = true;
			hIcon.GetComponent<SpriteRenderer>().sortingOrder = GameMaster.ORDER_IN_LAYER_BACK + 1;
			hIcon.GetComponent<SpriteRenderer>().sprite = m_hInAppBucks;
			hIcon.transform.SetParent(m_Plate.transform, false);
			av3SpriteOffset = hIcon.transform.localPosition;
			av3SpriteOffset.x = iViewWidth_Half - 120;
			av3SpriteOffset.y = ITEM_Y_START + ITEM_Y_SPACING * i - 71 - 75 + (hIcon.GetComponent<SpriteRenderer>().sprite.rect.height * 0.5f);
			hIcon.transform.localPosition = av3SpriteOffset;
			m_aIcons[i] = hIcon;
			GameObject hText = new GameObject("Description");
			hText.AddComponent<Text>();
			hText.GetComponent<Text>().font = GameMaster.s_Instance.m_SmallFont;
			hText.GetComponent<Text>().horizontalOverflow = HorizontalWrapMode.Overflow;
			hText.GetComponent<Text>().verticalOverflow = VerticalWrapMode.Overflow;
			hText.GetComponent<Text>().supportRichText = true;
			hText.GetComponent<Text>().fontSize = 28;
			hText.GetComponent<Text>().alignment = TextAnchor.UpperCenter;
			hText.GetComponent<Text>().color = s_Black;
			av3SpriteOffset = hText.GetComponent<Text>().rectTransform.pivot;
			av3SpriteOffset.y = 1.0f;
			hText.GetComponent<Text>().rectTransform.pivot = av3SpriteOffset;
			hText.transform.SetParent(m_Plate.transform, false);
			av3SpriteOffset = hText.transform.localPosition;
			av3SpriteOffset.x = iViewWidth_Half + 110;
			av3SpriteOffset.y = ITEM_Y_START + ITEM_Y_SPACING * i - 1 + 75 + 68;
			hText.transform.localPosition = av3SpriteOffset;
			av3SpriteOffset.x = av3SpriteOffset.z = 1.0f;
			av3SpriteOffset.y = -1.0f;
			hText.transform.localScale = av3SpriteOffset;
			// Row i shows product i, which the button with ID IID_BUY_1 + i purchases.
			hText.GetComponent<Text>().text = Purchaser.s_aProducts[i].m_szDescription;
			m_aDescriptions[i] = hText;
		}

		// TapJoy box

		for(int i = 0; i < 3; ++i) {
			GameObject hAdIcon = new GameObject("AdIcon_" + i);
			hAdIcon.AddComponent<SpriteRenderer>();
			hAdIcon.GetComponent<SpriteRenderer>().flipY = true;
            // The right edge reuses the edge sprite mirrored horizontally.
            hAdIcon.GetComponent<SpriteRenderer>().flipX = (i == 2);
            hAdIcon.GetComponent<SpriteRenderer>().sortingOrder = GameMaster.ORDER_IN_LAYER_BACK + 1;
			hAdIcon.GetComponent<SpriteRenderer>().sprite = (i == 1) ? m_hTapJoyPlateMid : m_hTapJoyPlateEdge;
			hAdIcon.transform.SetParent(m_Plate.transform, false);
			av3SpriteOffset = hAdIcon.transform.localPosition;
            // Places the pieces at 266-pixel steps around the centre: centre - 266, centre, and
            // centre + 266.
            av3SpriteOffset.x = (iViewWidth_Half - (266)) + (266 * i);
			av3SpriteOffset.y = (0);
			hAdIcon.transform.localPosition = av3SpriteOffset;

            // Scale the middle section horizontally to fill the space
            if (i == 1)
            {
                int gapWidth = 500;
                av3SpriteOffset.y = av3SpriteOffset.z = 1.0f;
                // Scales the middle piece to span 500 pixels. For example, a 100-pixel-wide sprite
                // gets an X scale of 5.
                av3SpriteOffset.x = (gapWidth) / m_hTapJoyPlateMid.rect.width;
                hAdIcon.transform.localScale = av3SpriteOffset;
            }

			m_aAdIcons[i] = hAdIcon;
        }

        // AdColony
        m_AdDescription = new GameObject("AdDescription");
		m_AdDescription.AddComponent<Text>();
		m_AdDescription.GetComponent<Text>().font = GameMaster.s_Instance.m_SmallFont;
		m_AdDescription.GetComponent<Text>().horizontalOverflow = HorizontalWrapMode.Overflow;
		m_AdDescription.GetComponent<Text>().verticalOverflow = VerticalWrapMode.Overflow;
		m_AdDescription.GetComponent<Text>().supportRichText = true;
		m_AdDescription.GetComponent<Text>().fontSize = 28;
		m_AdDescription.GetComponent<Text>().alignment = TextAnchor.UpperCenter;
		m_AdDescription.GetComponent<Text>().color = new Color(15.0f / 255.0f, 68.0f / 255.0f, 15.0f / 255.0f, 1.0f);
		av3SpriteOffset = m_AdDescription.GetComponent<Text>().rectTransform.pivot;
		av3SpriteOffset.y = 1.0f;
		m_AdDescription.GetComponent<Text>().rectTransform.pivot = av3SpriteOffset;
		m_AdDescription.transform.SetParent(m_Plate.transform, false);
		av3SpriteOffset = m_AdDescription.transform.localPosition;
		av3SpriteOffset.x = iViewWidth_Half;
        av3SpriteOffset.y = 0;
        m_AdDescription.transform.localPosition = av3SpriteOffset;
		av3SpriteOffset.x = av3SpriteOffset.z = 1.0f;
		av3SpriteOffset.y = -1.0f;
		m_AdDescription.transform.localScale = av3SpriteOffset;
        m_AdDescription.GetComponent<Text>().text = "View an advertisment\nand get Free X-Ray Bucks!";

        // The quit button is not stored or moved by OnTick, so it stays fixed while the list
        // scrolls.
        MenuItemBaseData Quit = new MenuItemBaseData((int)BuyBucksMenu.eItemID.IID_QUIT, "menu/menu_closebutton", MenuPage.s_White, false, iViewWidth_Half + 272, 48, 0, 0, (int)eMenuButtons.MB_QUIT, GameMaster.ORDER_IN_LAYER_MENUG + 2);
		// The initial Y values are placeholders in the layout only. OnTick repositions each stored
		// button every frame.
		MenuItemBaseData Buy_1 = new MenuItemBaseData((int)BuyBucksMenu.eItemID.IID_BUY_1, "menu/xrayshop_inapppurchasebuy", MenuPage.s_White, false, iViewWidth_Half, 170 + 80, 0, 0, (int)eMenuButtons.MB_BUY_PRODUCT_1, GameMaster.ORDER_IN_LAYER_BACK + 50);
		MenuItemBaseData Buy_2 = new MenuItemBaseData((int)BuyBucksMenu.eItemID.IID_BUY_2, "menu/xrayshop_inapppurchasebuy", MenuPage.s_White, false, iViewWidth_Half, 400 + 80, 0, 0, (int)eMenuButtons.MB_BUY_PRODUCT_2, GameMaster.ORDER_IN_LAYER_BACK + 50);
		MenuItemBaseData Buy_3 = new MenuItemBaseData((int)BuyBucksMenu.eItemID.IID_BUY_3, "menu/xrayshop_inapppurchasebuy", MenuPage.s_White, false, iViewWidth_Half, 630 + 80, 0, 0, (int)eMenuButtons.MB_BUY_PRODUCT_3, GameMaster.ORDER_IN_LAYER_BACK + 50);
		MenuItemBaseData Buy_4 = new MenuItemBaseData((int)BuyBucksMenu.eItemID.IID_BUY_4, "menu/xrayshop_inapppurchasebuy", MenuPage.s_White, false, iViewWidth_Half, 860 + 80, 0, 0, (int)eMenuButtons.MB_BUY_PRODUCT_4, GameMaster.ORDER_IN_LAYER_BACK + 50);
		MenuItemBaseData Buy_5 = new MenuItemBaseData((int)BuyBucksMenu.eItemID.IID_BUY_5, "menu/xrayshop_inapppurchasebuy", MenuPage.s_White, false, iViewWidth_Half, 1090 + 80, 0, 0, (int)eMenuButtons.MB_BUY_PRODUCT_5, GameMaster.ORDER_IN_LAYER_BACK + 50);
		MenuItemBaseData Buy_6 = new MenuItemBaseData((int)BuyBucksMenu.eItemID.IID_BUY_6, "menu/xrayshop_inapppurchasebuy", MenuPage.s_White, false, iViewWidth_Half, 1320 + 80, 0, 0, (int)eMenuButtons.MB_BUY_PRODUCT_6, GameMaster.ORDER_IN_LAYER_BACK + 50);
		MenuItemBaseData Buy_7 = new MenuItemBaseData((int)BuyBucksMenu.eItemID.IID_BUY_7, "menu/xrayshop_inapppurchasebuy", MenuPage.s_White, false, iViewWidth_Half, 1550 + 80, 0, 0, (int)eMenuButtons.MB_BUY_PRODUCT_7, GameMaster.ORDER_IN_LAYER_BACK + 50);
        MenuItemBaseData Buy_Ad = new MenuItemBaseData((int)BuyBucksMenu.eItemID.IID_BUY_FREE, "menu/xrayshop_inapppurchasebuy", MenuPage.s_White, false, iViewWidth_Half, 1780 + 80, 0, 0, (int)eMenuButtons.MB_PLAY_AD, GameMaster.ORDER_IN_LAYER_BACK + 50);
        Color col = new Color(132.0f / 255.0f, 75.0f / 255.0f, 13.0f / 255.0f, 1.0f);
		m_apBuyButtons[(int)eItemID.IID_BUY_1] = AddMenuItem(new MenuButtonItem(), Buy_1);
		// Price labels are fixed strings set here and are not read from Purchaser.
		m_apBuyButtons[(int)eItemID.IID_BUY_1].SetText((int) MenuButtonItem.eSpriteID.BSID_NEUTRAL, 10, GameMaster.s_Instance.m_BigFont, col, "$0.99");
		m_apBuyButtons[(int)eItemID.IID_BUY_1].SetTextShadow((int) MenuButtonItem.eSpriteID.BSID_NEUTRAL, 2, s_White);
		m_apBuyButtons[(int)eItemID.IID_BUY_2] = AddMenuItem(new MenuButtonItem(), Buy_2);
		m_apBuyButtons[(int)eItemID.IID_BUY_2].SetText((int) MenuButtonItem.eSpriteID.BSID_NEUTRAL, 10, GameMaster.s_Instance.m_BigFont, col, "$2.99");
		m_apBuyButtons[(int)eItemID.IID_BUY_2].SetTextShadow((int) MenuButtonItem.eSpriteID.BSID_NEUTRAL, 2, s_White);
		m_apBuyButtons[(int)eItemID.IID_BUY_3] = AddMenuItem(new MenuButtonItem(), Buy_3);
		m_apBuyButtons[(int)eItemID.IID_BUY_3].SetText((int) MenuButtonItem.eSpriteID.BSID_NEUTRAL, 10, GameMaster.s_Instance.m_BigFont, col, "$4.99");
		m_apBuyButtons[(int)eItemID.IID_BUY_3].SetTextShadow((int) MenuButtonItem.eSpriteID.BSID_NEUTRAL, 2, s_White);
		m_apBuyButtons[(int)eItemID.IID_BUY_4] = AddMenuItem(new MenuButtonItem(), Buy_4);
		m_apBuyButtons[(int)eItemID.IID_BUY_4].SetText((int) MenuButtonItem.eSpriteID.BSID_NEUTRAL, 10, GameMaster.s_Instance.m_BigFont, col, "$9.99");
		m_apBuyButtons[(int)eItemID.IID_BUY_4].SetTextShadow((int) MenuButtonItem.eSpriteID.BSID_NEUTRAL, 2, s_White);
		m_apBuyButtons[(int)eItemID.IID_BUY_5] = AddMenuItem(new MenuButtonItem(), Buy_5);
		m_apBuyButtons[(int)eItemID.IID_BUY_5].SetText((int) MenuButtonItem.eSpriteID.BSID_NEUTRAL, 10, GameMaster.s_Instance.m_BigFont, col, "$19.99");
		m_apBuyButtons[(int)eItemID.IID_BUY_5].SetTextShadow((int) MenuButtonItem.eSpriteID.BSID_NEUTRAL, 2, s_White);
		m_apBuyButtons[(int)eItemID.IID_BUY_6] = AddMenuItem(new MenuButtonItem(), Buy_6);
		m_apBuyButtons[(int)eItemID.IID_BUY_6].SetText((int) MenuButtonItem.eSpriteID.BSID_NEUTRAL, 10, GameMaster.s_Instance.m_BigFont, col, "$49.99");
		m_apBuyButtons[(int)eItemID.IID_BUY_6].SetTextShadow((int) MenuButtonItem.eSpriteID.BSID_NEUTRAL, 2, s_White);
		m_apBuyButtons[(int)eItemID.IID_BUY_7] = AddMenuItem(new MenuButtonItem(), Buy_7);
		m_apBuyButtons[(int)eItemID.IID_BUY_7].SetText((int) MenuButtonItem.eSpriteID.BSID_NEUTRAL, 10, GameMaster.s_Instance.m_BigFont, col, "$99.99");
		m_apBuyButtons[(int)eItemID.IID_BUY_7].SetTextShadow((int) MenuButtonItem.eSpriteID.BSID_NEUTRAL, 2, s_White);

		// The ad button reuses slot 0, the otherwise unused index of IID_QUIT, so the layout loop
		// in OnTick puts it in the first row.
		m_apBuyButtons[0] = AddMenuItem(new MenuButtonItem(), Buy_Ad);
		m_apBuyButtons[0].SetText((int) MenuButtonItem.eSpriteID.BSID_NEUTRAL, 10, GameMaster.s_Instance.m_BigFont, col, "FREE!");
		m_apBuyButtons[0].SetTextShadow((int) MenuButtonItem.eSpriteID.BSID_NEUTRAL, 2, s_White);

        // Eight rows in total: the ad row plus seven products. This count drives both OnTick's
        // loop and the scroll length.
        m_nBuyButtons = 8;

		AddMenuItem(new MenuButtonItem(), Quit);

		// Both objects stay hidden until the page manager shows or fades this page.
		m_Plate.SetActive(false);
		m_FadePlate.SetActive(false);

		return true;
	}

	/// <summary>
	/// Closes the page the same way the quit button does.
	/// </summary>
	public void Done() {
		m_Manager.ClearTutorialPage(MainMenu.eMenuSegmentID.MSID_FREE_BUCKS , true);
	}

	/// <summary>
	/// Each paid ID buys product (ID − 1) only when Purchaser reports a purchase can be made.
	/// Otherwise the tap does nothing.
	/// </summary>
	public override void OnTouchEnd(int buttonID) {
		switch(buttonID) {
            case (int)eItemID.IID_QUIT:
                m_Manager.ClearTutorialPage(MainMenu.eMenuSegmentID.MSID_FREE_BUCKS , true);
                break;
            case (int)eItemID.IID_BUY_1:
                if (Purchaser.s_Instance.canMakePurchase()) {
                    Purchaser.s_Instance.BuyProduct(0);
                }
                break;
            case (int)eItemID.IID_BUY_2:
                if (Purchaser.s_Instance.canMakePurchase()) {
                    Purchaser.s_Instance.BuyProduct(1);
                }
                break;
            case (int)eItemID.IID_BUY_3:
                if (Purchaser.s_Instance.canMakePurchase()) {
                    Purchaser.s_Instance.BuyProduct(2);
                }
                break;
            case (int)eItemID.IID_BUY_4:
                if (Purchaser.s_Instance.canMakePurchase()) {
                    Purchaser.s_Instance.BuyProduct(3);
                }
                break;
            case (int)eItemID.IID_BUY_5:
                if (Purchaser.s_Instance.canMakePurchase()) {
                    Purchaser.s_Instance.BuyProduct(4);
                }
                break;
            case (int)eItemID.IID_BUY_6:
                if (Purchaser.s_Instance.canMakePurchase()) {
                    Purchaser.s_Instance.BuyProduct(5);
                }
                break;
            case (int)eItemID.IID_BUY_7:
                if (Purchaser.s_Instance.canMakePurchase()) {
                    Purchaser.s_Instance.BuyProduct(6);
                }
                break;

            case (int)eItemID.IID_BUY_FREE:
                // Shows the offer popup first and no popup afterwards.
                PlayV4VCAd(s_AdColonyZoneId, true, false);
                break;

            default:
                break;
		}
	}

	/// <summary>
	/// Drag handling runs only when the base handler did not hit a menu item, so taps on buttons do
	/// not scroll the list.
	/// </summary>
	public override void OnTouch(float fTimeStep, List<TouchEvent> rTouch) {
		base.OnTouch(fTimeStep, rTouch);
		if(!m_bItemHit) {
			for(int k = 0; k < rTouch.Count; ++k) {
				TouchEvent evt = rTouch[k];
				// Check In Scroll Zone
				if(evt.m_event == eTouchEvent.TE_BEGIN && evt.m_pos.y >= 256 - 84) { // InZone
					m_StartDragY = (int) evt.m_pos.y;
					m_LastTickDragY = m_StartDragY;
					m_bDrag = true;
					m_nSamples = 0;
					m_iSampleIndex = 0;
					m_ScrollSpeed = 0;
				}
				if(m_bDrag) {
					if(evt.m_event == eTouchEvent.TE_MOVE || evt.m_event == eTouchEvent.TE_END) {
						// Applies the movement since the previous event rather than since
						// touch-down, then clamps m_ScrollTop into [m_MaxScroll, 0].
						int iDiff = ((int) evt.m_pos.y - m_StartDragY);
						m_StartDragY = (int) evt.m_pos.y;
						m_ScrollTop += (iDiff);
						if(m_ScrollTop > 0) {
							m_ScrollTop = 0;
						}
						if(m_ScrollTop < m_MaxScroll) {
							m_ScrollTop = m_MaxScroll;
						}
					}
				}
				// Cancel or end stops the drag. OnTick then switches to coasting on the last
				// averaged speed.
				if(evt.m_event == eTouchEvent.TE_CANCEL || evt.m_event == eTouchEvent.TE_END) {
					m_bDrag = false;
				}
			}
		}
	}

	public override void OnPageEnter(MenuPage pParent) {
		m_bDrag = false;
		m_StartDragY = 0;
		m_LastTickDragY = 0;
		m_nSamples = 0;
		m_iSampleIndex = 0;
		// The list height is 84 + 230 × 8 + 150 = 2074. A 1136-pixel view therefore gives 1136 −
		// 2074 = −938. A view taller than the list is clamped to 0, which disables scrolling.
		m_MaxScroll = GameMaster.s_Instance.GetViewHeight() - (84 + ITEM_Y_SPACING * m_nBuyButtons + 150);
		if(m_MaxScroll > 0) {
			m_MaxScroll = 0;
		}

		m_ScrollTop = 0;
		m_nSamples = 0;
		m_ScrollSpeed = 0;
		base.OnPageEnter(pParent);
	}

	/// <summary>
	/// Each frame updates button states, advances the scroll, and lays out every row from
	/// m_ScrollTop.
	/// </summary>
	public override void OnTick(float fTimeStep) {

        // Get Free Bucks button
        m_apBuyButtons[0].SetDisabled(!AdColony.IsV4VCAvailable(s_AdColonyZoneId) || !AdColony.IsVideoAvailable(s_AdColonyZoneId));

		if(!m_bDrag) {
			// When not dragging, the list coasts on the averaged speed and is clamped, and the
			// speed decays by 5% per tick regardless of fTimeStep.
			m_ScrollTop += (m_ScrollSpeed * fTimeStep);

			if(m_ScrollTop > 0) {
				m_ScrollTop = 0;
			}
			if(m_ScrollTop < m_MaxScroll) {
				m_ScrollTop = m_MaxScroll;
			}
			m_ScrollSpeed *= 0.95f;
		}
		else {
			// The per-tick drag distance divided by the time step gives pixels per second. For
			// example, 12 pixels in 0.016 s gives 750.
			m_aScrollSpeedAcc[m_iSampleIndex] = (m_StartDragY - m_LastTickDragY) / fTimeStep;
			m_iSampleIndex = ((m_iSampleIndex + 1) & (8 - 1));
			if(m_nSamples < 8) {
				m_nSamples++;
			}
			m_ScrollSpeed = 0;
			for(int i = 0; i < m_nSamples; ++i) {
				m_ScrollSpeed += m_aScrollSpeedAcc[i];
			}
			// m_nSamples is at least 1 here because it was incremented above, so the division is
			// never by zero. With fewer than 8 samples, only the filled slots are averaged.
			m_ScrollSpeed /= m_nSamples;
			m_LastTickDragY = m_StartDragY;
		}
		// Row 0 starts at Y 250 plus the scroll offset, below the ad plate at 210 and the ad text
		// at 130, which all move together.
		int iTargetY = 70 + 180 + (int) m_ScrollTop;
        Vector3 av3SpriteOffset = m_AdDescription.transform.localPosition;
        av3SpriteOffset.y = 100 + 30 + (int)m_ScrollTop;
        m_AdDescription.transform.localPosition = av3SpriteOffset;
        for (int i = 0; i < 3; ++i)
        {
            av3SpriteOffset = m_aAdIcons[i].transform.localPosition;
            av3SpriteOffset.y = 210 + (int)m_ScrollTop;
            m_aAdIcons[i].transform.localPosition = av3SpriteOffset;
        }
        for (int i = 0; i < m_nBuyButtons; ++i)
        {
            // The paid buttons are disabled while a Purchaser transaction is in progress.
            if(i > 0) // don't disable the video FREE! button
                m_apBuyButtons[i].SetDisabled(Purchaser.s_Instance.isTransactionInProgress());
            m_apBuyButtons[i].SetPosition((int)m_apBuyButtons[i].GetTargetPos().x, iTargetY);
            if (m_aIcons[i] != null)
            {
                av3SpriteOffset = m_aIcons[i].transform.localPosition;
                // Icon i is placed one row spacing below row i, which lines it up with button i +
                // 1, the button that buys product i.
                av3SpriteOffset.y = iTargetY + ITEM_Y_SPACING - 71 - 75 + (m_aIcons[i].GetComponent<SpriteRenderer>().sprite.rect.height * 0.5f);
                m_aIcons[i].transform.localPosition = av3SpriteOffset;
            }
            if (m_aDescriptions[i] != null)
            {
                av3SpriteOffset = m_aDescriptions[i].transform.localPosition;
                av3SpriteOffset.y = iTargetY + ITEM_Y_SPACING - 71 - 75;
                m_aDescriptions[i].transform.localPosition = av3SpriteOffset;
            }
            iTargetY += ITEM_Y_SPACING;
        }

		// The base tick runs after this page has repositioned its items.
		base.OnTick(fTimeStep);

	}

	/// <summary>
	/// Any non-zero value becomes the overlay alpha and shows it. Exactly 0 hides the overlay
	/// instead of drawing it transparent.
	/// </summary>
	public override void SetFade(float fFade) {
		if(fFade != 0.0f) {
			Color col = m_FadePlate.GetComponent<SpriteRenderer>().color;
			col.a = fFade;
			m_FadePlate.GetComponent<SpriteRenderer>().color = col;
			m_FadePlate.SetActive(true);
		}
		else {
			m_FadePlate.SetActive(false);
		}
	}

	/// <summary>
	/// Shifts the whole plate down by fTime view heights. 0 leaves it in place and 1 moves it one
	/// full screen below.
	/// </summary>
	public override void SetWipeIn(float fTime) {
		Vector3 pos = m_Plate.transform.localPosition;
		pos.y = GameMaster.s_Instance.GetViewHeight() * fTime;
		m_Plate.transform.localPosition = pos;
	}

	/// <summary>
	/// Uses the same mapping as SetWipeIn, so the direction of the animation depends only on how
	/// the caller varies fTime.
	/// </summary>
	public override void SetWipeOut(float fTime) {
		Vector3 pos = m_Plate.transform.localPosition;
		pos.y = GameMaster.s_Instance.GetViewHeight() * fTime;
		m_Plate.transform.localPosition = pos;
	}
};
