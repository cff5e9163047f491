/*
 * Builds and runs the options overlay: a scrollable text panel (version, build, engine version and
 * user id) and buttons that toggle music and sound effects or close the page. OnInit creates and
 * hides every object once, and OnPageEnter refreshes the text and button labels and resets
 * scrolling each time the page opens. OnTouch turns finger moves inside the plate into offsets in
 * m_ScrollTop. OnTick turns the same drag into an averaged speed and, after release, coasts and
 * damps it. SetFade and SetWipeIn/SetWipeOut drive the transition by dimming the backdrop and
 * shifting the whole plate.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class OptionsMenu : MenuPage 
{
	/// <summary>
	/// Lazily created single instance, built with new rather than attached to a GameObject; every
	/// caller of GetInstance shares it.
	/// </summary>
	public static OptionsMenu s_Instance = null;
	
	public static OptionsMenu GetInstance()
	{
		if( s_Instance == null )
		{
			s_Instance = new OptionsMenu();
		}
		
		return( s_Instance );
	}
	
	private GameObject		m_Bg = null;
	private GameObject		m_Header = null;
	private GameObject		m_Title = null;
	private GameObject		m_PlateHeader = null;
	private GameObject		m_PlateBody = null;
	private GameObject		m_PlateFooter = null;
	private GameObject		m_FadeBarTop = null;
	private GameObject		m_FadeBarBottom = null;
	private GameObject		m_Message = null;
	private GameObject		m_BlockBarTop = null;
	private GameObject		m_BlockBarBottom = null;
	
	/// <summary>
	/// Vertical bounds of the scroll window: touches start a drag only between these, and block
	/// bars cover everything outside them.
	/// </summary>
	private int				m_PlateTop = 0;
	private int				m_PlateBottom = 0;
	
	private string			m_szAppVersion = "";
	
	/// <summary>
	/// Scroll offset added to the message's y; clamped to the range m_MaxScroll..0, so 0 shows the
	/// top of the text.
	/// </summary>
	private float			m_ScrollTop = 0.0f;
	private float			m_ScrollSpeed = 0.0f;
	/// <summary>
	/// Ring buffer of the last 8 per-tick drag speeds, averaged in OnTick; m_nSamples counts valid
	/// entries and m_iSampleIndex is the next slot.
	/// </summary>
	private float[]			m_aScrollSpeedAcc = new float[ 8 ];
	private int				m_nSamples = 0;
	private int				m_iSampleIndex = 0;
	private int				m_MaxScroll = 0;
	
	/// <summary>
	/// Despite its name, m_StartDragY holds the finger's latest y, updated on every move;
	/// m_LastTickDragY is its value at the previous tick, so the two differ by the distance moved
	/// during one tick.
	/// </summary>
	private int				m_StartDragY = 0;
	private int				m_LastTickDragY = 0;
	private bool			m_bDrag = false;
	
	private Color			m_BlackHalfOpaque = new Color( 0.0f, 0.0f, 0.0f, 0.5f );
	private Color			m_WhiteHalfOpaque = new Color( 1.0f, 1.0f, 1.0f, 0.5f );
	private Color			m_White = new Color( 1.0f, 1.0f, 1.0f, 1.0f );
	
	private enum eItemID
	{
		IID_MUSIC,
		IID_SOUND,
		IID_CLOSE,
	};
	
	private MenuButtonItem	m_pMusicButton = null;
	private MenuButtonItem	m_pSoundButton = null;

	/// <summary>
	/// Resets all drag and inertia state so every visit starts unscrolled and motionless, then
	/// fills in the text and button labels before the base page logic runs.
	/// </summary>
	public override void OnPageEnter( MenuPage pParent )
	{
		m_bDrag = false;
		m_StartDragY = 0;
		m_LastTickDragY = 0;
		m_nSamples = 0;
		m_iSampleIndex = 0;
		// Lets the text scroll at most 500 units past its rest position.
		m_MaxScroll = -500;
		m_ScrollTop = 0;
		m_ScrollSpeed = 0;
		// updates the text
		m_Message.GetComponent< Text >().text = string.Format( "\nAIRPORT SCANNER\n{0} ({1})\n\nCopyright 2012 - 2016\nCyvinia Company LLC\n\nProducer/Concept\nRobin Vale\n\nGame Design/Art/Audio\nChris Mercer\n\nProgramming\nMorgan Fisk\n\nMusic\nDana Mercer\n\nSpecial Thanks to:\nCasey Lund\n\nhttps://www.airportscanner.example/terms-and-privacy/\n\nThis program was created using Unity {2}. Portions of this program: Copyright 2005-2016 Unity Technologies.\n\n\nUID: {3}",
GameMaster.s_szAppVersion,
GameMaster.s_AppBuildNumber,
Application.unityVersion, Analytics.getInstance().getUserId() );
		
		// Labels are rebuilt from Settings on every entry, so they match values that changed
		// elsewhere while the page was closed.
		m_pMusicButton.SetText( 0, 14, GameMaster.s_Instance.m_BigFont, m_BlackHalfOpaque, string.Format( "MUSIC: {0}", Settings.s_Instance.GetMusicOn() ? "ON" : "OFF" ) );
		m_pSoundButton.SetText( 0, 14, GameMaster.s_Instance.m_BigFont, m_BlackHalfOpaque, string.Format( "SOUND FX: {0}", Settings.s_Instance.GetSoundOn() ? "ON" : "OFF" ) );
		
		base.OnPageEnter( pParent );
	}
	
	public override bool OnInit()
	{
		// A right shift by 1 halves the view size, giving the screen centre used to place most
		// objects.
		int width_div_2 = ( GameMaster.s_Instance.GetViewWidth() >> 1 );
		int height_div_2 = ( GameMaster.s_Instance.GetViewHeight() >> 1 );
		
		// calculate positions
		m_PlateTop = 128;
		// Reserves the bottom 260 units of the view for the two large buttons placed at 96 and 192
		// above the bottom.
		m_PlateBottom = GameMaster.s_Instance.GetViewHeight() - 260;
		
		Vector3 vPos = new Vector3();
		
		
		// fake fade
		m_FadePlate = new GameObject( "FadePlate" );
		m_FadePlate.transform.SetParent( m_Manager.GetMenuParent().transform, false );
		vPos.x = width_div_2;
		vPos.y = height_div_2;
		m_FadePlate.transform.localPosition = vPos;
		vPos.x = GameMaster.s_Instance.GetViewWidth();
		vPos.y = GameMaster.s_Instance.GetViewHeight();
		m_FadePlate.transform.localScale = vPos;
		m_FadePlate.AddComponent< SpriteRenderer>();
		m_FadePlate.GetComponent< SpriteRenderer >().sprite = GameMaster.s_Instance.m_aGenBoxes[ ( int )GameMaster.SPRITE_BOXES.SB_WHITE_CENTRE ];
		m_FadePlate.GetComponent< SpriteRenderer >().flipY = true;
		m_FadePlate.GetComponent< SpriteRenderer >().sortingOrder = 1899;
		// This alpha only holds until SetFade overwrites it with the fade value.
		m_FadePlate.GetComponent< SpriteRenderer >().color = new Color( 0.0f, 0.0f, 0.0f, 0.5f );
				
		
		// plate
		m_Plate = new GameObject( "OptionsMenu" );
		m_Plate.AddComponent< Canvas >();
		m_Plate.transform.SetParent( m_Manager.GetMenuParent().transform, false );
		m_Plate.transform.localPosition = s_vZero;
		m_Plate.transform.localScale = s_vOne;
		// overrideSorting makes the canvas use its own sortingOrder instead of inheriting one from
		// a parent canvas.
		m_Plate.GetComponent< Canvas >().overrideSorting = true;
		m_Plate.GetComponent< Canvas >().sortingOrder = 1990;
		
		// header
		m_Header = new GameObject( "Header" );
		m_Header.AddComponent< SpriteRenderer >();
		m_Header.GetComponent< SpriteRenderer >().flipY = true;
		m_Header.GetComponent< SpriteRenderer >().sortingOrder = 1920;
		m_Header.GetComponent< SpriteRenderer >().sprite = Resources.Load< Sprite >( "Sprites/menu/menu_header" );
		m_Header.transform.SetParent( m_Plate.transform, false );
		vPos = m_Header.transform.localPosition;
		vPos.x = width_div_2;
		// Centring at half the sprite height puts the header's top edge at y 0.
		vPos.y = m_Header.GetComponent< SpriteRenderer >().sprite.rect.height * 0.5f;
		m_Header.transform.localPosition = vPos;
		
		// background
		m_Bg = new GameObject( "Bg" );
		m_Bg.AddComponent< SpriteRenderer >();
		m_Bg.GetComponent< SpriteRenderer >().sprite = Resources.Load< Sprite >( "Sprites/menu/menu_xrayshop_backdrop" );
		m_Bg.GetComponent< SpriteRenderer >().flipY = true;
		m_Bg.GetComponent< SpriteRenderer >().sortingOrder = 1900;
		m_Bg.transform.SetParent( m_Plate.transform, false );
		vPos = m_Bg.transform.localPosition;
		vPos.x = width_div_2;
		vPos.y = height_div_2 + m_Header.GetComponent< SpriteRenderer >().sprite.rect.height * 0.5f;
		m_Bg.transform.localPosition = vPos;
		vPos.x = vPos.z = 1.0f;
		// Stretches the backdrop vertically to fill the view below the header. For example, with a
		// view height of 1136, a header of 100 and a 512-unit sprite, the scale is 1036 / 512 ≈
		// 2.02.
		vPos.y = ( GameMaster.s_Instance.GetViewHeight() - m_Header.GetComponent< SpriteRenderer >().sprite.rect.height ) / m_Bg.GetComponent< SpriteRenderer >().sprite.rect.height;
		m_Bg.transform.localScale = vPos;
		
		// block the background scrolling to top
		m_BlockBarBottom = new GameObject( "BlockBarBottom" );
		m_BlockBarBottom.AddComponent< SpriteRenderer >();
		// Reuses the backdrop sprite so the bars look like the backdrop. At sortingOrder 1919 they
		// draw above the message (1915), hiding text scrolled outside the plate.
		m_BlockBarBottom.GetComponent< SpriteRenderer >().sprite = m_Bg.GetComponent< SpriteRenderer >().sprite;
		m_BlockBarBottom.GetComponent< SpriteRenderer >().flipY = true;
		m_BlockBarBottom.GetComponent< SpriteRenderer >().sortingOrder = 1919;
		m_BlockBarBottom.transform.SetParent( m_Plate.transform, false );
		vPos = m_BlockBarBottom.transform.localPosition;
		vPos.x = width_div_2;
		vPos.y = ( GameMaster.s_Instance.GetViewHeight() + m_PlateBottom ) * 0.5f;
		m_BlockBarBottom.transform.localPosition = vPos;
		vPos.x = vPos.z = 1.0f;
		// Covers from m_PlateBottom to the bottom of the view. For example, with a view height of
		// 1136, the plate bottom is 876, the bar is 260 tall and its centre is at 1006.
		vPos.y = ( GameMaster.s_Instance.GetViewHeight() - m_PlateBottom ) / m_BlockBarBottom.GetComponent< SpriteRenderer >().sprite.rect.height;
		m_BlockBarBottom.transform.localScale = vPos;

		m_BlockBarTop = new GameObject( "BlockBarTop" );
		m_BlockBarTop.AddComponent< SpriteRenderer >();
		m_BlockBarTop.GetComponent< SpriteRenderer >().sprite = m_Bg.GetComponent< SpriteRenderer >().sprite;
		m_BlockBarTop.GetComponent< SpriteRenderer >().flipY = true;
		m_BlockBarTop.GetComponent< SpriteRenderer >().sortingOrder = 1919;
		m_BlockBarTop.transform.SetParent( m_Plate.transform, false );
		vPos = m_BlockBarTop.transform.localPosition;
		vPos.x = width_div_2;
		vPos.y = m_PlateTop * 0.5f;
		m_BlockBarTop.transform.localPosition = vPos;
		vPos.x = vPos.z = 1.0f;
		// Covers the band from 0 to m_PlateTop (128 tall), scaling the sprite by its own height.
		vPos.y = m_PlateTop / m_BlockBarTop.GetComponent< SpriteRenderer >().sprite.rect.height;
		m_BlockBarTop.transform.localScale = vPos;
		
		
		// title
		m_Title = new GameObject( "Title" );
		m_Title.AddComponent< Text >();
		m_Title.GetComponent< Text >().font = GameMaster.s_Instance.m_BigFont;
		m_Title.GetComponent< Text >().horizontalOverflow = HorizontalWrapMode.Overflow;
		m_Title.GetComponent< Text >().fontSize = 40;
		m_Title.GetComponent< Text >().alignment = TextAnchor.UpperCenter;
		vPos = m_Title.GetComponent< Text >().rectTransform.pivot;
		vPos.y = 1.0f;
		// A pivot y of 1 anchors the text rect by its top edge, so the position set next is where
		// the first line starts.
		m_Title.GetComponent< Text >().rectTransform.pivot = vPos;
		m_Title.transform.SetParent( m_Plate.transform, false );
		vPos = m_Title.transform.localPosition;
		vPos.x = width_div_2;
		vPos.y = 26;
		m_Title.transform.localPosition = vPos;
		vPos.x = vPos.z = 1.0f;
		// A negative y scale mirrors the text vertically, in step with the flipY set on the
		// sprites in this layout.
		vPos.y = -1.0f;
		m_Title.transform.localScale = vPos;
		m_Title.GetComponent< Text >().text = "OPTIONS";

		
		// header border
		m_PlateHeader = new GameObject( "PlateHeader" );
		m_PlateHeader.AddComponent< SpriteRenderer >();
		m_PlateHeader.GetComponent< SpriteRenderer >().flipY = true;
		m_PlateHeader.GetComponent< SpriteRenderer >().sortingOrder = 1910;
		m_PlateHeader.GetComponent< SpriteRenderer >().sprite = Resources.Load< Sprite >( "Sprites/menu/menu_border_t" );
		m_PlateHeader.transform.SetParent( m_Plate.transform, false );
		vPos = m_PlateHeader.transform.localPosition;
		vPos.x = width_div_2;
		// Sits just inside the top of the plate, with its top edge at m_PlateTop; the footer
		// mirrors this at m_PlateBottom.
		vPos.y = m_PlateTop + m_PlateHeader.GetComponent< SpriteRenderer >().sprite.rect.height * 0.5f;
		m_PlateHeader.transform.localPosition = vPos;
		
		// footer border
		m_PlateFooter = new GameObject( "PlateFooter" );
		m_PlateFooter.AddComponent< SpriteRenderer >();
		m_PlateFooter.GetComponent< SpriteRenderer >().flipY = true;
		m_PlateFooter.GetComponent< SpriteRenderer >().sortingOrder = 1910;
		m_PlateFooter.GetComponent< SpriteRenderer >().sprite = Resources.Load< Sprite >( "Sprites/menu/menu_border_b" );
		m_PlateFooter.transform.SetParent( m_Plate.transform, false );
		vPos = m_PlateFooter.transform.localPosition;
		vPos.x = width_div_2;
		vPos.y = m_PlateBottom - m_PlateFooter.GetComponent< SpriteRenderer >().sprite.rect.height * 0.5f;
		m_PlateFooter.transform.localPosition = vPos;
		
		// body
		m_PlateBody = new GameObject( "PlateBody" );
		m_PlateBody.AddComponent< SpriteRenderer >();
		m_PlateBody.GetComponent< SpriteRenderer >().flipY = true;
		m_PlateBody.GetComponent< SpriteRenderer >().sortingOrder = 1910;
		m_PlateBody.GetComponent< SpriteRenderer >().sprite = Resources.Load< Sprite >( "Sprites/menu/menu_border_m" );
		m_PlateBody.transform.SetParent( m_Plate.transform, false );
		vPos = m_PlateBody.transform.localPosition;
		vPos.x = width_div_2;
		vPos.y = m_PlateTop + ( m_PlateBottom - m_PlateTop ) * 0.5f;
		m_PlateBody.transform.localPosition = vPos;
		vPos.x = vPos.z = 1.0f;
		// Stretches the middle piece over the height left between the header and footer borders,
		// so the three pieces together span m_PlateTop..m_PlateBottom.
		vPos.y = ( m_PlateBottom - m_PlateTop - m_PlateHeader.GetComponent< SpriteRenderer >().sprite.rect.height - m_PlateFooter.GetComponent< SpriteRenderer >().sprite.rect.height ) / m_PlateBody.GetComponent< SpriteRenderer >().sprite.rect.height;
		m_PlateBody.transform.localScale = vPos;
		
		// fade bars
		m_FadeBarBottom = new GameObject( "FadeBarFooter" );
		m_FadeBarBottom.AddComponent< SpriteRenderer >();
		m_FadeBarBottom.GetComponent< SpriteRenderer >().sortingOrder = 1920;
		m_FadeBarBottom.GetComponent< SpriteRenderer >().sprite = Resources.Load< Sprite >( "Sprites/menu/menu_logbook_fade" );
		m_FadeBarBottom.transform.SetParent( m_Plate.transform, false );
		vPos = m_FadeBarBottom.transform.localPosition;
		vPos.x = width_div_2;
		// Placed 4 units inside the plate's bottom edge; the top bar is placed 4 units inside the
		// top edge.
		vPos.y = m_PlateBottom - m_FadeBarBottom.GetComponent< SpriteRenderer >().sprite.rect.height * 0.5f - 4;
		m_FadeBarBottom.transform.localPosition = vPos;
		vPos.y = vPos.z = 1.0f;
		// Scales the bar horizontally to a fixed width of 540 units, whatever the sprite's width.
		vPos.x = 540.0f / m_FadeBarBottom.GetComponent< SpriteRenderer >().sprite.rect.width;
		m_FadeBarBottom.transform.localScale = vPos;
		
		m_FadeBarTop = new GameObject( "FadeBarTop" );
		m_FadeBarTop.AddComponent< SpriteRenderer >();
		m_FadeBarTop.GetComponent< SpriteRenderer >().flipY = true;
		m_FadeBarTop.GetComponent< SpriteRenderer >().sortingOrder = 1920;
		// Same sprite as the bottom bar, but with flipY set so its gradient points the other way.
		m_FadeBarTop.GetComponent< SpriteRenderer >().sprite = m_FadeBarBottom.GetComponent< SpriteRenderer >().sprite;
		m_FadeBarTop.transform.SetParent( m_Plate.transform, false );
		vPos = m_FadeBarTop.transform.localPosition;
		vPos.x = width_div_2;
		vPos.y = m_PlateTop + m_FadeBarBottom.GetComponent< SpriteRenderer >().sprite.rect.height * 0.5f + 4;
		m_FadeBarTop.transform.localPosition = vPos;
		vPos.y = vPos.z = 1.0f;
		vPos.x = 540.0f / m_FadeBarTop.GetComponent< SpriteRenderer >().sprite.rect.width;
		m_FadeBarTop.transform.localScale = vPos;
		
		m_Message = new GameObject( "Message" );
		m_Message.AddComponent< Canvas >();
		m_Message.GetComponent< Canvas >().overrideSorting = true;
		// The message has its own canvas, so it can sort at 1915: above the plate borders (1910)
		// and below the block bars (1919).
		m_Message.GetComponent< Canvas >().sortingOrder = 1915;
		m_Message.GetComponent< Canvas >().overrideSorting = true;
		m_Message.AddComponent< Text >();
		m_Message.GetComponent< Text >().font = GameMaster.s_Instance.m_SmallFont;
		m_Message.GetComponent< Text >().horizontalOverflow = HorizontalWrapMode.Wrap;
		m_Message.GetComponent< Text >().verticalOverflow = VerticalWrapMode.Overflow;
		m_Message.GetComponent< Text >().fontSize = 28;
		m_Message.GetComponent< Text >().supportRichText = true;
		m_Message.GetComponent< Text >().color = new Color( 0.0f, 0.0f, 0.0f, 1.0f );
		m_Message.GetComponent< Text >().alignment = TextAnchor.UpperCenter;
		vPos = m_Message.GetComponent< Text >().rectTransform.pivot;
		vPos.y = 1.0f;
		m_Message.GetComponent< Text >().rectTransform.pivot = vPos;
		// Fixes the width at 400 so long lines wrap; vertical overflow lets the text grow past the
		// rect, which is why it needs scrolling.
		m_Message.GetComponent< Text >().rectTransform.SetSizeWithCurrentAnchors( RectTransform.Axis.Horizontal, 400.0f );
		m_Message.transform.SetParent( m_Plate.transform, false );
		vPos = m_Message.transform.localPosition;
		vPos.x = width_div_2;
		// Rest position of the text; OnTick recomputes the same value plus m_ScrollTop every
		// frame.
		vPos.y = m_PlateTop + 24;
		m_Message.transform.localPosition = vPos;
		vPos.x = vPos.z = 1.0f;
		vPos.y = -1.0f;
		m_Message.transform.localScale = vPos;
		m_Message.GetComponent< Canvas >().overrideSorting = true;
		
		// The first argument is the id that OnTouchEnd later receives; the close button sits 272
		// units right of centre near the top.
		MenuItemBaseData closeData = new MenuItemBaseData( ( int )eItemID.IID_CLOSE, "menu/menu_closebutton", m_White, false, width_div_2 + 272, 48, 0, 0, 160, 1950 );
		
		int nYPos = GameMaster.s_Instance.GetViewHeight() - 96;
		MenuItemBaseData musicBack = new MenuItemBaseData( ( int )eItemID.IID_MUSIC, "menu/menu_button_l", m_White, false, width_div_2, nYPos, 0, 0, 161, 1950 );
		
		// The sound button sits one 96-unit step above the music button.
		nYPos -= 96;
		MenuItemBaseData soundBack = new MenuItemBaseData( (int )eItemID.IID_SOUND, "menu/menu_button_l", m_White, false, width_div_2, nYPos, 0, 0, 162, 1950 );
		
		// The close button needs no later access, so its returned item is not stored.
		AddMenuItem( new MenuButtonItem(), closeData );
		
		m_pMusicButton = AddMenuItem( new MenuButtonItem(), musicBack );
		m_pMusicButton.SetTextShadow( 0, 2, m_WhiteHalfOpaque );
		
		m_pSoundButton = AddMenuItem( new MenuButtonItem(), soundBack );
		m_pSoundButton.SetTextShadow( 0, 2, m_WhiteHalfOpaque );
		
		// hide plate
		m_Plate.SetActive( false );
		// Both roots start hidden; the page is shown only when activated through the manager.
		m_FadePlate.SetActive( false );
		
		return( true );
	}
	
	/// <summary>
	/// Receives the id of the released button, matching the ids passed in OnInit.
	/// </summary>
	public override void OnTouchEnd( int buttonID )
	{
		switch( buttonID )
		{
			case ( int )eItemID.IID_MUSIC:
				// Music is started or stopped right away to match the new setting. The label is
				// refreshed and the setting saved after the toggle, so both reflect the new value.
				Settings.s_Instance.SetMusicOn( !Settings.s_Instance.GetMusicOn() );

				if( Settings.s_Instance.GetMusicOn() == true )
				{
					GameMaster.s_Instance.StartMusic();
				}
				else
				{
					GameMaster.s_Instance.StopMusic();
				}
				m_pMusicButton.SetText( 0, 14, GameMaster.s_Instance.m_BigFont, m_BlackHalfOpaque, string.Format( "MUSIC: {0}", Settings.s_Instance.GetMusicOn() ? "ON" : "OFF" ) );
				Settings.s_Instance.Save();
				
				break;
				
			case ( int )eItemID.IID_SOUND:
				// Sound effects only flip the stored flag; no playback is changed here.
				Settings.s_Instance.SetSoundOn( !Settings.s_Instance.GetSoundOn() );
				m_pSoundButton.SetText( 0, 14, GameMaster.s_Instance.m_BigFont, m_BlackHalfOpaque, string.Format( "SOUND FX: {0}", Settings.s_Instance.GetSoundOn() ? "ON" : "OFF" ) );
				Settings.s_Instance.Save();
				break;
				
			case ( int )eItemID.IID_CLOSE:
				// Closes this overlay through the manager with no transition effect.
				m_Manager.ClearOverlayPage( eOverlayPageFX.FX_NONE );
				break;
		}
	}
	
	public override void OnTouch( float fTimeStep, List< TouchEvent > rTouch )
	{
		// The base call runs first because it decides m_bItemHit. Scrolling is only handled when
		// no menu item took the touch.
		base.OnTouch( fTimeStep, rTouch );
		
		if( m_bItemHit == false )
		{
			int count = rTouch.Count;
			for( int n = 0; n < count; n++ )
			{
				TouchEvent evt = rTouch[ n ];
				
				// A drag can only start with a touch that begins inside the plate band. Starting
				// one discards old speed samples so the previous fling does not leak into the new
				// average.
				if( evt.m_event == eTouchEvent.TE_BEGIN &&
					evt.m_pos.y >= m_PlateTop && evt.m_pos.y <= m_PlateBottom )
				{
					m_StartDragY = ( int )evt.m_pos.y;
					m_LastTickDragY = m_StartDragY;
					m_bDrag = true;
					
					m_nSamples = 0;
					m_iSampleIndex = 0;
					m_ScrollSpeed = 0.0f;
				}
				
				if( m_bDrag == true )
				{
					// Each move adds its change in y since the last event. For example, from 400
					// to 410 gives m_ScrollTop += 10, clamped to the range m_MaxScroll..0.
					if( evt.m_event == eTouchEvent.TE_MOVE ||
					    evt.m_event == eTouchEvent.TE_END )
					{
						int yDelta = ( int )evt.m_pos.y - m_StartDragY;
						m_StartDragY = ( int )evt.m_pos.y;
						
						m_ScrollTop += yDelta;
						
						if( m_ScrollTop > 0.0f )
						{
							m_ScrollTop = 0.0f;
						}
						
						if( m_ScrollTop < m_MaxScroll )
						{
							m_ScrollTop = m_MaxScroll;
						}
					}
				}
				
				// An end event applies its last delta above before the drag is cleared here, so
				// the final finger position is not lost.
				if( evt.m_event == eTouchEvent.TE_CANCEL ||
				    evt.m_event == eTouchEvent.TE_END )
				{
					m_bDrag = false;
				}
			}
		}
	}
	
	/// <summary>
	/// While dragging, OnTick only samples speed, because OnTouch moves the text. After release, it
	/// applies and damps the averaged speed. Either way it then repositions the message.
	/// </summary>
	public override void OnTick( float fTimeStep )
	{
		// calculate scroll velocity
		if( m_bDrag == false )
		{
			m_ScrollTop += ( m_ScrollSpeed * fTimeStep );
			
			if( m_ScrollTop > 0.0f )
			{
				m_ScrollTop = 0.0f;
			}
			
			if( m_ScrollTop < m_MaxScroll )
			{
				m_ScrollTop = m_MaxScroll;
			}
			
			// Damps the coasting speed by 5% per tick. For example, 300 becomes 285, then about
			// 271.
			m_ScrollSpeed *= 0.95f;
		}
		else
		{
			// Speed in units per second since the last tick. For example, a 6-unit move in 0.02 s
			// gives 300.
			m_aScrollSpeedAcc[ m_iSampleIndex ] = ( m_StartDragY - m_LastTickDragY ) / fTimeStep;
			// Masking with 7 wraps the index from 7 back to 0, because the buffer holds exactly 8
			// entries.
			m_iSampleIndex = ( m_iSampleIndex + 1 ) & 7;
			if( m_nSamples < 8 )
			{
				m_nSamples++;
			}
			
			m_ScrollSpeed = 0.0f;
			
			int count = m_nSamples;
			for( int n = 0; n < count; n++ )
			{
				m_ScrollSpeed += m_aScrollSpeedAcc[ n ];
			}
			
			// m_nSamples is at least 1 here because it was just incremented, so this averages only
			// the filled slots.
			m_ScrollSpeed /= m_nSamples;
			
			m_LastTickDragY = m_StartDragY;
		}
		
		Vector3 pos = m_Message.transform.localPosition;
		// Adds the scroll offset to the rest position set in OnInit.
		pos.y = m_PlateTop + 24 + m_ScrollTop;
		m_Message.transform.localPosition = pos;
		
		base.OnTick( fTimeStep );
	}
	
	public override void SetFade( float fFade )
	{
		// The fade value becomes the dim plate's alpha. A fade of exactly zero hides the plate
		// instead of drawing it fully transparent.
		if( fFade != 0.0f )
		{
			Color cCol = m_FadePlate.GetComponent< SpriteRenderer >().color;
			cCol.a = fFade;
			m_FadePlate.GetComponent< SpriteRenderer >().color = cCol;	
			
			m_FadePlate.SetActive( true );
		}
		else
		{
			m_FadePlate.SetActive( false );
		}
	}
	
	/// <summary>
	/// Offsets the plate by fTime times the view height. For example, with a height of 1136, fTime
	/// 0.5 gives 568, and 0 puts it at rest.
	/// </summary>
	public override void SetWipeIn( float fTime )
	{
		Vector3 vPos = m_Plate.transform.localPosition;
		
		vPos.y = GameMaster.s_Instance.GetViewHeight() * fTime;
		
		m_Plate.transform.localPosition = vPos;
	}
	
	public override void SetWipeOut( float fTime )
	{
		Vector3 vPos = m_Plate.transform.localPosition;
		
		vPos.y = GameMaster.s_Instance.GetViewHeight() * fTime;
		
		m_Plate.transform.localPosition = vPos;
	}
}
