using UnityEngine;

public static class ColorTools
{
    /// <summary>
    /// "RRGGBB" to an opaque color, e.g. "FF7F00" gives orange.
    /// </summary>
    public static Color HexToColor(string hex)
    {
        int rgb = System.Convert.ToInt32(hex, 16);
        return new Color(((rgb >> 16) & 0xFF) / 255f, ((rgb >> 8) & 0xFF) / 255f, (rgb & 0xFF) / 255f, 1f);
    }
}
