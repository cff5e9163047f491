/*
 * Building an entry creates a plate under the given parent and adds a flipped background sprite
 * only when one is passed. It then adds flipped child sprites and a text, each sorted at an offset
 * from sortingOrder, and leaves the plate inactive until it is filled.
 */
using UnityEngine;

/// <summary>
/// The scene objects of one log book row under its parent plate: up to four item layers, a NEW
/// badge, the item's name and a divider. SimLogBookMenu positions and fills them.
/// </summary>
public class RenderEntry
{
    public GameObject m_Plate;
    public GameObject[] m_ItemLayers = new GameObject[4];
    public GameObject m_NewBadge;
    public GameObject m_Description;
    public GameObject m_Divider;

    public RenderEntry(GameObject parent, Sprite hDivider, Sprite hNewBadge, Font font, Sprite hBackground, int sortingOrder)
    {
        m_Plate = new GameObject("LogEntry");
        m_Plate.transform.SetParent(parent.transform, false);
        if (hBackground != null)
        {
            m_Plate.AddComponent<SpriteRenderer>();
            m_Plate.GetComponent<SpriteRenderer>().sprite = hBackground;
            m_Plate.GetComponent<SpriteRenderer>().flipY = true;
            m_Plate.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder;
        }

        // Layer i sorts at sortingOrder + 1 + i, so a base of 100 gives 101 to 104. The layers
        // start with no sprite.
        for (int i = 0; i < 4; i++)
        {
            m_ItemLayers[i] = NewSprite("ItemLayer" + i, null, sortingOrder + 1 + i);
        }

        m_NewBadge = NewSprite("NewBadge", hNewBadge, sortingOrder + 6);
        m_NewBadge.transform.localPosition = new Vector3(250.0f, 16.0f, 0.0f);

        // The divider shares offset +1 with the first item layer, while the badge sorts above the
        // layers at +6 and the text at +7 on a canvas of its own.
        m_Divider = NewSprite("Divider", hDivider, sortingOrder + 1);

        m_Description = MenuPage.CreateText("Description", m_Plate.transform, font, 28, MenuPage.s_White, 0.0f, 0.0f, "", sortingOrder + 7);

        m_Plate.SetActive(false);
    }

    private GameObject NewSprite(string name, Sprite hSprite, int sortingOrder)
    {
        // Relies on m_Plate being set, which the constructor does first.
        GameObject obj = new GameObject(name);
        obj.AddComponent<SpriteRenderer>();
        obj.GetComponent<SpriteRenderer>().sprite = hSprite;
        obj.GetComponent<SpriteRenderer>().flipY = true;
        obj.GetComponent<SpriteRenderer>().sortingOrder = sortingOrder;
        obj.transform.SetParent(m_Plate.transform, false);
        return obj;
    }
}
