using UnityEngine;

/// <summary>
/// The X-ray scanner's look: each material shows in its own colour.
/// </summary>
public class Scanner
{
    public const int MAT_ORGANIC = 0;
    public const int MAT_INORGANIC = 1;
    public const int MAT_METAL = 2;

    private static Color[] s_aMaterialColors =
    {
        new Color(1.0f, 0.6f, 0.15f, 1.0f),
        new Color(0.3f, 0.8f, 0.3f, 1.0f),
        new Color(0.2f, 0.4f, 1.0f, 1.0f),
    };

    public Color GetMaterialColor(int material)
    {
        return s_aMaterialColors[material];
    }
}
