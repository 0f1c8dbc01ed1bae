/*
 * Shared tint colours: one grey opaque, the same grey half transparent.
 */
using UnityEngine;

public static class FENRARIXUtilityValue
{
    public static Color DimColor = new Color(0.35f,0.35f,0.35f,1f);
    public static Color AlphaDimColor = new Color(0.35f,0.35f,0.35f,0.5f);                            
}
