/// <summary>
/// One item in a bag, and the tables of every allowed and prohibited item.
/// </summary>
public class BaggageItem
{
    /// <summary>
    /// Allowed items, looked up by id. Baggage's legal groups and assessment list draw from these
    /// ids, and FindDef takes the first match, so each id must be unique within the table.
    /// </summary>
    private static sBaggageItemDefinition[] s_aOkItems =
    {
        new sBaggageItemDefinition(1, "Camera", false, "camera", Scanner.MAT_METAL, Scanner.MAT_INORGANIC),
        new sBaggageItemDefinition(2, "Laptop", false, "laptop", Scanner.MAT_METAL, Scanner.MAT_INORGANIC),
        new sBaggageItemDefinition(3, "Book", false, "book", Scanner.MAT_ORGANIC),
        new sBaggageItemDefinition(4, "Shoes", false, "shoes", Scanner.MAT_ORGANIC),
        new sBaggageItemDefinition(5, "Hair Dryer", false, "hairdryer", Scanner.MAT_INORGANIC, Scanner.MAT_METAL),
        new sBaggageItemDefinition(6, "Umbrella", false, "umbrella", Scanner.MAT_METAL, Scanner.MAT_INORGANIC),
        new sBaggageItemDefinition(7, "Headphones", false, "headphones", Scanner.MAT_INORGANIC, Scanner.MAT_METAL),
        new sBaggageItemDefinition(8, "Teddy Bear", false, "teddybear", Scanner.MAT_ORGANIC),
    };

    /// <summary>
    /// Prohibited items have their own ids, so id 1 here is not id 1 in the allowed table. The log
    /// book and save tell the two apart by entry type. Only the last entry sets the flag that
    /// isRare reads.
    /// </summary>
    private static sBaggageItemDefinition[] s_aIllegalItems =
    {
        new sBaggageItemDefinition(1, "Knife", false, "knife", Scanner.MAT_METAL),
        new sBaggageItemDefinition(2, "Handgun", false, "handgun", Scanner.MAT_METAL, Scanner.MAT_INORGANIC),
        new sBaggageItemDefinition(3, "Lighter Fluid", false, "lighterfluid", Scanner.MAT_INORGANIC, Scanner.MAT_ORGANIC),
        new sBaggageItemDefinition(4, "Grenade", false, "grenade", Scanner.MAT_METAL, Scanner.MAT_ORGANIC),
        new sBaggageItemDefinition(5, "Brass Knuckles", false, "brassknuckles", Scanner.MAT_METAL),
        new sBaggageItemDefinition(6, "a Golden Revolver", true, "goldenrevolver", Scanner.MAT_METAL, Scanner.MAT_METAL),
    };

    /// <summary>
    /// A reference to a shared table entry; every item built from the same id reads the same
    /// definition.
    /// </summary>
    private sBaggageItemDefinition m_pDefinition;

    public BaggageItem(sBaggageItemDefinition pDefinition)
    {
        m_pDefinition = pDefinition;
    }

    public static sBaggageItemDefinition GetOkItemDef(int id)
    {
        return FindDef(s_aOkItems, id);
    }

    public static sBaggageItemDefinition GetIllegalItemDef(int id)
    {
        return FindDef(s_aIllegalItems, id);
    }

    /// <summary>
    /// Linear search, with the first match winning. An id that neither table holds, such as the
    /// assessment list's empty slot 0, gives null.
    /// </summary>
    private static sBaggageItemDefinition FindDef(sBaggageItemDefinition[] aDefs, int id)
    {
        foreach (sBaggageItemDefinition def in aDefs)
        {
            if (def.m_Id == id)
            {
                return def;
            }
        }
        return null;
    }

    public bool isRare()
    {
        return m_pDefinition.m_bRare;
    }

    public sBaggageItemDefinition GetItemDefinition()
    {
        return m_pDefinition;
    }
}
