/*
 * Holds named Unity colours as static readonly fields. Each is built once, when the class is first
 * used, by FromHex unpacking a 0xRRGGBB integer into red, green and blue channels from 0 to 1 with
 * full alpha. Callers read them like constants, such as ColorExtension.Coral, and nothing in the
 * class changes after that.
 */
using UnityEngine;

// Named colours with their CSS/X11 values.
public static class ColorExtension
{
    #region Colors
    public static readonly Color AliceBlue = FromHex(0xF0F8FF);
    /// <summary>
    /// Aqua and Cyan hold the same value, 0x00FFFF, so they compare equal.
    /// </summary>
    public static readonly Color Aqua = FromHex(0x00FFFF);
    public static readonly Color Beige = FromHex(0xF5F5DC);
    public static readonly Color Bisque = FromHex(0xFFE4C4);
    public static readonly Color Black = FromHex(0x000000);
    public static readonly Color Brown = FromHex(0xA52A2A);
    public static readonly Color Burlywood = FromHex(0xDEB887); // BurlyWood
    public static readonly Color CadetBlue = FromHex(0x5F9EA0);
    public static readonly Color Chocolate = FromHex(0xD2691E);
    public static readonly Color Coral = FromHex(0xFF7F50);
    public static readonly Color CornflowerBlue = FromHex(0x6495ED);
    public static readonly Color Cyan = FromHex(0x00FFFF);
    public static readonly Color DarkCyan = FromHex(0x008B8B);
    public static readonly Color DarkGoldenrod = FromHex(0xB8860B);
    public static readonly Color DarkGray = FromHex(0xA9A9A9);
    public static readonly Color DarkGreen = FromHex(0x006400);
    public static readonly Color DarkKhaki = FromHex(0xBDB76B);
    public static readonly Color DarkMagenta = FromHex(0x8B008B);
    public static readonly Color DarkOliveGreen = FromHex(0x556B2F);
    public static readonly Color DarkOrange = FromHex(0xFF8C00);
    public static readonly Color DarkRed = FromHex(0x8B0000);
    public static readonly Color DarkSalmon = FromHex(0xE9967A);
    public static readonly Color DarkSeaGreen = FromHex(0x8FBC8F);
    public static readonly Color DarkSlateBlue = FromHex(0x483D8B);
    public static readonly Color DarkViolet = FromHex(0x9400D3);
    public static readonly Color ForestGreen = FromHex(0x228B22);
    public static readonly Color Gold = FromHex(0xFFD700);
    public static readonly Color Goldenrod = FromHex(0xDAA520);
    /// <summary>
    /// CSS green is 0x008000, about (0, 0.502, 0). That is darker than Unity's Color.green of (0,
    /// 1, 0).
    /// </summary>
    public static readonly Color Green = FromHex(0x008000);
    public static readonly Color GreenYellow = FromHex(0xADFF2F);
    public static readonly Color Lavender = FromHex(0xE6E6FA);
    public static readonly Color Lavenderblush = FromHex(0xFFF0F5); // LavenderBlush
    public static readonly Color LightBlue = FromHex(0xADD8E6);
    public static readonly Color LightCoral = FromHex(0xF08080);
    public static readonly Color LightCyan = FromHex(0xE0FFFF);
    public static readonly Color LightGoldenodYellow = FromHex(0xFAFAD2); // LightGoldenrodYellow
    public static readonly Color LightGray = FromHex(0xD3D3D3);
    public static readonly Color LightGreen = FromHex(0x90EE90);
    public static readonly Color LightPink = FromHex(0xFFB6C1);
    public static readonly Color LightSalmon = FromHex(0xFFA07A);
    public static readonly Color LightSkyBlue = FromHex(0x87CEFA);
    public static readonly Color LightSteelBlue = FromHex(0xB0C4DE);
    public static readonly Color LightYellow = FromHex(0xFFFFE0);
    public static readonly Color Maroon = FromHex(0x800000);
    public static readonly Color MediumAquamarine = FromHex(0x66CDAA);
    public static readonly Color MediumOrchid = FromHex(0xBA55D3);
    public static readonly Color MediumPurple = FromHex(0x9370DB);
    public static readonly Color MediumSlateBlue = FromHex(0x7B68EE);
    public static readonly Color MediumVioletRed = FromHex(0xC71585);
    public static readonly Color PaleGoldenrod = FromHex(0xEEE8AA);
    public static readonly Color PapayaWhip = FromHex(0xFFEFD5);
    public static readonly Color PeachPuff = FromHex(0xFFDAB9);
    /// <summary>
    /// Equal to Unity's Color.red, (1, 0, 0).
    /// </summary>
    public static readonly Color Red = FromHex(0xFF0000);
    public static readonly Color Seashell = FromHex(0xFFF5EE);
    public static readonly Color Silver = FromHex(0xC0C0C0);
    public static readonly Color SpringGreen = FromHex(0x00FF7F);
    public static readonly Color Tomato = FromHex(0xFF6347);
    #endregion

    #region Hex
    /// <summary>
    /// Reads the low 24 bits as 0xRRGGBB, and masks off any higher bits. Tomato, 0xFF6347, gives
    /// red 255/255 = 1, green 0x63 = 99 → 0.388 and blue 0x47 = 71 → 0.278.
    /// </summary>
    private static Color FromHex(int rgb)
    {
        // Color's three-argument constructor sets alpha to 1, so every colour here is opaque.
        return new Color(((rgb >> 16) & 255) / 255f, ((rgb >> 8) & 255) / 255f, (rgb & 255) / 255f);
    }
    #endregion
}
