using UnityEngine;

/// <summary>
/// What a menu item is made from. A named sprite is loaded from Resources "Sprites/" + name; a
/// width or height of 0 takes the sprite's own size.
/// </summary>
public class MenuItemBaseData
{
    public int m_Id;
    public Sprite m_Sprite;
    public Color m_Colour;
    public bool m_bDisabled;
    public int m_X;
    public int m_Y;
    public int m_Width;
    public int m_Height;
    public int m_AnalyticsId;
    public int m_SortingOrder;

    public MenuItemBaseData(int id, string pszSprite, Color colour, bool bDisabled, int x, int y, int width, int height, int analyticsId, int sortingOrder)
        : this(id, (pszSprite != null) ? Resources.Load("Sprites/" + pszSprite, typeof(Sprite)) as Sprite : null, colour, bDisabled, x, y, width, height, analyticsId, sortingOrder)
    {
    }

    public MenuItemBaseData(int id, Sprite hSprite, Color colour, bool bDisabled, int x, int y, int width, int height, int analyticsId, int sortingOrder)
    {
        m_Id = id;
        m_Sprite = hSprite;
        m_Colour = colour;
        m_bDisabled = bDisabled;
        m_X = x;
        m_Y = y;
        m_Width = (width == 0 && hSprite != null) ? (int)hSprite.rect.width : width;
        m_Height = (height == 0 && hSprite != null) ? (int)hSprite.rect.height : height;
        m_AnalyticsId = analyticsId;
        m_SortingOrder = sortingOrder;
    }
}
