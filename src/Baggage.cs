using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The item ids that simulator days draw from, in three groups, plus the assessment level's own
/// lists. An instance is one packed bag: a few allowed items and one prohibited item.
/// </summary>
public class Baggage
{
    private static int[][] s_aaLegalItemIds =
    {
        new int[] { 3, 4, 1 },
        new int[] { 2, 5, 7 },
        new int[] { 6, 8 },
    };

    private static int[][] s_aaIllegalItemIds =
    {
        new int[] { 1, 5 },
        new int[] { 3, 2 },
        new int[] { 4, 6 },
    };

    private static int[] s_aAssessmentLegalItemIds = { 1, 2, 3, 4, 5, 6, 7, 8 };

    // Id 0 is an empty slot.
    private static int[] s_aAssessmentIllegalItemIds = { 1, 0, 2, 3, 0, 4 };

    // Where the items sit in the bag, from its centre.
    private static Vector2[] s_avItemOffsets =
    {
        new Vector2(-90.0f, -40.0f),
        new Vector2(80.0f, -50.0f),
        new Vector2(-60.0f, 50.0f),
        new Vector2(70.0f, 45.0f),
    };

    private const int NUM_LEGAL_ITEMS = 3;
    private const int SORTING_ORDER = 8020;

    private List<BaggageItem> m_lItems = new List<BaggageItem>();
    private BaggageItem m_IllegalItem;
    private GameObject m_Bag;

    public static int GetLegalItemId(int group, int i)
    {
        return s_aaLegalItemIds[group][i];
    }

    public static int GetIllegalItemId(int group, int i)
    {
        return s_aaIllegalItemIds[group][i];
    }

    public static int GetAssessmentLevelLegalItems()
    {
        return s_aAssessmentLegalItemIds.Length;
    }

    public static int GetAssessmentLevelLegalItemId(int i)
    {
        return s_aAssessmentLegalItemIds[i];
    }

    public static int GetAssessmentLevelIllegalItems()
    {
        return s_aAssessmentIllegalItemIds.Length;
    }

    public static int GetAssessmentLevelIllegalItemId(int i)
    {
        return s_aAssessmentIllegalItemIds[i];
    }

    /// <summary>
    /// Packs a bag from the groups: allowed items first, the prohibited one last.
    /// </summary>
    public Baggage()
    {
        for (int i = 0; i < NUM_LEGAL_ITEMS; i++)
        {
            int[] aGroup = s_aaLegalItemIds[Random.Range(0, s_aaLegalItemIds.Length)];
            m_lItems.Add(new BaggageItem(BaggageItem.GetOkItemDef(aGroup[Random.Range(0, aGroup.Length)])));
        }
        int[] aIllegal = s_aaIllegalItemIds[Random.Range(0, s_aaIllegalItemIds.Length)];
        m_IllegalItem = new BaggageItem(BaggageItem.GetIllegalItemDef(aIllegal[Random.Range(0, aIllegal.Length)]));
        m_lItems.Add(m_IllegalItem);
    }

    public BaggageItem GetIllegalItem()
    {
        return m_IllegalItem;
    }

    /// <summary>
    /// Makes the scene objects of the bag and its items' layers, replacing any made before.
    /// </summary>
    public void CreateLayers()
    {
        EndLife();
        m_Bag = new GameObject("Baggage");
        m_Bag.AddComponent<SpriteRenderer>();
        m_Bag.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/items/bag", typeof(Sprite)) as Sprite;
        m_Bag.GetComponent<SpriteRenderer>().flipY = true;
        m_Bag.GetComponent<SpriteRenderer>().sortingOrder = SORTING_ORDER;
        for (int i = 0; i < m_lItems.Count; i++)
        {
            sBaggageItemDefinition def = m_lItems[i].GetItemDefinition();
            for (int j = 0; j < def.m_nLayers; j++)
            {
                GameObject layer = new GameObject(def.m_pszName);
                layer.AddComponent<SpriteRenderer>();
                layer.GetComponent<SpriteRenderer>().sprite = def.m_ahBoxes[j];
                layer.GetComponent<SpriteRenderer>().color = GameMaster.s_Instance.GetScanner().GetMaterialColor(def.m_aMaterials[j]);
                layer.GetComponent<SpriteRenderer>().flipY = true;
                layer.GetComponent<SpriteRenderer>().sortingOrder = SORTING_ORDER + 1 + j;
                layer.transform.SetParent(m_Bag.transform, false);
                layer.transform.localPosition = s_avItemOffsets[i % s_avItemOffsets.Length];
            }
        }
    }

    /// <summary>
    /// Puts the bag under parent, centred at x, y and scaled.
    /// </summary>
    public void RenderInMenu(Transform parent, int x, int y, float scale)
    {
        m_Bag.transform.SetParent(parent, false);
        m_Bag.transform.localPosition = new Vector3(x, y, 0.0f);
        m_Bag.transform.localScale = new Vector3(scale, scale, 1.0f);
    }

    /// <summary>
    /// Destroys the bag's scene objects.
    /// </summary>
    public void EndLife()
    {
        if (m_Bag != null)
        {
            Object.Destroy(m_Bag);
            m_Bag = null;
        }
    }
}
