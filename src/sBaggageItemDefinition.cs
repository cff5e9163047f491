using UnityEngine;

/// <summary>
/// An item that can be packed in a bag: its name and up to four X-ray layers, each a sprite drawn
/// in its material's colour.
/// </summary>
public class sBaggageItemDefinition
{
    public int m_Id;
    public string m_pszName;
    public bool m_bRare;
    public int m_nLayers;
    public Sprite[] m_ahBoxes = new Sprite[4];
    public int[] m_aMaterials = new int[4];

    /// <summary>
    /// Layer i is the sprite Resources "Sprites/items/" + pszSprite + "_" + i.
    /// </summary>
    public sBaggageItemDefinition(int id, string pszName, bool bRare, string pszSprite, params int[] aMaterials)
    {
        m_Id = id;
        m_pszName = pszName;
        m_bRare = bRare;
        m_nLayers = aMaterials.Length;
        for (int i = 0; i < m_nLayers; i++)
        {
            m_ahBoxes[i] = Resources.Load("Sprites/items/" + pszSprite + "_" + i, typeof(Sprite)) as Sprite;
            m_aMaterials[i] = aMaterials[i];
        }
    }
}
