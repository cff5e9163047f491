using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Base of every menu page: a plate of scene objects, an optional fade plate, and the buttons that
/// take touches while the page is the top one.
/// </summary>
public class MenuPage
{
    public static Vector3 s_vZero = new Vector3(0.0f, 0.0f, 0.0f);
    public static Vector3 s_vOne = new Vector3(1.0f, 1.0f, 1.0f);
    public static Color s_White = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    public static Color s_Black = new Color(0.0f, 0.0f, 0.0f, 1.0f);
    public static Color s_WhiteHalfOpaque = new Color(1.0f, 1.0f, 1.0f, 0.5f);
    public static Color s_BlackHalfOpaque = new Color(0.0f, 0.0f, 0.0f, 0.5f);

    public MenuManager m_Manager;
    public GameObject m_Plate;
    public GameObject m_FadePlate;

    /// <summary>
    /// Set by OnTouch when a touch of this frame is on, or started on, one of the items.
    /// </summary>
    protected bool m_bItemHit;

    private List<MenuButtonItem> m_lItems = new List<MenuButtonItem>();
    private MenuButtonItem m_pPressedItem;

    public MenuButtonItem AddMenuItem(MenuButtonItem item, MenuItemBaseData data)
    {
        item.Init(this, data);
        m_lItems.Add(item);
        return item;
    }

    /// <summary>
    /// Takes the item out of the touch list and hides it; nothing happens when it is not listed.
    /// </summary>
    public void RemoveItem(MenuButtonItem item)
    {
        if (m_lItems.Remove(item))
        {
            item.SetShown(false);
        }
        if (m_pPressedItem == item)
        {
            m_pPressedItem = null;
        }
    }

    /// <summary>
    /// Lists the item again, before the given one or last, and shows it when bShow is set.
    /// </summary>
    public void InsertItem(MenuButtonItem item, MenuButtonItem before = null, bool bShow = true)
    {
        m_lItems.Remove(item);
        int index = (before != null) ? m_lItems.IndexOf(before) : -1;
        if (index >= 0)
        {
            m_lItems.Insert(index, item);
        }
        else
        {
            m_lItems.Add(item);
        }
        item.SetShown(bShow);
    }

    /// <summary>
    /// A text under parent whose top edge is at x, y, kept upright under the flipped sprites. A
    /// sorting order above 0 gives it a canvas of its own sorted there.
    /// </summary>
    public static GameObject CreateText(string name, Transform parent, Font font, int fontSize, Color colour, float x, float y, string text, int sortingOrder = 0)
    {
        GameObject obj = new GameObject(name);
        if (sortingOrder > 0)
        {
            obj.AddComponent<Canvas>();
            obj.GetComponent<Canvas>().overrideSorting = true;
            obj.GetComponent<Canvas>().sortingOrder = sortingOrder;
        }
        obj.AddComponent<Text>();
        obj.GetComponent<Text>().font = font;
        obj.GetComponent<Text>().fontSize = fontSize;
        obj.GetComponent<Text>().color = colour;
        obj.GetComponent<Text>().horizontalOverflow = HorizontalWrapMode.Overflow;
        obj.GetComponent<Text>().verticalOverflow = VerticalWrapMode.Overflow;
        obj.GetComponent<Text>().alignment = TextAnchor.UpperCenter;
        obj.GetComponent<Text>().text = text;
        Vector3 v = obj.GetComponent<Text>().rectTransform.pivot;
        v.y = 1.0f;
        obj.GetComponent<Text>().rectTransform.pivot = v;
        obj.transform.SetParent(parent, false);
        obj.transform.localPosition = new Vector3(x, y, 0.0f);
        obj.transform.localScale = new Vector3(1.0f, -1.0f, 1.0f);
        return obj;
    }

    /// <summary>
    /// The page's plate: a canvas under the menu container sorted at sortingOrder.
    /// </summary>
    protected void CreatePlate(string name, int sortingOrder)
    {
        m_Plate = new GameObject(name);
        m_Plate.AddComponent<Canvas>();
        m_Plate.GetComponent<Canvas>().overrideSorting = true;
        m_Plate.GetComponent<Canvas>().sortingOrder = sortingOrder;
        m_Plate.transform.SetParent(m_Manager.GetMenuParent().transform, false);
    }

    public List<MenuButtonItem> GetItems()
    {
        return m_lItems;
    }

    public virtual bool OnInit()
    {
        return true;
    }

    public virtual void OnPageEnter(MenuPage pParent)
    {
        m_pPressedItem = null;
        if (m_Plate != null)
        {
            m_Plate.SetActive(true);
        }
    }

    public virtual void OnExit(int userData)
    {
        if (m_Plate != null)
        {
            m_Plate.SetActive(false);
        }
        if (m_FadePlate != null)
        {
            m_FadePlate.SetActive(false);
        }
    }

    /// <summary>
    /// A touch that begins on a shown, enabled item presses it; ending on the same item calls
    /// OnTouchEnd with its id. Where items overlap, the one sorted highest takes the touch.
    /// </summary>
    public virtual void OnTouch(float fTimeStep, List<TouchEvent> rTouch)
    {
        m_bItemHit = false;
        for (int i = 0; i < rTouch.Count; i++)
        {
            TouchEvent evt = rTouch[i];
            if (evt.m_event == eTouchEvent.TE_BEGIN)
            {
                m_pPressedItem = null;
                foreach (MenuButtonItem item in m_lItems)
                {
                    if (!item.isDisabled() && item.Contains(evt.m_pos) && (m_pPressedItem == null || item.GetSortingOrder() > m_pPressedItem.GetSortingOrder()))
                    {
                        m_pPressedItem = item;
                    }
                }
                m_bItemHit = m_bItemHit || (m_pPressedItem != null);
            }
            else if (m_pPressedItem != null)
            {
                m_bItemHit = true;
                MenuButtonItem item = m_pPressedItem;
                if (evt.m_event == eTouchEvent.TE_END || evt.m_event == eTouchEvent.TE_CANCEL)
                {
                    m_pPressedItem = null;
                    if (evt.m_event == eTouchEvent.TE_END && item.Contains(evt.m_pos) && !item.isDisabled() && m_lItems.Contains(item))
                    {
                        OnTouchEnd(item.GetId());
                    }
                }
            }
        }
    }

    public virtual void OnTouchEnd(int buttonID)
    {
    }

    public virtual void OnTick(float fTimeStep)
    {
    }

    public virtual void SetFade(float fFade)
    {
    }

    public virtual void SetWipeIn(float fTime)
    {
    }

    public virtual void SetWipeOut(float fTime)
    {
    }
}
