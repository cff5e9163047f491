/*
 * Builds and runs a share overlay page with two Facebook actions: posting a link that carries the
 * daily report text, and uploading a screen capture of a full-screen "bag of the day" scene as a
 * photo. OnInit creates every sprite, text and button once and hides them. OnPageEnter shows the
 * continue and share buttons and renders the current bag into the panel. OnTouchEnd, OnTick and
 * the SDK callbacks then step through login, capture and upload, using a tick counter that asks
 * GameMaster for a screenshot, waits for it and gives up after about 300 ticks. A successful share
 * sets its flag, disables its button, grants 1000 bucks and saves.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Overlay page kept as a single reused instance, so the shared flags and the built scene persist
/// between visits.
/// </summary>
public class ShareMenu : MenuPage
{
	/// <summary>
	/// Set by GetInstance on the first request and never cleared in this class.
	/// </summary>
	public static ShareMenu s_Instance;

	/// <summary>
	/// Three slices of the popup panel. OnInit stretches the body vertically to fill the exact gap
	/// between the header's bottom edge and the footer's top edge.
	/// </summary>
	private GameObject m_Header;
	private GameObject m_Footer;
	private GameObject m_Body;

	private GameObject m_Title;

	private GameObject m_Heading;
	private GameObject m_Heading2;
	private GameObject m_Message;
	private GameObject m_Divider;
	private GameObject m_Divider2;

	/// <summary>
	/// Root of the full-screen bag of the day scene. Every part of that scene is its child, so one
	/// SetActive call shows or hides all of it.
	/// </summary>
	private GameObject m_BagOfTheDay;
	private GameObject m_BagOfTheDayPlate;
	private GameObject m_BagOfTheDayCircle;
	private GameObject m_BagOfTheDayCircle2;
	private GameObject m_BagOfTheDayCircle3;
	private GameObject m_BagOfTheDayCircle4;
	private GameObject m_BagOfTheDayCaption;
	/// <summary>
	/// Transform the bag of the day renders into. It is parented to the menu plate, not to
	/// m_BagOfTheDay, so the bag stays visible in the panel; it is moved and rescaled whenever the
	/// scene opens or closes.
	/// </summary>
	private GameObject m_Bag;
	/// <summary>
	/// Dark strip behind the upload and cancel buttons. Only its SpriteRenderer is toggled, not the
	/// object.
	/// </summary>
	private GameObject m_UploadButtonFadePlate;

	private MenuButtonItem m_pShareButton1;
	private MenuButtonItem m_pShareButton2;
	private MenuButtonItem m_pContinueButton;
	private MenuButtonItem m_pFBUploadButton;
	private MenuButtonItem m_pFBCancelUploadButton;

	/// <summary>
	/// Once set, these flags keep the matching share button disabled on every later OnPageEnter.
	/// </summary>
	private bool m_bDailyReportShared;
	/// <summary>
	/// True while a screenshot has been requested and OnTick is still waiting for GameMaster to
	/// report it taken.
	/// </summary>
	private bool m_bScreenShot;
	private bool m_bBagOfTheDayShared;
	/// <summary>
	/// 0 means idle. 1 means a capture is requested for the next tick. From 2 upward it counts
	/// ticks spent waiting for the capture.
	/// </summary>
	private int m_UploadImageState;

	/// <summary>
	/// Button IDs passed to AddMenuItem through MenuItemBaseData and received back in OnTouchEnd.
	/// </summary>
	enum eItemID
	{
		IID_QUIT,
		IID_SHARE,
		IID_BAG_OF_THE_DAY,
		IID_FB_UPLOAD,
		IID_FB_CANCEL
	}

	/// <summary>
	/// Creates the instance lazily. On that first creation it either starts the Facebook SDK, with
	/// init and hide callbacks bound to the new instance, or logs an app activation if the SDK is
	/// already running.
	/// </summary>
	public static ShareMenu GetInstance()
	{
		if(s_Instance == null)
		{
			s_Instance = new ShareMenu();
			if(!FB.IsInitialized)
			{
				FB.Init(s_Instance.FBInitCallback, s_Instance.FBOnHideUnity);
			}
			else
			{
				FB.ActivateApp();
			}
		}
		return(s_Instance);
	}

	public override bool OnInit()
	{
		// View centre truncated to whole units; every element below is placed at an offset from c
		// and r.
		Vector2 p = GameMaster.s_Instance.GetViewCenter();
		int c = (int)p.x;
		int r = (int)p.y;
		Vector3 l;
		l = new Vector3();
		// Full-view dimming plate behind the panel. It is scaled to the view size, and SetFade
		// later drives its alpha and visibility.
		m_FadePlate = new GameObject("FadePlate");
		m_FadePlate.transform.SetParent(m_Manager.GetMenuParent().transform, false);
		l.x = c;
		l.y = r;
		m_FadePlate.transform.localPosition = l;
		l.x = GameMaster.s_Instance.GetViewWidth();
		l.y = GameMaster.s_Instance.GetViewHeight();
		m_FadePlate.transform.localScale = l;
		m_FadePlate.AddComponent<SpriteRenderer>();
		m_FadePlate.GetComponent<SpriteRenderer>().sprite = GameMaster.s_Instance.m_aGenBoxes[(int)GameMaster.SPRITE_BOXES.SB_WHITE_CENTRE];
		m_FadePlate.GetComponent<SpriteRenderer>().flipY = true;
		m_FadePlate.GetComponent<SpriteRenderer>().sortingOrder = 3000;
		m_FadePlate.GetComponent<SpriteRenderer>().color = new Color(0.0f, 0.0f, 0.0f, 0.5f);

		// Canvas for the panel with its own sort order. SetWipeIn and SetWipeOut slide this
		// object, which carries every panel element with it.
		m_Plate = new GameObject("ShareMenu");
		m_Plate.AddComponent<Canvas>();
		m_Plate.transform.SetParent(m_Manager.GetMenuParent().transform, false);
		m_Plate.GetComponent<Canvas>().overrideSorting = true;
		m_Plate.GetComponent<Canvas>().sortingOrder = 3090;

		m_Header = new GameObject("Header");
		m_Header.AddComponent<SpriteRenderer>();
		m_Header.GetComponent<SpriteRenderer>().flipY = true;
		m_Header.GetComponent<SpriteRenderer>().sortingOrder = 3010;
		m_Header.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/menu/menu_largepopup_t", typeof(Sprite)) as Sprite;
		m_Header.transform.SetParent(m_Plate.transform, false);
		l = m_Header.transform.localPosition;
		l.x = c;
		// headerTop is the header's upper edge, and the sprite centre sits half its height below
		// it. Footer and title use the same convention.
		float headerTop = r - 456;
		l.y = headerTop + m_Header.GetComponent<SpriteRenderer>().sprite.rect.height * 0.5f;
		m_Header.transform.localPosition = l;

		m_Footer = new GameObject("Footer");
		m_Footer.AddComponent<SpriteRenderer>();
		m_Footer.GetComponent<SpriteRenderer>().flipY = true;
		m_Footer.GetComponent<SpriteRenderer>().sortingOrder = 3010;
		m_Footer.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/menu/menu_largepopup_b", typeof(Sprite)) as Sprite;
		m_Footer.transform.SetParent(m_Plate.transform, false);
		l = m_Footer.transform.localPosition;
		l.x = c;
		float footerTop = r + 376 - 32;
		l.y = footerTop + m_Footer.GetComponent<SpriteRenderer>().sprite.rect.height * 0.5f;
		m_Footer.transform.localPosition = l;

		m_Body = new GameObject("Body");
		m_Body.AddComponent<SpriteRenderer>();
		m_Body.GetComponent<SpriteRenderer>().flipY = true;
		m_Body.GetComponent<SpriteRenderer>().sortingOrder = 3010;
		m_Body.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/menu/menu_largepopup_m", typeof(Sprite)) as Sprite;
		m_Body.transform.SetParent(m_Plate.transform, false);
		l = m_Body.transform.localPosition;
		l.x = c;
		// Body centre is the midpoint between the footer's top edge and the header's bottom edge.
		// If the header sprite were 100 tall and r were 0, the header bottom would be -356 and the
		// footer top 344, giving a centre of -6.
		l.y = (m_Footer.transform.localPosition.y - m_Footer.GetComponent<SpriteRenderer>().sprite.rect.height * 0.5f + (m_Header.transform.localPosition.y + m_Header.GetComponent<SpriteRenderer>().sprite.rect.height * 0.5f)) * 0.5f;
		m_Body.transform.localPosition = l;
		l.x = 1;
		// Stretch factor equals the gap divided by the body sprite height. In the example above
		// the gap is 344 - (-356) = 700, so a 50-tall body sprite gets a y scale of 14.
		l.y = (m_Footer.transform.localPosition.y - m_Footer.GetComponent<SpriteRenderer>().sprite.rect.height * 0.5f - (m_Header.transform.localPosition.y + m_Header.GetComponent<SpriteRenderer>().sprite.rect.height * 0.5f)) / m_Body.GetComponent<SpriteRenderer>().sprite.rect.height;
		m_Body.transform.localScale = l;

		m_Title = new GameObject("Title");
		m_Title.AddComponent<Text>();
		m_Title.GetComponent<Text>().font = GameMaster.s_Instance.m_BigFont;
		m_Title.GetComponent<Text>().horizontalOverflow = HorizontalWrapMode.Overflow;
		m_Title.GetComponent<Text>().fontSize = 40;
		m_Title.GetComponent<Text>().alignment = TextAnchor.UpperCenter;
		l = m_Title.GetComponent<Text>().rectTransform.pivot;
		l.y = 1.0f;
		m_Title.GetComponent<Text>().rectTransform.pivot = l;
		m_Title.transform.SetParent(m_Plate.transform, false);
		l = m_Title.transform.localPosition;
		l.x = c;
		l.y = r - 456 + 14;
		m_Title.transform.localPosition = l;
		// A y scale of -1 mirrors the text vertically, matching the flipY set on the sprites. Each
		// text element below repeats this.
		l.x = l.z = 1;
		l.y = -1;
		m_Title.transform.localScale = l;
		m_Title.GetComponent<Text>().text = "SHARE";

		m_Heading = new GameObject("Heading");
		m_Heading.AddComponent<Text>();
		m_Heading.GetComponent<Text>().font = GameMaster.s_Instance.m_BigFont;
		m_Heading.GetComponent<Text>().horizontalOverflow = HorizontalWrapMode.Overflow;
		m_Heading.GetComponent<Text>().fontSize = 40;
		m_Heading.GetComponent<Text>().alignment = TextAnchor.UpperCenter;
		m_Heading.GetComponent<Text>().color = MenuPage.s_Black;
		l = m_Heading.GetComponent<Text>().rectTransform.pivot;
		l.y = 1.0f;
		m_Heading.GetComponent<Text>().rectTransform.pivot = l;
		m_Heading.transform.SetParent(m_Plate.transform, false);
		l = m_Heading.transform.localPosition;
		l.x = c;
		l.y = r - 380;
		m_Heading.transform.localPosition = l;
		l.x = l.z = 1;
		l.y = -1;
		m_Heading.transform.localScale = l;
		m_Heading.GetComponent<Text>().text = "DAILY REPORT:";

		m_Heading2 = new GameObject("Heading2");
		m_Heading2.AddComponent<Text>();
		m_Heading2.GetComponent<Text>().font = GameMaster.s_Instance.m_BigFont;
		m_Heading2.GetComponent<Text>().horizontalOverflow = HorizontalWrapMode.Overflow;
		m_Heading2.GetComponent<Text>().fontSize = 40;
		m_Heading2.GetComponent<Text>().alignment = TextAnchor.UpperCenter;
		m_Heading2.GetComponent<Text>().color = MenuPage.s_Black;
		l = m_Heading2.GetComponent<Text>().rectTransform.pivot;
		l.y = 1.0f;
		m_Heading2.GetComponent<Text>().rectTransform.pivot = l;
		m_Heading2.transform.SetParent(m_Plate.transform, false);
		l = m_Heading2.transform.localPosition;
		l.x = c;
		l.y = r - 100;
		m_Heading2.transform.localPosition = l;
		l.x = l.z = 1;
		l.y = -1;
		m_Heading2.transform.localScale = l;
		m_Heading2.GetComponent<Text>().text = "BAG OF THE DAY:";

		m_Message = new GameObject("Message");
		m_Message.AddComponent<Text>();
		m_Message.GetComponent<Text>().font = GameMaster.s_Instance.m_SmallFont;
		m_Message.GetComponent<Text>().horizontalOverflow = HorizontalWrapMode.Overflow;
		m_Message.GetComponent<Text>().verticalOverflow = VerticalWrapMode.Overflow;
		m_Message.GetComponent<Text>().fontSize = 28;
		m_Message.GetComponent<Text>().supportRichText = true;
		m_Message.GetComponent<Text>().color = MenuPage.s_Black;
		m_Message.GetComponent<Text>().alignment = TextAnchor.UpperCenter;
		l = m_Message.GetComponent<Text>().rectTransform.pivot;
		l.y = 1.0f;
		m_Message.GetComponent<Text>().rectTransform.pivot = l;
		m_Message.GetComponent<Text>().rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 400);
		m_Message.transform.SetParent(m_Plate.transform, false);
		l = m_Message.transform.localPosition;
		l.x = c;
		l.y = r - 330;
		m_Message.transform.localPosition = l;
		l.x = l.z = 1;
		l.y = -1;
		m_Message.transform.localScale = l;
		// Placeholder report text. SetDailyReport replaces it, and ShareDailyReport posts whatever
		// this Text holds.
		m_Message.GetComponent<Text>().text = String.Format("Invaded 43 peoples privacy at\nwork today. Excellent!");

		m_Divider = new GameObject("Divider");
		m_Divider.AddComponent<SpriteRenderer>();
		m_Divider.GetComponent<SpriteRenderer>().flipY = true;
		m_Divider.GetComponent<SpriteRenderer>().sortingOrder = 3011;
		m_Divider.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/menu/menu_divider", typeof(Sprite)) as Sprite;
		m_Divider.transform.SetParent(m_Plate.transform, false);
		l = m_Divider.transform.localPosition;
		l.x = c;
		l.y = r - 110;
		m_Divider.transform.localPosition = l;

		m_Divider2 = new GameObject("Divider2");
		m_Divider2.AddComponent<SpriteRenderer>();
		m_Divider2.GetComponent<SpriteRenderer>().flipY = true;
		m_Divider2.GetComponent<SpriteRenderer>().sortingOrder = 3011;
		m_Divider2.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/menu/menu_divider", typeof(Sprite)) as Sprite;
		m_Divider2.transform.SetParent(m_Plate.transform, false);
		l = m_Divider2.transform.localPosition;
		l.x = c;
		l.y = r + 250;
		m_Divider2.transform.localPosition = l;

		// The scene and the bag holder are created empty here and filled with children below. The
		// bag's contents are rendered later in OnPageEnter.
		m_BagOfTheDay = new GameObject("BagOfTheDay");
		m_BagOfTheDay.transform.SetParent(m_Plate.transform, false);

		m_Bag = new GameObject("Bag");
		m_Bag.transform.SetParent(m_Plate.transform, false);

		// Solid full-view backdrop at sort order 8000. This puts the whole scene above the panel,
		// which uses orders in the 3000s.
		m_BagOfTheDayPlate = new GameObject("BagOfTheDayPlate");
		m_BagOfTheDayPlate.transform.SetParent(m_BagOfTheDay.transform, false);
		l.x = c;
		l.y = r;
		m_BagOfTheDayPlate.transform.localPosition = l;
		l.x = GameMaster.s_Instance.GetViewWidth();
		l.y = GameMaster.s_Instance.GetViewHeight();
		m_BagOfTheDayPlate.transform.localScale = l;
		m_BagOfTheDayPlate.AddComponent<SpriteRenderer>();
		m_BagOfTheDayPlate.GetComponent<SpriteRenderer>().sprite = GameMaster.s_Instance.m_aGenBoxes[(int)GameMaster.SPRITE_BOXES.SB_WHITE_CENTRE];
		m_BagOfTheDayPlate.GetComponent<SpriteRenderer>().flipY = true;
		m_BagOfTheDayPlate.GetComponent<SpriteRenderer>().sortingOrder = 8000;
		m_BagOfTheDayPlate.GetComponent<SpriteRenderer>().color = new Color(32.0f / 255.0f, 32.0f / 255.0f, 158.0f / 255.0f, 1.0f);

		// The same circle sprite is placed at the four corners of a square 308 units wide around
		// the centre. flipX and flipY combinations mirror it so each copy faces its corner.
		m_BagOfTheDayCircle = new GameObject("BagOfTheDayCircle");
		m_BagOfTheDayCircle.AddComponent<SpriteRenderer>();
		m_BagOfTheDayCircle.GetComponent<SpriteRenderer>().flipY = true;
		m_BagOfTheDayCircle.GetComponent<SpriteRenderer>().sortingOrder = 8011;
		m_BagOfTheDayCircle.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/menu/menu_bagofthedaycircle", typeof(Sprite)) as Sprite;
		m_BagOfTheDayCircle.transform.SetParent(m_BagOfTheDay.transform, false);
		l.x = c + 154;
		l.y = r - 154;
		m_BagOfTheDayCircle.transform.localPosition = l;

		m_BagOfTheDayCircle2 = new GameObject("BagOfTheDayCircle2");
		m_BagOfTheDayCircle2.AddComponent<SpriteRenderer>();
		m_BagOfTheDayCircle2.GetComponent<SpriteRenderer>().flipY = true;
		m_BagOfTheDayCircle2.GetComponent<SpriteRenderer>().flipX = true;
		m_BagOfTheDayCircle2.GetComponent<SpriteRenderer>().sortingOrder = 8011;
		m_BagOfTheDayCircle2.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/menu/menu_bagofthedaycircle", typeof(Sprite)) as Sprite;
		m_BagOfTheDayCircle2.transform.SetParent(m_BagOfTheDay.transform, false);
		l.x = c - 154;
		l.y = r - 154;
		m_BagOfTheDayCircle2.transform.localPosition = l;

		m_BagOfTheDayCircle3 = new GameObject("BagOfTheDayCircle3");
		m_BagOfTheDayCircle3.AddComponent<SpriteRenderer>();
		m_BagOfTheDayCircle3.GetComponent<SpriteRenderer>().sortingOrder = 8011;
		m_BagOfTheDayCircle3.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/menu/menu_bagofthedaycircle", typeof(Sprite)) as Sprite;
		m_BagOfTheDayCircle3.transform.SetParent(m_BagOfTheDay.transform, false);
		l.x = c + 154;
		l.y = r + 154;
		m_BagOfTheDayCircle3.transform.localPosition = l;

		m_BagOfTheDayCircle4 = new GameObject("BagOfTheDayCircle4");
		m_BagOfTheDayCircle4.AddComponent<SpriteRenderer>();
		m_BagOfTheDayCircle4.GetComponent<SpriteRenderer>().flipX = true;
		m_BagOfTheDayCircle4.GetComponent<SpriteRenderer>().sortingOrder = 8011;
		m_BagOfTheDayCircle4.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/menu/menu_bagofthedaycircle", typeof(Sprite)) as Sprite;
		m_BagOfTheDayCircle4.transform.SetParent(m_BagOfTheDay.transform, false);
		l.x = c - 154;
		l.y = r + 154;
		m_BagOfTheDayCircle4.transform.localPosition = l;

		m_BagOfTheDayCaption = new GameObject("Caption");
		m_BagOfTheDayCaption.AddComponent<Canvas>();
		m_BagOfTheDayCaption.GetComponent<Canvas>().overrideSorting = true;
		m_BagOfTheDayCaption.GetComponent<Canvas>().sortingOrder = 8050;
		m_BagOfTheDayCaption.AddComponent<Text>();
		m_BagOfTheDayCaption.GetComponent<Text>().font = GameMaster.s_Instance.m_SmallFont;
		m_BagOfTheDayCaption.GetComponent<Text>().horizontalOverflow = HorizontalWrapMode.Overflow;
		m_BagOfTheDayCaption.GetComponent<Text>().verticalOverflow = VerticalWrapMode.Overflow;
		m_BagOfTheDayCaption.GetComponent<Text>().fontSize = 28;
		m_BagOfTheDayCaption.GetComponent<Text>().supportRichText = true;
		// Caption and URL text take the backdrop's colour and are drawn over the lighter caption
		// plate.
		m_BagOfTheDayCaption.GetComponent<Text>().color = m_BagOfTheDayPlate.GetComponent<SpriteRenderer>().color;
		m_BagOfTheDayCaption.GetComponent<Text>().alignment = TextAnchor.UpperCenter;
		l = m_BagOfTheDayCaption.GetComponent<Text>().rectTransform.pivot;
		l.y = 1.0f;
		m_BagOfTheDayCaption.GetComponent<Text>().rectTransform.pivot = l;
		m_BagOfTheDayCaption.GetComponent<Text>().rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 400);
		m_BagOfTheDayCaption.transform.SetParent(m_BagOfTheDay.transform, false);
		l = m_BagOfTheDayCaption.transform.localPosition;
		l.x = c;
		l.y = r - 270;
		m_BagOfTheDayCaption.transform.localPosition = l;
		l.x = l.z = 1;
		l.y = -1;
		m_BagOfTheDayCaption.transform.localScale = l;
		m_BagOfTheDayCaption.GetComponent<Canvas>().overrideSorting = true;

		GameObject otd;
		otd = new GameObject("Agent1");
		otd.AddComponent<SpriteRenderer>();
		otd.GetComponent<SpriteRenderer>().flipY = true;
		otd.GetComponent<SpriteRenderer>().sortingOrder = 8011;
		otd.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/agents/default/Agent_grab", typeof(Sprite)) as Sprite;
		otd.transform.SetParent(m_BagOfTheDay.transform, false);
		// Agents sit flush against the left and right view edges, with their far edge at y equal
		// to the view height, by offsetting each by half its sprite size.
		l.x = otd.GetComponent<SpriteRenderer>().sprite.rect.width * 0.5f;
		l.y = GameMaster.s_Instance.GetViewHeight() - otd.GetComponent<SpriteRenderer>().sprite.rect.height * 0.5f;
		otd.transform.localPosition = l;

		otd = new GameObject("Agent2");
		otd.AddComponent<SpriteRenderer>();
		otd.GetComponent<SpriteRenderer>().flipY = true;
		otd.GetComponent<SpriteRenderer>().sortingOrder = 8011;
		otd.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/agents/default/Agent_point", typeof(Sprite)) as Sprite;
		otd.transform.SetParent(m_BagOfTheDay.transform, false);
		l.x = GameMaster.s_Instance.GetViewWidth() - otd.GetComponent<SpriteRenderer>().sprite.rect.width * 0.5f;
		l.y = GameMaster.s_Instance.GetViewHeight() - otd.GetComponent<SpriteRenderer>().sprite.rect.height * 0.5f;
		otd.transform.localPosition = l;

		otd = new GameObject("Slogan");
		otd.AddComponent<SpriteRenderer>();
		otd.GetComponent<SpriteRenderer>().flipY = true;
		otd.GetComponent<SpriteRenderer>().sortingOrder = 8011;
		otd.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/menu/menu_bagofthedaytext", typeof(Sprite)) as Sprite;
		otd.transform.SetParent(m_BagOfTheDay.transform, false);
		l.x = c;
		l.y = r + 320;
		otd.transform.localPosition = l;

		otd = new GameObject("Title");
		otd.AddComponent<SpriteRenderer>();
		otd.GetComponent<SpriteRenderer>().flipY = true;
		otd.GetComponent<SpriteRenderer>().sortingOrder = 8013;
		otd.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/menu/menu_mainmenu_title", typeof(Sprite)) as Sprite;
		otd.transform.SetParent(m_BagOfTheDay.transform, false);
		l.x = c;
		l.y = r - 340;
		otd.transform.localPosition = l;

		otd = new GameObject("CaptionPlate");
		otd.AddComponent<SpriteRenderer>();
		otd.GetComponent<SpriteRenderer>().flipY = true;
		otd.GetComponent<SpriteRenderer>().sortingOrder = 8012;
		otd.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/menu/menu_bagofthedaycaption", typeof(Sprite)) as Sprite;
		otd.transform.SetParent(m_BagOfTheDay.transform, false);
		l.x = c;
		l.y = r - 240;
		otd.transform.localPosition = l;

		// White strip 40 tall, centred 20 in from the view-height edge, so it exactly spans the
		// last 40 units behind the URL text.
		otd = new GameObject("UrlPlage");
		otd.AddComponent<SpriteRenderer>();
		otd.GetComponent<SpriteRenderer>().flipY = true;
		otd.GetComponent<SpriteRenderer>().sortingOrder = 8015;
		otd.GetComponent<SpriteRenderer>().sprite = GameMaster.s_Instance.m_aGenBoxes[(int)GameMaster.SPRITE_BOXES.SB_WHITE_CENTRE];
		otd.GetComponent<SpriteRenderer>().color = MenuPage.s_White;
		otd.transform.SetParent(m_BagOfTheDay.transform, false);
		l.x = c;
		l.y = GameMaster.s_Instance.GetViewHeight() - 20;
		otd.transform.localPosition = l;
		l.x = GameMaster.s_Instance.GetViewWidth();
		l.y = 40;
		otd.transform.localScale = l;

		// Strip 128 tall, centred 64 in from the same edge, behind the upload and cancel buttons
		// placed at that same height.
		otd = new GameObject("UploadButtonsFadePlate");
		otd.AddComponent<SpriteRenderer>();
		otd.GetComponent<SpriteRenderer>().flipY = true;
		otd.GetComponent<SpriteRenderer>().sortingOrder = 8025;
		otd.GetComponent<SpriteRenderer>().sprite = GameMaster.s_Instance.m_aGenBoxes[(int)GameMaster.SPRITE_BOXES.SB_WHITE_CENTRE];
		otd.GetComponent<SpriteRenderer>().color = MenuPage.s_BlackHalfOpaque;
		otd.transform.SetParent(m_BagOfTheDay.transform, false);
		l.x = c;
		l.y = GameMaster.s_Instance.GetViewHeight() - 64;
		otd.transform.localPosition = l;
		l.x = GameMaster.s_Instance.GetViewWidth();
		l.y = 128;
		otd.transform.localScale = l;
		m_UploadButtonFadePlate = otd;

		otd = new GameObject("Url");
		otd.AddComponent<Canvas>();
		otd.GetComponent<Canvas>().overrideSorting = true;
		otd.GetComponent<Canvas>().sortingOrder = 8050;
		otd.AddComponent<Text>();
		otd.GetComponent<Text>().font = GameMaster.s_Instance.m_SmallFont;
		otd.GetComponent<Text>().horizontalOverflow = HorizontalWrapMode.Overflow;
		otd.GetComponent<Text>().verticalOverflow = VerticalWrapMode.Overflow;
		otd.GetComponent<Text>().fontSize = 28;
		otd.GetComponent<Text>().supportRichText = true;
		otd.GetComponent<Text>().color = m_BagOfTheDayPlate.GetComponent<SpriteRenderer>().color;
		otd.GetComponent<Text>().alignment = TextAnchor.UpperCenter;
		l = otd.GetComponent<Text>().rectTransform.pivot;
		l.y = 1.0f;
		otd.GetComponent<Text>().rectTransform.pivot = l;
		otd.transform.SetParent(m_BagOfTheDay.transform, false);
		l = otd.transform.localPosition;
		l.x = c;
		l.y = GameMaster.s_Instance.GetViewHeight() - 39;
		otd.transform.localPosition = l;
		l.x = l.z = 1;
		l.y = -1;
		otd.transform.localScale = l;
		otd.GetComponent<Canvas>().overrideSorting = true;
		otd.GetComponent<Text>().text = "www.baggage-check.example";

		// Panel buttons use sort order 3050. The upload and cancel buttons use 8050 so they draw
		// over the bag of the day scene.
		MenuItemBaseData iContinue = new MenuItemBaseData((int)eItemID.IID_QUIT, "menu/menu_continue_button", MenuPage.s_White, false, c, r + 376 - 40 - 32, 0, 0, 0, 3050);
		MenuItemBaseData iShareReport = new MenuItemBaseData((int)eItemID.IID_SHARE, "menu/menu_sharebutton", MenuPage.s_White, false, c, r - 170, 0, 0, 46, 3050);
		MenuItemBaseData iShareBag = new MenuItemBaseData((int)eItemID.IID_BAG_OF_THE_DAY, "menu/menu_sharebutton", MenuPage.s_White, false, c, r + 190, 0, 0, 47, 3050);
		MenuItemBaseData iFBUpload = new MenuItemBaseData((int)eItemID.IID_FB_UPLOAD, "menu/menu_fbupload", MenuPage.s_White, false, c - 150, GameMaster.s_Instance.GetViewHeight() - 64, 0, 0, 0, 8050);
		MenuItemBaseData iFBCancel = new MenuItemBaseData((int)eItemID.IID_FB_CANCEL, "menu/menu_fbcancel", MenuPage.s_White, false, c + 150, GameMaster.s_Instance.GetViewHeight() - 64, 0, 0, 0, 8050);
		m_pContinueButton = AddMenuItem(new MenuButtonItem(), iContinue);
		m_pShareButton1 = AddMenuItem(new MenuButtonItem(), iShareReport);
		m_pShareButton2 = AddMenuItem(new MenuButtonItem(), iShareBag);
		m_pFBUploadButton = AddMenuItem(new MenuButtonItem(), iFBUpload);
		m_pFBCancelUploadButton = AddMenuItem(new MenuButtonItem(), iFBCancel);

		// Everything starts hidden; OnPageEnter and SetFade make the parts visible when the page
		// is used.
		m_Plate.SetActive(false);
		m_FadePlate.SetActive(false);
		m_BagOfTheDay.SetActive(false);

		return(true);
	}

	/// <summary>
	/// Bound in GetInstance as the SDK init callback. On success it logs an app activation;
	/// otherwise it only writes a log line.
	/// </summary>
	void FBInitCallback()
	{
		if (FB.IsInitialized)
		{
			// Signal an app activation App Event
			FB.ActivateApp();
		}
		else
		{
			Debug.Log("Failed to Initialize the Facebook SDK");
		}
	}

	/// <summary>
	/// Login result for the daily report path. After a successful login it logs the token's user id
	/// and permissions, then goes straight into ShareDailyReport.
	/// </summary>
	void FBAuthCallback(ILoginResult result) {
		if (FB.IsLoggedIn) {
			// AccessToken class will have session details
			var aToken = AccessToken.CurrentAccessToken;
			// Log current user id
			Debug.Log(aToken.UserId);
			// Log current permissions
			foreach (string perm in aToken.Permissions) {
				Debug.Log(perm);
			}
			ShareDailyReport();
		} else {
			Debug.Log("User cancelled login");
		}
	}

	/// <summary>
	/// Posts a link with the current message text as its description. The result arrives in
	/// FBShareDailyReportCallback.
	/// </summary>
	void ShareDailyReport()
	{
		FB.ShareLink(
			new System.Uri("https://www.baggage-check.example"),
			"Airport Scanner",
			m_Message.GetComponent<Text>().text,
			null,
			FBShareDailyReportCallback);
	}

	/// <summary>
	/// A cancel or any error text counts as failure and is only logged. Success awards the daily
	/// report reward through DidShareFB(0).
	/// </summary>
	void FBShareDailyReportCallback(IShareResult result)
	{
		if (result.Cancelled || !String.IsNullOrEmpty(result.Error))
		{
			Debug.Log("ShareLink Error: " + result.Error);
		}
		else
		{
			// Print post identifier of the shared content
			Debug.Log("ShareLink success, postId = " + result.PostId);
			DidShareFB(0);
		}
	}

	/// <summary>
	/// Login result for the bag of the day upload. A cancelled login resets the layout through
	/// CancelFBUpload.
	/// </summary>
	void FBAuthCallback2(ILoginResult result) {
		if (FB.IsLoggedIn) {
			// AccessToken class will have session details
			var aToken = AccessToken.CurrentAccessToken;
			// Log current user id
			Debug.Log(aToken.UserId);
			// Log current permissions
			foreach (string perm in aToken.Permissions) {
				Debug.Log(perm);
			}
			ShareBagOfTheDay();
		} else {
			Debug.Log("User cancelled login");
			CancelFBUpload();
		}
	}

	/// <summary>
	/// Attaches the bytes returned by GameMaster.GetScreenShot as a PNG field and posts them to the
	/// user's photos through the Graph API.
	/// </summary>
	void ShareBagOfTheDay()
	{
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddBinaryData("image", GameMaster.s_Instance.GetScreenShot(), "BagOfTheDay.png");
		FB.API("me/photos", HttpMethod.POST, FBShareBagOfTheDayCallback, wwwForm);
	}

	/// <summary>
	/// On failure it resets the layout and re-enables the bag share button, which OnTick disabled
	/// before starting the upload. Success awards the reward through DidShareFB(1).
	/// </summary>
	void FBShareBagOfTheDayCallback(IGraphResult result)
	{
		if (result.Cancelled || !String.IsNullOrEmpty(result.Error)) {
			Debug.Log("Upload Error: " + result.Error);
			CancelFBUpload();
			m_pShareButton2.SetDisabled(false);
		} else {
			Debug.Log("Upload success");
			DidShareFB(1);
		}
	}

	/// <summary>
	/// Stops game time while the SDK covers the game and sets the time scale back to 1 when the
	/// game is shown again.
	/// </summary>
	private void FBOnHideUnity(bool isGameShown)
	{
		if (!isGameShown)
		{
			Time.timeScale = 0;
		}
		else
		{
			Time.timeScale = 1;
		}
	}

	/// <summary>
	/// Called with the eItemID of the released button. Each case swaps which buttons are in the
	/// page's item list.
	/// </summary>
	public override void OnTouchEnd(int buttonID)
	{
		Vector3 l;
		switch (buttonID) {
		// Continue closes the overlay with no effect, wipes the wallet out and ends the life of
		// any current bag of the day.
		case (int)eItemID.IID_QUIT:
			m_Manager.ClearOverlayPage(eOverlayPageFX.FX_NONE);
			GameMaster.s_Instance.GetWallet().WipeOut();
			if (GameMaster.s_Instance.GetBagOfTheDay () != null) {
				GameMaster.s_Instance.GetBagOfTheDay ().EndLife ();
			}
			break;

		// Shares immediately when already logged in; otherwise it requests publish permissions,
		// and FBAuthCallback shares once login succeeds.
		case (int)eItemID.IID_SHARE:
			if (FB.IsLoggedIn) {
				ShareDailyReport();
			} else {
				List<string> permissions = new List<string> ();
				permissions.Add("publish_actions");
				permissions.Add("publish_stream");
				FB.LogInWithPublishPermissions(permissions, FBAuthCallback);
			}
			break;

		// Opens the full-screen scene. It replaces the three panel buttons with upload and cancel,
		// shows their strip, resets the upload state, and centres the bag at 1.8 scale.
		case (int)eItemID.IID_BAG_OF_THE_DAY:
			m_BagOfTheDay.SetActive(true);
			RemoveItem(m_pShareButton1);
			RemoveItem(m_pShareButton2);
			RemoveItem(m_pContinueButton);
			InsertItem(m_pFBUploadButton);
			InsertItem(m_pFBCancelUploadButton);
			m_UploadButtonFadePlate.GetComponent<SpriteRenderer>().enabled = true;
			m_UploadImageState = 0;
			l = m_Bag.transform.localPosition;
			l.x = GameMaster.s_Instance.GetViewCenter ().x;
			l.y = GameMaster.s_Instance.GetViewCenter ().y;
			m_Bag.transform.localPosition = l;
			l.x = l.y = 1.8f;
			m_Bag.transform.localScale = l;
			break;

		// Cancel restores the panel exactly as a finished upload does.
		case (int)eItemID.IID_FB_CANCEL:
			FBUploadDone();
			break;

		// Upload only arms the capture. It removes the upload and cancel buttons and hides their
		// strip now, and OnTick requests the screenshot on the next tick.
		case (int)eItemID.IID_FB_UPLOAD:
			m_UploadImageState = 1;
			RemoveItem(m_pFBUploadButton);
			RemoveItem(m_pFBCancelUploadButton);
			m_UploadButtonFadePlate.GetComponent<SpriteRenderer>().enabled = false;
			break;
		
		default:
			break;
		}
	}

	/// <summary>
	/// Rebuilds the panel on each entry. The share buttons' disabled state is refreshed from the
	/// flags, and the capture flag is cleared.
	/// </summary>
	public override void OnPageEnter(MenuPage pParent)
	{
		m_pShareButton1.SetDisabled(m_bDailyReportShared);
		m_pShareButton2.SetDisabled(m_bBagOfTheDayShared);
		m_bScreenShot = false;
		// Removes all five buttons and then inserts three, so the page holds continue and both
		// share buttons whatever an interrupted upload left behind.
		RemoveItem(m_pFBUploadButton);
		RemoveItem(m_pFBCancelUploadButton);
		RemoveItem(m_pContinueButton);
		RemoveItem(m_pShareButton1);
		RemoveItem(m_pShareButton2);
		InsertItem(m_pContinueButton);
		InsertItem(m_pShareButton1);
		InsertItem(m_pShareButton2);
		// Skipped when there is no bag of the day, which leaves the holder and caption as they
		// were.
		if (GameMaster.s_Instance.GetBagOfTheDay () != null) {
			GameMaster.s_Instance.GetBagOfTheDay ().CreateLayers ();
			GameMaster.s_Instance.GetBagOfTheDay ().RenderInMenu (m_Bag.transform, 0, 0, 1.0f);
			BaggageItem item = GameMaster.s_Instance.GetBagOfTheDay ().GetIllegalItem ();
			// Caption wording depends on rarity. A non-rare item named X gives "Can you find
			// the\nX?", while a rare one drops "the".
			m_BagOfTheDayCaption.GetComponent<Text>().text = (item.isRare()?"Can you find\n":"Can you find the\n") + item.GetItemDefinition().m_pszName + "?";
			Vector3 l;
			l = m_Bag.transform.localPosition;
			l.x = GameMaster.s_Instance.GetViewCenter ().x;
			l.y = GameMaster.s_Instance.GetViewCenter ().y + 40;
			m_Bag.transform.localPosition = l;
			l.x = l.y = 0.8f;
			m_Bag.transform.localScale = l;
		}
		// Wallet is hidden and then wiped in when the page opens; continue wipes it out again.
		GameMaster.s_Instance.GetWallet().Hide();
		GameMaster.s_Instance.GetWallet().WipeIn();
		// The scene stays closed until the bag share button opens it.
		m_BagOfTheDay.SetActive(false);
		base.OnPageEnter (pParent);
	}

	/// <summary>
	/// Drives the capture and upload sequence once per tick, after the base page update.
	/// </summary>
	public override void OnTick(float fTimeStep)
	{
		base.OnTick(fTimeStep);
		// State 1 requests the capture and moves to state 2. The completion check below can
		// already succeed on this same tick.
		if (m_UploadImageState == 1)
		{
			GameMaster.s_Instance.TakeScreenShot();
			m_bScreenShot = true;
			m_UploadImageState++;
		}
		// When the capture is ready, the bag share button is disabled and the panel is restored
		// before the upload starts. Login first goes through FBAuthCallback2 when the user is not
		// logged in.
		if (m_bScreenShot && GameMaster.s_Instance.ScreenShotTaken())
		{
			m_bScreenShot = false;
			m_pShareButton2.SetDisabled(true);
			FBUploadDone();
			if (FB.IsLoggedIn) {
				ShareBagOfTheDay();
			} else {
				List<string> permissions = new List<string> ();
				permissions.Add("publish_actions");
				permissions.Add("publish_stream");
				FB.LogInWithPublishPermissions(permissions, FBAuthCallback2);
			}
		}
		else if (m_UploadImageState != 0)
		{
			// Counts ticks while waiting. Starting from 2, the state passes 300 after 299 waiting
			// ticks, and CancelFBUpload resets the state to 0, which stops the counting.
			m_UploadImageState++;
			if (m_UploadImageState > 300) {
				CancelFBUpload();
			}
		}
	}

	/// <summary>
	/// Type 0 marks the daily report; any other value marks the bag of the day. Either one disables
	/// its button and pays the same reward.
	/// </summary>
	public void DidShareFB(int Type)
	{
		if (Type == 0) {
			m_bDailyReportShared = true;
			m_pShareButton1.SetDisabled(m_bDailyReportShared);
		} else {
			m_bBagOfTheDayShared = true;
			m_pShareButton2.SetDisabled(m_bBagOfTheDayShared);
		}
		// The reward is 1000 bucks added through the wallet with animation type 0 from spawn
		// position (0, 0), followed by a save.
		GameMaster.s_Instance.GetWallet().SetBillAnimationType(0);
		GameMaster.s_Instance.GetWallet().SetBillSpawnPos(new Vector2(0, 0));
		GameMaster.s_Instance.GetWallet().AddBucks(1000, 1.0f);
		GameMaster.s_Instance.Save (false, false);
	}

	/// <summary>
	/// Returns to the panel layout. The bag goes back to centre +40 at 0.8 scale, the three panel
	/// buttons are restored, the capture state is cleared and the scene is hidden.
	/// </summary>
	public void FBUploadDone()
	{
		Vector3 l;
		l = m_Bag.transform.localPosition;
		l.x = GameMaster.s_Instance.GetViewCenter ().x;
		l.y = GameMaster.s_Instance.GetViewCenter ().y + 40;
		m_Bag.transform.localPosition = l;
		l.x = l.y = 0.8f;
		m_Bag.transform.localScale = l;
		RemoveItem(m_pFBUploadButton);
		RemoveItem(m_pFBCancelUploadButton);
		RemoveItem(m_pContinueButton);
		RemoveItem(m_pShareButton1);
		RemoveItem(m_pShareButton2);
		InsertItem(m_pContinueButton);
		InsertItem(m_pShareButton1);
		InsertItem(m_pShareButton2);
		m_bScreenShot = false;
		m_UploadImageState = 0;
		m_BagOfTheDay.SetActive(false);
	}

	/// <summary>
	/// Only stores the flag. The share button picks it up on the next OnPageEnter, or on a
	/// DidShareFB call for that share.
	/// </summary>
	public void SetBagOfTheDayShared(bool bShared)
	{
		m_bBagOfTheDayShared = bShared;
	}

	public void SetDailyReportShared(bool bShared)
	{
		m_bDailyReportShared = bShared;
	}

	/// <summary>
	/// Sets the text that ShareDailyReport posts as the link description.
	/// </summary>
	public void SetDailyReport(string pszDailyReport)
	{
		m_Message.GetComponent<Text>().text = pszDailyReport;
	}

	/// <summary>
	/// Failure paths reset through this, so they share the exact reset used by the cancel button.
	/// </summary>
	public void CancelFBUpload()
	{
		FBUploadDone();
	}

	/// <summary>
	/// A zero fade hides the dimming plate entirely. Any other value becomes its alpha and shows
	/// it, keeping the black colour set in OnInit.
	/// </summary>
	public override void SetFade (float fFade)
	{
		if(fFade != 0.0f)
		{
			Color c;
			c = m_FadePlate.GetComponent<SpriteRenderer>().color;
			c.a = fFade;
			m_FadePlate.GetComponent<SpriteRenderer>().color = c;
			m_FadePlate.SetActive(true);
		}
		else
		{
			m_FadePlate.SetActive(false);
		}
	}

	/// <summary>
	/// Offsets the panel by fTime view heights, so 0 leaves it in place and 1 moves it a full view
	/// height. SetWipeOut below uses the same mapping.
	/// </summary>
	public override void SetWipeIn (float fTime)
	{
		Vector3 p;
		p = m_Plate.transform.localPosition;
		p.y = GameMaster.s_Instance.GetViewHeight() * fTime;
		m_Plate.transform.localPosition = p;
	}

	public override void SetWipeOut (float fTime)
	{
		Vector3 p;
		p = m_Plate.transform.localPosition;
		p.y = GameMaster.s_Instance.GetViewHeight() * fTime;
		m_Plate.transform.localPosition = p;
	}
}
