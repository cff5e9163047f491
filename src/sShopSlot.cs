/*
 * Holds the data for one shop entry; the constructor copies its nine arguments into the matching
 * public fields without checking or converting them, so the display price text and the integer
 * price are stored separately.
 */
using UnityEngine;

public class sShopSlot
{

    public sShopSlot( int Type , int AnalyticsButtonId , int ItemId, int ButtonId, string pszDisplayPrice , int Price, string pszIconName, string pszTitle, string pszDescription )
    {
        m_Type = Type;
        m_AnalyticsButtonId = AnalyticsButtonId;
        m_ItemId = ItemId;
        m_ButtonId = ButtonId;
        m_pszDisplayPrice = pszDisplayPrice;
        m_Price = Price;
        m_pszIconName = pszIconName;
        m_pszTitle = pszTitle;
        m_pszDescription = pszDescription;
    }

    public int m_Type;
    public int m_AnalyticsButtonId;
    public int m_ItemId;
    public int m_ButtonId;
    public string m_pszDisplayPrice;
    public int m_Price;
    public string m_pszIconName;
    public string m_pszTitle;
    public string m_pszDescription;
    /// <summary>
    /// The constructor does not set this, so it starts false; the sprite and button fields below
    /// likewise start null until other code assigns them.
    /// </summary>
    public bool m_bFlipX;

    public Sprite m_hBg;
    public Sprite m_hUpgradeBox;
    public Sprite m_hUpgradePart;
    public Sprite m_hUpgradeIcon;
    public Sprite m_hStylePack;
    public Sprite m_hAirport;

	public MenuButtonItem m_pBuyButton;
	public Sprite m_pIcon;
}
