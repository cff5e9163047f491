/*
 * Shows the log book as an overlay page with two tabs, one listing allowed items and one listing
 * illegal items, newest entry first. OnInit lays out the scene objects once and builds a pool of
 * ten row objects. OnPageEnter and the tab buttons reset the scroll and its limit, and Render then
 * places only the rows in view into that pool. Touch input drags the list, and OnTick turns the
 * drag into an averaged speed that coasts and decays after release, calling Render each tick.
 * ShowNewItems and AddDefaultItems feed the log book, and ShowNewItems opens the page when
 * anything was added.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class SimLogBookMenu : MenuPage
{
	/// <summary>
	/// Values double as the button ids given in OnInit, which OnTouchEnd switches on.
	/// </summary>
	private enum eItemID
	{
		IID_CLOSE,
		IID_TAB_LEGAL,
		IID_TAB_ILLEGAL
	}

	/// <summary>
	/// Shared by GetInstance and ShowNewItems, which opens this same instance as the overlay.
	/// </summary>
	public static SimLogBookMenu s_Instance = null;

	/// <summary>
	/// Holds only one of the two tab ids, and Render draws only entries whose type matches it.
	/// </summary>
	private SimLogBookMenu.eItemID m_Tab;

	/// <summary>
	/// Set in OnPageEnter and ShowNewItems, and passed to Pause when the page exits.
	/// </summary>
	private bool m_bPauseOnExit;

	/// <summary>
	/// Fixed pool of row objects; Render fills at most these ten and hides the rest, so no more
	/// than ten rows are ever drawn.
	/// </summary>
	private RenderEntry[] m_aItems = new RenderEntry[10];

	private GameObject m_NewIllegal;

	private GameObject m_NewLegal;

	/// <summary>
	/// Scroll offset in pixels, kept between m_MaxScroll and 0; Render adds it to the list top, so
	/// negative values move rows upward.
	/// </summary>
	private float m_ScrollTop;

	/// <summary>
	/// Pixels per second; while dragging it is the average of the samples, and after release OnTick
	/// applies it and lets it decay.
	/// </summary>
	private float m_ScrollSpeed;

	/// <summary>
	/// Ring buffer of per-tick drag speeds; m_iSampleIndex wraps with a mask of 7, which relies on
	/// the length being 8.
	/// </summary>
	private float[] m_aScrollSpeedAcc = new float[8];

	/// <summary>
	/// Number of valid samples, capped at 8 and reset to 0 whenever a drag starts or the list is
	/// reset.
	/// </summary>
	private int m_nSamples;

	private int m_iSampleIndex;

	/// <summary>
	/// Lowest allowed scroll offset, always 0 or negative.
	/// </summary>
	private int m_MaxScroll;

	/// <summary>
	/// After the first move this holds the Y of the latest touch event, not where the drag began.
	/// </summary>
	private int m_StartDragY;

	/// <summary>
	/// Touch Y at the previous tick; OnTick measures speed as the change since then.
	/// </summary>
	private int m_LastTickDragY;

	private bool m_bDrag;

	/// <summary>
	/// Text colours for item names on the allowed and illegal tabs.
	/// </summary>
	private Color m_HalfGreen = new Color(0f, 0.5f, 0f, 1f);

	private Color m_HalfRed = new Color(0.5f, 0f, 0f, 1f);

	private MenuButtonItem m_pTabLegal;

	private MenuButtonItem m_pTabIllegal;

	public static SimLogBookMenu GetInstance()
	{
		if (SimLogBookMenu.s_Instance == null)
		{
			SimLogBookMenu.s_Instance = new SimLogBookMenu();
		}
		return SimLogBookMenu.s_Instance;
	}

	public override void OnPageEnter(MenuPage pParent)
	{
		GameMaster.s_Instance.GetWallet().Hide();
		// Pause later receives whether a parent page was given.
		this.m_bPauseOnExit = (pParent != null);
		this.m_bDrag = false;
		this.m_StartDragY = 0;
		this.m_LastTickDragY = 0;
		this.m_nSamples = 0;
		this.m_iSampleIndex = 0;
		// Limit from content height: a view of 1136 and content of 1500 give 1136 - 1500 - 248 =
		// -612, while content of 500 gives 388, which is clamped to 0 so the list does not scroll.
		this.m_MaxScroll = GameMaster.s_Instance.GetViewHeight() - GameMaster.s_Instance.GetLogBook().GetIllegalHeight() - 248;
		if (this.m_MaxScroll > 0)
		{
			this.m_MaxScroll = 0;
		}
		this.m_ScrollTop = 0f;
		this.m_nSamples = 0;
		this.m_ScrollSpeed = 0f;
		// Entering always starts on the illegal tab, scrolled to the top.
		this.m_pTabLegal.SetSelected(false);
		this.m_pTabIllegal.SetSelected(true);
		this.m_Tab = SimLogBookMenu.eItemID.IID_TAB_ILLEGAL;
		base.OnPageEnter(pParent);
		this.Render();
	}

	public override void OnExit(int userData)
	{
		// New-item marks are cleared only when the page is left, so badges stay visible while it
		// is open.
		GameMaster.s_Instance.GetLogBook().ClearNewItemMarks();
		GameMaster.s_Instance.Pause(this.m_bPauseOnExit);
	}

	public override bool OnInit()
	{
		int centerX = GameMaster.s_Instance.GetViewWidth() >> 1;
		int centerY = GameMaster.s_Instance.GetViewHeight() >> 1;
		Vector3 v = new Vector3();
		this.m_FadePlate = GameObject.Find("SimLogBookMenuFadePlate");
		v.x = centerX;
		v.y = centerY;
		this.m_FadePlate.transform.localPosition = v;
		v.x = GameMaster.s_Instance.GetViewWidth();
		v.y = GameMaster.s_Instance.GetViewHeight();
		this.m_FadePlate.transform.localScale = v;
		this.m_Plate = GameObject.Find("SimLogBookMenu");
		// The header is placed flush with the top by using half its sprite height, and the tab bar
		// sits right under it because the header height is added to half the bar's own height.
		GameObject gameObject = GameObject.Find("SimLogBookMenu/Header");
		v.x = centerX;
		v.y = gameObject.GetComponent<SpriteRenderer>().sprite.rect.height * 0.5f;
		gameObject.transform.localPosition = v;
		v.y = gameObject.GetComponent<SpriteRenderer>().sprite.rect.height;
		gameObject = GameObject.Find("SimLogBookMenu/TabBar");
		v.y += gameObject.GetComponent<SpriteRenderer>().sprite.rect.height * 0.5f;
		gameObject.transform.localPosition = v;
		gameObject = GameObject.Find("SimLogBookMenu/Title");
		v.x = centerX;
		v.y = 26f;
		gameObject.transform.localPosition = v;
		gameObject = GameObject.Find("SimLogBookMenu/Bg");
		v.x = centerX;
		v.y = centerY;
		gameObject.transform.localPosition = v;
		v.x = 1f;
		// Stretches the background vertically so its sprite fills the whole view height.
		v.y = GameMaster.s_Instance.GetViewHeight() / gameObject.GetComponent<SpriteRenderer>().sprite.rect.height;
		gameObject.transform.localScale = v;
		gameObject = GameObject.Find("SimLogBookMenu/FadeBar");
		v.x = centerX;
		v.y = 160f + gameObject.GetComponent<SpriteRenderer>().sprite.rect.height * 0.5f;
		gameObject.transform.localPosition = v;
		v.y = 1f;
		// Scales the fade bar so its sprite spans 620 pixels.
		v.x = 620f / gameObject.GetComponent<SpriteRenderer>().sprite.rect.width;
		gameObject.transform.localScale = v;
		this.m_NewLegal = GameObject.Find("SimLogBookMenu/NewLegalBadge");
		// The allowed badge starts at the centre and the illegal badge 320 pixels left of it,
		// matching the right and left tabs.
		v.x = centerX + this.m_NewLegal.GetComponent<SpriteRenderer>().sprite.rect.width * 0.5f;
		v.y = 100f + this.m_NewLegal.GetComponent<SpriteRenderer>().sprite.rect.height * 0.5f;
		this.m_NewLegal.transform.localPosition = v;
		this.m_NewIllegal = GameObject.Find("SimLogBookMenu/NewIllegalBadge");
		v.x = centerX - 320f + this.m_NewIllegal.GetComponent<SpriteRenderer>().sprite.rect.width * 0.5f;
		v.y = 100f + this.m_NewIllegal.GetComponent<SpriteRenderer>().sprite.rect.height * 0.5f;
		this.m_NewIllegal.transform.localPosition = v;
		int y = 50;
		MenuItemBaseData closeData = new MenuItemBaseData((int)SimLogBookMenu.eItemID.IID_CLOSE, GameMaster.s_Instance.m_aGenBoxes[0], MenuPage.s_White, false, centerX + 272, y, 0, 0, 163, 4250);
		// Each tab is 316 wide and centred 158 from the middle, so the two tabs meet at the
		// centre.
		MenuItemBaseData legalTabData = new MenuItemBaseData((int)SimLogBookMenu.eItemID.IID_TAB_LEGAL, (string)null, MenuPage.s_White, false, centerX + 158, 129, 316, 62, 164, 4250);
		MenuItemBaseData illegalTabData = new MenuItemBaseData((int)SimLogBookMenu.eItemID.IID_TAB_ILLEGAL, (string)null, MenuPage.s_White, false, centerX - 158, 129, 316, 62, 165, 4250);
		base.AddMenuItem(new MenuButtonItem(), closeData);
		this.m_pTabLegal = base.AddMenuItem(new MenuButtonItem(), legalTabData);
		this.m_pTabLegal.SetSelectedGfx(GameMaster.s_Instance.m_aGenBoxes[5]);
		this.m_pTabLegal.SetSelected(false);
		this.m_pTabIllegal = base.AddMenuItem(new MenuButtonItem(), illegalTabData);
		this.m_pTabIllegal.SetSelectedGfx(GameMaster.s_Instance.m_aGenBoxes[6]);
		this.m_pTabIllegal.SetSelected(true);
		// Every row is created under m_Plate, so the wipe methods move the rows along with the
		// page.
		for (int i = 0; i < 10; i++)
		{
			this.m_aItems[i] = new RenderEntry(this.m_Plate, GameMaster.s_Instance.m_aGenBoxes[7], GameMaster.s_Instance.m_aGenBoxes[8], GameMaster.s_Instance.m_SmallFont, null, 4200);
		}
		// Hidden until the page is shown; SetFade turns the fade plate back on.
		this.m_Plate.SetActive(false);
		this.m_FadePlate.SetActive(false);
		return true;
	}

	public override void OnTouchEnd(int buttonID)
	{
		switch (buttonID)
		{
		case (int)SimLogBookMenu.eItemID.IID_CLOSE:
			GameMaster.s_Instance.GetWallet().WipeOut();
			this.m_Manager.ClearOverlayPage(eOverlayPageFX.FX_NONE);
			IngameMenu.s_Instance.NewItems(false, false);
			return;
		case (int)SimLogBookMenu.eItemID.IID_TAB_LEGAL:
			GameMaster.s_Instance.GetWallet().WipeOut();
			this.m_pTabLegal.SetSelected(true);
			this.m_pTabIllegal.SetSelected(false);
			this.m_Tab = SimLogBookMenu.eItemID.IID_TAB_LEGAL;
			// Switching tabs returns the list to the top, drops any coasting speed and recomputes
			// the limit from the allowed list's height, as OnPageEnter does for the illegal list.
			this.m_ScrollTop = 0f;
			this.m_nSamples = 0;
			this.m_ScrollSpeed = 0f;
			this.m_MaxScroll = GameMaster.s_Instance.GetViewHeight() - GameMaster.s_Instance.GetLogBook().GetLegalHeight() - 248;
			if (this.m_MaxScroll > 0)
			{
				this.m_MaxScroll = 0;
			}
			this.Render();
			return;
		case (int)SimLogBookMenu.eItemID.IID_TAB_ILLEGAL:
			GameMaster.s_Instance.GetWallet().WipeOut();
			this.m_pTabLegal.SetSelected(false);
			this.m_pTabIllegal.SetSelected(true);
			this.m_Tab = SimLogBookMenu.eItemID.IID_TAB_ILLEGAL;
			this.m_ScrollTop = 0f;
			this.m_nSamples = 0;
			this.m_ScrollSpeed = 0f;
			this.m_MaxScroll = GameMaster.s_Instance.GetViewHeight() - GameMaster.s_Instance.GetLogBook().GetIllegalHeight() - 248;
			if (this.m_MaxScroll > 0)
			{
				this.m_MaxScroll = 0;
			}
			this.Render();
			return;
		default:
			return;
		}
	}

	public override void OnTouch(float fTimeStep, List<TouchEvent> rTouch)
	{
		base.OnTouch(fTimeStep, rTouch);
		// Touches that hit a button do not drag the list.
		if (!this.m_bItemHit)
		{
			for (int i = 0; i < rTouch.Count; i++)
			{
				TouchEvent touchEvent = rTouch[i];
				// A drag starts only at y 172 or below on screen, so touches on the header and
				// tabs do not scroll.
				if (touchEvent.m_event == eTouchEvent.TE_BEGIN && touchEvent.m_pos.y >= 172f)
				{
					this.m_StartDragY = (int)touchEvent.m_pos.y;
					this.m_LastTickDragY = this.m_StartDragY;
					this.m_bDrag = true;
					this.m_nSamples = 0;
					this.m_iSampleIndex = 0;
					this.m_ScrollSpeed = 0f;
				}
				if (this.m_bDrag && (touchEvent.m_event == eTouchEvent.TE_MOVE || touchEvent.m_event == eTouchEvent.TE_END))
				{
					// Moves the list by the change since the last event, then clamps it between
					// m_MaxScroll and 0.
					int yDelta = (int)touchEvent.m_pos.y - this.m_StartDragY;
					this.m_StartDragY = (int)touchEvent.m_pos.y;
					this.m_ScrollTop += yDelta;
					if (this.m_ScrollTop > 0f)
					{
						this.m_ScrollTop = 0f;
					}
					if (this.m_ScrollTop < this.m_MaxScroll)
					{
						this.m_ScrollTop = this.m_MaxScroll;
					}
				}
				// End is checked after the move step, so the final position still applies before
				// the drag stops.
				if (touchEvent.m_event == eTouchEvent.TE_CANCEL || touchEvent.m_event == eTouchEvent.TE_END)
				{
					this.m_bDrag = false;
				}
			}
		}
	}

	public override void OnTick(float fTimeStep)
	{
		if (!this.m_bDrag)
		{
			// Coasting: a speed of 1000 over a 0.02 second tick moves 20 pixels, then the speed
			// drops to 950, since each tick keeps 95% of it.
			this.m_ScrollTop += this.m_ScrollSpeed * fTimeStep;
			if (this.m_ScrollTop > 0f)
			{
				this.m_ScrollTop = 0f;
			}
			if (this.m_ScrollTop < this.m_MaxScroll)
			{
				this.m_ScrollTop = this.m_MaxScroll;
			}
			this.m_ScrollSpeed *= 0.95f;
		}
		else
		{
			// Sample for this tick is the touch movement since the last tick divided by the time
			// step, so 12 pixels in 0.016 seconds gives 750 pixels per second.
			this.m_aScrollSpeedAcc[this.m_iSampleIndex] = (this.m_StartDragY - this.m_LastTickDragY) / fTimeStep;
			this.m_iSampleIndex = (this.m_iSampleIndex + 1 & 7);
			if (this.m_nSamples < 8)
			{
				this.m_nSamples++;
			}
			this.m_ScrollSpeed = 0f;
			// Averages the filled samples; once all eight exist each new sample replaces the
			// oldest, smoothing the speed over the last eight ticks.
			for (int i = 0; i < this.m_nSamples; i++)
			{
				this.m_ScrollSpeed += this.m_aScrollSpeedAcc[i];
			}
			this.m_ScrollSpeed /= this.m_nSamples;
			// Saved so the next tick measures only new movement; on release the last average
			// becomes the coasting speed.
			this.m_LastTickDragY = this.m_StartDragY;
		}
		base.OnTick(fTimeStep);
		this.Render();
	}

	private void Render()
	{
		bool bActive = false;
		int listTop = 210;
		int rowY = listTop + (int)this.m_ScrollTop;
		int viewHeight = GameMaster.s_Instance.GetViewHeight();
		int centerX = GameMaster.s_Instance.GetViewWidth() >> 1;
		LogBook logBook = GameMaster.s_Instance.GetLogBook();
		int nRows = 0;
		// Walks from the last entry back so the newest is drawn first, stopping once a row would
		// start below the view or the pool is full.
		for (int i = logBook.GetNumEntries() - 1; i >= 0; i--)
		{
			if (rowY >= viewHeight)
			{
				break;
			}
			if (nRows >= 10)
			{
				break;
			}
			sLogEntry entry = logBook.GetEntry(i);
			sBaggageItemDefinition itemDef = null;
			Color color = MenuPage.s_White;
			Sprite sprite = null;
			// Entries of the other tab leave itemDef null and take no space; a new allowed entry
			// raises the badge flag whichever tab is shown.
			switch (entry.m_Type)
			{
			case eLogEntryType.LET_LEGAL:
				if (this.m_Tab == SimLogBookMenu.eItemID.IID_TAB_LEGAL)
				{
					itemDef = BaggageItem.GetOkItemDef(entry.m_ItemId);
					sprite = itemDef.m_ahBoxes[0];
					color = this.m_HalfGreen;
				}
				if (entry.m_bIsNew)
				{
					bActive = true;
				}
				break;
			case eLogEntryType.LET_ILLEGAL:
				if (this.m_Tab == SimLogBookMenu.eItemID.IID_TAB_ILLEGAL)
				{
					itemDef = BaggageItem.GetIllegalItemDef(entry.m_ItemId);
					sprite = itemDef.m_ahBoxes[0];
					color = this.m_HalfRed;
				}
				break;
			}
			if (itemDef != null)
			{
				// Each row spans sprite height + 112 (an 8 gap, 64 for the name, 40 for the
				// divider), and rows ending at or above the list top are skipped without using a
				// pool entry. With height 100 and offset -300, rowY is -90 and -90 + 212 = 122 is
				// at most 210, so that row is skipped and the next is drawn at 122.
				if (rowY + (int)sprite.rect.height + 16 + 32 + 64 <= listTop)
				{
					rowY += (int)sprite.rect.height + 16 + 32 + 64;
				}
				else
				{
					Vector3 localPosition = this.m_aItems[nRows].m_Plate.transform.localPosition;
					localPosition.x = centerX;
					localPosition.y = rowY;
					this.m_aItems[nRows].m_Plate.transform.localPosition = localPosition;
					// Up to four layers: layer j shows sprite j tinted by the scanner colour of
					// material j, and unused layers are hidden so an earlier row's content does
					// not show.
					for (int j = 0; j < 4; j++)
					{
						if (j < itemDef.m_nLayers)
						{
							this.m_aItems[nRows].m_ItemLayers[j].GetComponent<SpriteRenderer>().color = GameMaster.s_Instance.GetScanner().GetMaterialColor(itemDef.m_aMaterials[j]);
							this.m_aItems[nRows].m_ItemLayers[j].GetComponent<SpriteRenderer>().sprite = itemDef.m_ahBoxes[j];
							localPosition.x = 0f;
							// Every layer is placed at half the first layer's height, so the
							// layers stack on one spot.
							localPosition.y = (int)sprite.rect.height * 0.5f;
							this.m_aItems[nRows].m_ItemLayers[j].transform.localPosition = localPosition;
							this.m_aItems[nRows].m_ItemLayers[j].GetComponent<SpriteRenderer>().enabled = true;
						}
						else
						{
							this.m_aItems[nRows].m_ItemLayers[j].GetComponent<SpriteRenderer>().enabled = false;
						}
					}
					this.m_aItems[nRows].m_NewBadge.GetComponent<SpriteRenderer>().enabled = entry.m_bIsNew;
					rowY += (int)sprite.rect.height + 8;
					if (itemDef.m_pszName != null)
					{
						localPosition.x = 0f;
						localPosition.y = (int)sprite.rect.height + 8;
						this.m_aItems[nRows].m_Description.GetComponent<Text>().text = itemDef.m_pszName;
						this.m_aItems[nRows].m_Description.GetComponent<Text>().color = color;
						this.m_aItems[nRows].m_Description.GetComponent<Text>().enabled = true;
						this.m_aItems[nRows].m_Description.transform.localPosition = localPosition;
					}
					else
					{
						this.m_aItems[nRows].m_Description.GetComponent<Text>().enabled = false;
					}
					rowY += 64;
					localPosition.x = 0f;
					localPosition.y = (int)sprite.rect.height + 8 + 64;
					this.m_aItems[nRows].m_Divider.transform.localPosition = localPosition;
					rowY += 40;
					this.m_aItems[nRows++].m_Plate.SetActive(true);
				}
			}
		}
		// Unused pool entries are hidden so rows from an earlier frame disappear.
		while (nRows < 10)
		{
			this.m_aItems[nRows++].m_Plate.SetActive(false);
		}
		// Rows past the view are not reached above, so their new allowed entries are found here.
		for (int k = 0; k < logBook.GetNumEntries(); k++)
		{
			bActive = bActive || (logBook.GetEntry(k).m_Type == eLogEntryType.LET_LEGAL && logBook.GetEntry(k).m_bIsNew);
		}
		this.m_NewLegal.SetActive(bActive);
		this.m_NewIllegal.SetActive(IngameMenu.s_Instance.GetNewIllegalItem());
	}

	public void ShowNewItems()
	{
		GameMaster instance = GameMaster.s_Instance;
		sGameDay currentSimGameDay = instance.GetCurrentSimGameDay();
		bool bNewItems = false;
		// Assessment levels take their item lists from Baggage, while other days use the current
		// day's counts for each of three groups.
		if (instance.isAssessmentLevel())
		{
			for (int i = 0; i < Baggage.GetAssessmentLevelIllegalItems(); i++)
			{
				// Illegal ids of 0 are skipped; the allowed list has no such check.
				if (Baggage.GetAssessmentLevelIllegalItemId(i) != 0)
				{
					sBaggageItemDefinition illegalItemDef = BaggageItem.GetIllegalItemDef(Baggage.GetAssessmentLevelIllegalItemId(i));
					// Any true result from AddEntry makes the page open below.
					if (instance.GetLogBook().AddEntry(illegalItemDef.m_Id, eLogEntryType.LET_ILLEGAL, illegalItemDef.m_ahBoxes[0]))
					{
						bNewItems = true;
					}
				}
			}
			for (int j = 0; j < Baggage.GetAssessmentLevelLegalItems(); j++)
			{
				sBaggageItemDefinition okItemDef = BaggageItem.GetOkItemDef(Baggage.GetAssessmentLevelLegalItemId(j));
				if (instance.GetLogBook().AddEntry(okItemDef.m_Id, eLogEntryType.LET_LEGAL, okItemDef.m_ahBoxes[0]))
				{
					bNewItems = true;
				}
			}
		}
		else
		{
			for (int k = 0; k < 3; k++)
			{
				for (int l = 0; l < currentSimGameDay.m_aMaxIllegalItems[k]; l++)
				{
					sBaggageItemDefinition illegalItemDef = BaggageItem.GetIllegalItemDef(Baggage.GetIllegalItemId(k, l));
					if (instance.GetLogBook().AddEntry(illegalItemDef.m_Id, eLogEntryType.LET_ILLEGAL, illegalItemDef.m_ahBoxes[0]))
					{
						bNewItems = true;
					}
				}
				for (int m = 0; m < currentSimGameDay.m_aMaxLegalItems[k]; m++)
				{
					sBaggageItemDefinition okItemDef = BaggageItem.GetOkItemDef(Baggage.GetLegalItemId(k, m));
					if (instance.GetLogBook().AddEntry(okItemDef.m_Id, eLogEntryType.LET_LEGAL, okItemDef.m_ahBoxes[0]))
					{
						bNewItems = true;
					}
				}
			}
		}
		if (bNewItems)
		{
			// The flag is assigned after SetOverlayPage, so it ends false here whatever that call
			// sets.
			instance.Pause(true);
			this.m_Manager.SetOverlayPage(SimLogBookMenu.s_Instance);
			this.m_bPauseOnExit = false;
		}
	}

	/// <summary>
	/// Fills the log book with the items of sim day (0, 0) without opening the page, ignoring
	/// AddEntry's result.
	/// </summary>
	public void AddDefaultItems()
	{
		GameMaster instance = GameMaster.s_Instance;
		sGameDay simGameDay = instance.GetSimGameDay(0, 0);
		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < simGameDay.m_aMaxIllegalItems[i]; j++)
			{
				sBaggageItemDefinition illegalItemDef = BaggageItem.GetIllegalItemDef(Baggage.GetIllegalItemId(i, j));
				instance.GetLogBook().AddEntry(illegalItemDef.m_Id, eLogEntryType.LET_ILLEGAL, illegalItemDef.m_ahBoxes[0]);
			}
			for (int k = 0; k < simGameDay.m_aMaxLegalItems[i]; k++)
			{
				sBaggageItemDefinition okItemDef = BaggageItem.GetOkItemDef(Baggage.GetLegalItemId(i, k));
				instance.GetLogBook().AddEntry(okItemDef.m_Id, eLogEntryType.LET_LEGAL, okItemDef.m_ahBoxes[0]);
			}
		}
	}

	public override void SetFade(float fFade)
	{
		// A fade of exactly 0 hides the plate instead of drawing it fully transparent.
		if (fFade != 0f)
		{
			Color color = this.m_FadePlate.GetComponent<SpriteRenderer>().color;
			color.a = fFade;
			this.m_FadePlate.GetComponent<SpriteRenderer>().color = color;
			this.m_FadePlate.SetActive(true);
		}
		else
		{
			this.m_FadePlate.SetActive(false);
		}
	}

	public override void SetWipeIn(float fTime)
	{
		Vector3 localPosition = this.m_Plate.transform.localPosition;
		// The plate's y is the view height times fTime, so 0 leaves it at 0 and 1 shifts it a full
		// view height; both wipes use the same formula.
		localPosition.y = GameMaster.s_Instance.GetViewHeight() * fTime;
		this.m_Plate.transform.localPosition = localPosition;
	}

	public override void SetWipeOut(float fTime)
	{
		Vector3 localPosition = this.m_Plate.transform.localPosition;
		localPosition.y = GameMaster.s_Instance.GetViewHeight() * fTime;
		this.m_Plate.transform.localPosition = localPosition;
	}
}
