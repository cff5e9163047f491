/*
 * Modal message box for the menu system, reached through a lazily created singleton. OnInit builds
 * a dimming full-screen fade plate, a 400-unit-tall plate framed by header, body and footer
 * sprites, a text block and OK/Cancel buttons, then hides them. Show fills in the text and
 * buttons, stores a callback and hands the page to the menu manager. When a button touch ends,
 * OnTouchEnd reports the button id to the callback and then clears the page. SetFade and the wipe
 * methods drive the dimming and the vertical slide of the plate.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageBox : MenuPage
{
    public static MessageBox s_Instance = null;

    public delegate void MessageBoxResult(int iButton);

    private GameObject 		m_Message;
    private GameObject 		m_PlateHeader;
    private GameObject 		m_PlateFooter;
    private GameObject 		m_PlateBody;
    private MenuButtonItem 	m_OkButton;
    private MenuButtonItem 	m_CancelButton;
    /// <summary>
    /// Replaced on every Show call, so passing no callback also drops the previous one.
    /// </summary>
    private MessageBoxResult 	m_Callback            = null;
    /// <summary>
    /// Vertical edges of the plate, kept so Show can place the buttons 56 units inside the bottom
    /// edge.
    /// </summary>
    private int         	m_PlateTop;
    private int         	m_PlateBottom;

    public static MessageBox GetInstance()
    {
        if (s_Instance == null)
        {
            s_Instance = new MessageBox();
        }

        return (s_Instance);
    }

    public override bool OnInit()
    {
        // Half the view size gives the screen centre, which all pieces are positioned around.
        int   iX         = GameMaster.s_Instance.GetViewWidth() >> 1;
        int   iY         = GameMaster.s_Instance.GetViewHeight() >> 1;

        // The plate spans 200 units either side of the centre, 400 in total.
        m_PlateTop    = iY - 200;
        m_PlateBottom = iY + 200;


        Vector3 v;
        v = new Vector3();

        m_FadePlate = new GameObject("FadePlate");
        m_FadePlate.transform.SetParent(m_Manager.GetMenuParent().transform, false);
        m_FadePlate.transform.localPosition = new Vector3(iX, iY, v.z);

        v.x = GameMaster.s_Instance.GetViewWidth();
        v.y = GameMaster.s_Instance.GetViewHeight();

        // Scaling the white centre sprite by the full view size stretches it over the whole
        // screen; sorting 6000 keeps it under the plate's 6010+ layers.
        m_FadePlate.transform.localScale = v;
        m_FadePlate.AddComponent<SpriteRenderer>();
        m_FadePlate.GetComponent<SpriteRenderer>().sprite = GameMaster.s_Instance.m_aGenBoxes[(int)GameMaster.SPRITE_BOXES.SB_WHITE_CENTRE];
        m_FadePlate.GetComponent<SpriteRenderer>().flipY = true;
        m_FadePlate.GetComponent<SpriteRenderer>().sortingOrder = 6000;
        m_FadePlate.GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0.5f);

        //
        // Plate
        //
        m_Plate = new GameObject("MessageBox");
        m_Plate.AddComponent<Canvas>();
        m_Plate.transform.SetParent(m_Manager.GetMenuParent().transform, false);
        m_Plate.transform.localPosition = s_vZero;
        m_Plate.transform.localScale = s_vOne;
        // Overriding sorting lets this canvas draw at 6100 regardless of its parent's order.
        m_Plate.GetComponent<Canvas>().overrideSorting = true;
        m_Plate.GetComponent<Canvas>().sortingOrder = 6100;

        //
        // Plate Header
        //
        m_PlateHeader = new GameObject("PlateHeader");
        m_PlateHeader.AddComponent<SpriteRenderer>();
        m_PlateHeader.GetComponent<SpriteRenderer>().flipY = true;
        m_PlateHeader.GetComponent<SpriteRenderer>().sortingOrder = 6010;
        m_PlateHeader.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/menu/menu_border_t", typeof(Sprite)) as Sprite;
        m_PlateHeader.transform.SetParent(m_Plate.transform, false);

        v = m_PlateHeader.transform.localPosition;
        v.x = iX;
        // Offsetting by half the sprite height puts the header's edge on the plate top instead of
        // its centre.
        v.y = m_PlateTop + m_PlateHeader.GetComponent<SpriteRenderer>().sprite.rect.height * 0.5f;
        m_PlateHeader.transform.localPosition = v;


        //
        // Plate Footer
        //
        m_PlateFooter = new GameObject("PlateFooter");
        m_PlateFooter.AddComponent<SpriteRenderer>();
        m_PlateFooter.GetComponent<SpriteRenderer>().flipY = true;
        m_PlateFooter.GetComponent<SpriteRenderer>().sortingOrder = 6010;
        m_PlateFooter.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/menu/menu_border_b", typeof(Sprite)) as Sprite;
        m_PlateFooter.transform.SetParent(m_Plate.transform, false);

        v = m_PlateFooter.transform.localPosition;
        v.x = iX;
        // Subtracting half the footer height keeps the footer inside the plate bottom.
        v.y = m_PlateBottom - m_PlateFooter.GetComponent<SpriteRenderer>().sprite.rect.height * 0.5f;
        m_PlateFooter.transform.localPosition = v;


        //
        // Plate Body
        //
        m_PlateBody = new GameObject("PlateBody");
        m_PlateBody.AddComponent<SpriteRenderer>();
        m_PlateBody.GetComponent<SpriteRenderer>().flipY = true;
        m_PlateBody.GetComponent<SpriteRenderer>().sortingOrder = 6010;
        m_PlateBody.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/menu/menu_border_m", typeof(Sprite)) as Sprite;
        m_PlateBody.transform.SetParent(m_Plate.transform, false);
        v = m_PlateBody.transform.localPosition;
        v.x = iX;
        v.y = m_PlateTop + (m_PlateBottom - m_PlateTop) * 0.5f;
        m_PlateBody.transform.localPosition = v;
        v.x = v.z = 1.0f;
        // Stretches the body to fill the gap between header and footer: with a 50-unit header,
        // 50-unit footer and 100-unit body sprite, scale is (400 - 50 - 50) / 100 = 3.
        v.y = ((m_PlateBottom - m_PlateTop) - m_PlateHeader.GetComponent<SpriteRenderer>().sprite.rect.height - m_PlateFooter.GetComponent<SpriteRenderer>().sprite.rect.height) / m_PlateBody.GetComponent<SpriteRenderer>().sprite.rect.height;
        m_PlateBody.transform.localScale = v;

        //
        // Message
        //
        m_Message = new GameObject("Message");
        m_Message.AddComponent<Text>();
        m_Message.GetComponent<Text>().font = GameMaster.s_Instance.m_SmallFont;
        m_Message.GetComponent<Text>().horizontalOverflow = HorizontalWrapMode.Wrap;
        m_Message.GetComponent<Text>().verticalOverflow = VerticalWrapMode.Overflow;
        m_Message.GetComponent<Text>().fontSize = 28;
        m_Message.GetComponent<Text>().supportRichText = true;
        m_Message.GetComponent<Text>().color = s_Black;
        m_Message.GetComponent<Text>().alignment = TextAnchor.UpperCenter;
        v = m_Message.GetComponent<Text>().rectTransform.pivot;
        // A top pivot makes the text grow downward from its position as lines wrap.
        v.y = 1;
        m_Message.GetComponent<Text>().rectTransform.pivot = v;
        m_Message.GetComponent<Text>().rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, 480);

        m_Message.transform.SetParent(m_Plate.transform, false);
        v = m_Message.transform.localPosition;
        v.x = iX;
        v.y = m_PlateTop + 24;
        m_Message.transform.localPosition = v;
        v.x = v.z = 1.0f;
        // A negative y scale mirrors the text vertically, matching the flipY setting on the plate
        // sprites.
        v.y = -1.0f;
        m_Message.transform.localScale = v;

        // Show replaces this text before the box is displayed.
        m_Message.GetComponent<Text>().text = string.Format("<size=40>{0}</size>\n\n{1}", "TEST MESSAGE", "This is a test message created just to test the MessageBox functionallity. Nothing else.");


        // OK is built with 1 and Cancel with 0 as the first value; they sit 120 units left and
        // right of centre.
        MenuItemBaseData oMIBD  = new MenuItemBaseData(1, 
                                              "menu/menu_carreermissionbutton", 
                                              s_White, 
                                              false,
                                              iX - 120, 
                                              m_PlateBottom - 56, 
                                              0, 
                                              64, 
                                              0,
                                              6050);
        MenuItemBaseData oMIBD2 = new MenuItemBaseData(0, 
                                              "menu/menu_carreermissionbutton", 
                                              s_White, 
                                              false,
                                              iX + 120, 
                                              m_PlateBottom - 56, 
                                              0, 
                                              64, 
                                              0,
                                              6050);

        m_OkButton = AddMenuItem(new MenuButtonItem(), oMIBD); 
        m_OkButton.SetTextShadow(0, 2, s_WhiteHalfOpaque);
        m_OkButton.SetText(0, 12, GameMaster.s_Instance.m_BigFont, s_BlackHalfOpaque, "OK");

        m_CancelButton = AddMenuItem(new MenuButtonItem(), oMIBD2);
        m_CancelButton.SetTextShadow(0, 2, s_WhiteHalfOpaque);
        m_CancelButton.SetText(0, 12, GameMaster.s_Instance.m_BigFont, s_BlackHalfOpaque, "Not Now");

        // Both plates stay hidden until the manager shows the page and SetFade is called.
        m_Plate.SetActive(false);
        m_FadePlate.SetActive(false);

        return true;
    }

    public void Show(string Message, string Ok, string Cancel = null, MessageBoxResult Callback = null)
    {
        int iX = GameMaster.s_Instance.GetViewWidth() >> 1;

        m_Message.GetComponent<Text>().text = Message;
        // Text here uses a y offset of 8, not the 12 used in OnInit.
        m_OkButton.SetText(0, 8, GameMaster.s_Instance.m_BigFont, s_BlackHalfOpaque, Ok);

        // Cancel is always removed first and re-inserted only when wanted, so repeated Show calls
        // never add it twice.
        RemoveItem(m_CancelButton);
        if (Cancel != null)
        {
            m_CancelButton.SetText(0, 8, GameMaster.s_Instance.m_BigFont, s_BlackHalfOpaque, Cancel);
            InsertItem(m_CancelButton, null, true);

            // With two buttons OK shifts left to pair with Cancel at iX + 120.
            m_OkButton.SetPosition(iX - 120, m_PlateBottom - 56);
        }
        else
        {
            // A lone OK button is centred horizontally.
            m_OkButton.SetPosition(iX, m_PlateBottom - 56);
        }

        m_Callback = Callback;

        // Passes the static singleton, not this, to the manager.
        m_Manager.SetTutorialPage(s_Instance, true);
    }

    /// <summary>
    /// Any button closes the box; the callback runs before the page is cleared, and receives
    /// whichever id the touch reports.
    /// </summary>
    public override void OnTouchEnd(int buttonID)
    {
        if (m_Callback != null)
        {
            m_Callback(buttonID);
        }
        m_Manager.ClearTutorialPage(0, true);
    }

    /// <summary>
    /// fFade becomes the fade plate's alpha, overwriting the 0.5 set in OnInit; exactly zero hides
    /// the plate instead of drawing it transparent.
    /// </summary>
    public override void SetFade(float fFade)
    {
        if (fFade != 0.0f)
        {
            Color oColor;

            oColor   = m_FadePlate.GetComponent<SpriteRenderer>().color;
            oColor.a = fFade;
            m_FadePlate.GetComponent<SpriteRenderer>().color = oColor;
            m_FadePlate.SetActive(true);
        }
        else
        {
            m_FadePlate.SetActive(false);
        }
    }

    /// <summary>
    /// Moves the plate by a fraction of the view height: fTime 0 leaves it at its rest position of
    /// zero, and with a 720-unit view fTime 0.5 gives y = 360.
    /// </summary>
    public override void SetWipeIn(float fTime)
    {
        Vector3 v;

        v = m_Plate.transform.localPosition;
        v.y = GameMaster.s_Instance.GetViewHeight() * fTime;
        m_Plate.transform.localPosition = v;
    }

    /// <summary>
    /// Same formula as SetWipeIn, so both directions slide along the same path.
    /// </summary>
    public override void SetWipeOut(float fTime)
    {
        Vector3 v;

        v = m_Plate.transform.localPosition;
        v.y = GameMaster.s_Instance.GetViewHeight() * fTime;
        m_Plate.transform.localPosition = v;
    }
}
