/*
 * Builds one button as a child of its page's plate from a MenuItemBaseData, which supplies the
 * sprite, size, colour and sorting order. The label, shadow and selected graphic are made on first
 * use and kept as children of the button, so showing or hiding the button covers them too. The
 * label sits two sorting steps above the button, and the shadow and selected graphic one step
 * above. Touch testing compares view positions against the stored target position and the data's
 * size.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A tappable sprite with an optional label, drop shadow and selected graphic, placed on its
/// page's plate at its target position.
/// </summary>
public class MenuButtonItem
{
    public enum eSpriteID
    {
        BSID_NEUTRAL = 0,
    };

    /// <summary>
    /// Kept for its size, colour, id and sorting order, which later calls read again.
    /// </summary>
    private MenuItemBaseData m_Data;
    private GameObject m_Button;
    private GameObject m_Label;
    private GameObject m_Shadow;
    private GameObject m_SelectedGfx;
    private Vector2 m_vTargetPos;
    private bool m_bDisabled;
    private int m_TextInset;
    private int m_ShadowOffset;
    private Color m_ShadowColour;

    public void Init(MenuPage pPage, MenuItemBaseData data)
    {
        m_Data = data;
        m_Button = new GameObject("Button");
        m_Button.AddComponent<SpriteRenderer>();
        m_Button.GetComponent<SpriteRenderer>().sprite = data.m_Sprite;
        m_Button.GetComponent<SpriteRenderer>().flipY = true;
        m_Button.GetComponent<SpriteRenderer>().sortingOrder = data.m_SortingOrder;
        m_Button.transform.SetParent(pPage.m_Plate.transform, false);
        // Runs after the button object exists, because SetDisabled colours its renderer.
        SetPosition(data.m_X, data.m_Y);
        SetDisabled(data.m_bDisabled);
    }

    public int GetId()
    {
        return m_Data.m_Id;
    }

    public GameObject GetGameObject()
    {
        return m_Button;
    }

    public string GetText()
    {
        // Empty until SetText has made a label.
        return (m_Label != null) ? m_Label.GetComponent<Text>().text : "";
    }

    /// <summary>
    /// The label's top edge sits inset units below the top of the button.
    /// </summary>
    public void SetText(int spriteId, int inset, Font font, Color colour, string text)
    {
        // The label is made once; later calls only restyle and move it.
        if (m_Label == null)
        {
            // Two steps above the button, so the shadow, one step above, is drawn beneath it.
            m_Label = MenuPage.CreateText("Label", m_Button.transform, font, 28, colour, 0.0f, 0.0f, text, m_Data.m_SortingOrder + 2);
        }
        m_TextInset = inset;
        m_Label.GetComponent<Text>().font = font;
        m_Label.GetComponent<Text>().color = colour;
        m_Label.GetComponent<Text>().text = text;
        // With a height of 80 and an inset of 10 the label sits at local y -30.
        m_Label.transform.localPosition = new Vector3(0.0f, -m_Data.m_Height * 0.5f + inset, 0.0f);
        UpdateShadow();
    }

    public void SetTextShadow(int spriteId, int offset, Color colour)
    {
        m_ShadowOffset = offset;
        m_ShadowColour = colour;
        if (m_Shadow == null)
        {
            // Made with no font; UpdateShadow copies the label's font, size and text onto it.
            m_Shadow = MenuPage.CreateText("Shadow", m_Button.transform, null, 28, colour, 0.0f, 0.0f, "", m_Data.m_SortingOrder + 1);
        }
        UpdateShadow();
    }

    private void UpdateShadow()
    {
        // The shadow is filled only once both texts exist, so SetText and SetTextShadow may be
        // called in either order.
        if (m_Shadow == null || m_Label == null)
        {
            return;
        }
        Text label = m_Label.GetComponent<Text>();
        Text shadow = m_Shadow.GetComponent<Text>();
        shadow.font = label.font;
        shadow.fontSize = label.fontSize;
        shadow.color = m_ShadowColour;
        shadow.text = label.text;
        // The offset moves the shadow in both x and y: from the example above, an offset of 4
        // gives (4, -26).
        m_Shadow.transform.localPosition = new Vector3(m_ShadowOffset, -m_Data.m_Height * 0.5f + m_TextInset + m_ShadowOffset, 0.0f);
    }

    public void SetPosition(int x, int y)
    {
        m_vTargetPos = new Vector2(x, y);
        // Contains tests against this stored position, not the transform, so moving the object
        // elsewhere does not move the hit area.
        m_Button.transform.localPosition = m_vTargetPos;
    }

    public Vector2 GetTargetPos()
    {
        return m_vTargetPos;
    }

    /// <summary>
    /// A disabled button takes no touches and is drawn dimmed.
    /// </summary>
    public void SetDisabled(bool bDisabled)
    {
        m_bDisabled = bDisabled;
        Color col = m_Data.m_Colour;
        // Alpha is taken from the data's colour each time, so repeated calls do not compound: an
        // alpha of 1 becomes 0.5 and returns to 1.
        col.a = bDisabled ? m_Data.m_Colour.a * 0.5f : m_Data.m_Colour.a;
        m_Button.GetComponent<SpriteRenderer>().color = col;
    }

    public bool isDisabled()
    {
        return m_bDisabled;
    }

    public void SetSelectedGfx(Sprite hSprite)
    {
        // Made on first use and kept hidden until SetSelected shows it.
        if (m_SelectedGfx == null)
        {
            m_SelectedGfx = new GameObject("Selected");
            m_SelectedGfx.AddComponent<SpriteRenderer>();
            m_SelectedGfx.GetComponent<SpriteRenderer>().flipY = true;
            m_SelectedGfx.GetComponent<SpriteRenderer>().sortingOrder = m_Data.m_SortingOrder + 1;
            m_SelectedGfx.transform.SetParent(m_Button.transform, false);
            m_SelectedGfx.SetActive(false);
        }
        m_SelectedGfx.GetComponent<SpriteRenderer>().sprite = hSprite;
    }

    public void SetSelected(bool bSelected)
    {
        // Without a selected graphic this does nothing, and isSelected stays false.
        if (m_SelectedGfx != null)
        {
            m_SelectedGfx.SetActive(bSelected);
        }
    }

    public bool isSelected()
    {
        return m_SelectedGfx != null && m_SelectedGfx.activeSelf;
    }

    public void SetShown(bool bShown)
    {
        // Label, shadow and selected graphic are children of the button, so they are hidden with
        // it.
        m_Button.SetActive(bShown);
    }

    /// <summary>
    /// True when pos, in view coordinates, falls on the button's rectangle around its target.
    /// </summary>
    public bool Contains(Vector2 pos)
    {
        // Edges count as inside. With width 200, height 80 and target (320, 500), the point (410,
        // 530) is inside and (421, 500) is not. Disabled and hidden states are not checked here.
        return (Mathf.Abs(pos.x - m_vTargetPos.x) <= m_Data.m_Width * 0.5f) && (Mathf.Abs(pos.y - m_vTargetPos.y) <= m_Data.m_Height * 0.5f);
    }

    public int GetSortingOrder()
    {
        return m_Data.m_SortingOrder;
    }
}
