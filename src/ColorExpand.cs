using UnityEngine;

/// <summary>
/// Conversions between Color (0 to 1) and Color32 (0 to 255).
/// </summary>
public static class ColorExpand
{
    public static Color32 ToColor32(Color color)
    {
        return new Color32(_Byte(color.r), _Byte(color.g), _Byte(color.b), _Byte(color.a));
    }

    public static Color ToColor(Color32 color)
    {
        return new Color(color.r / 255f, color.g / 255f, color.b / 255f, color.a / 255f);
    }

    private static byte _Byte(float value)
    {
        return (byte)Mathf.RoundToInt(Mathf.Clamp01(value) * 255f);
    }
}
