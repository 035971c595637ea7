/*
 * Resolves a DrawingML colour element to a System.Drawing colour. SetColor takes the first child
 * of a fill, gets its base colour through GetBaseColor, which follows scheme colours into the
 * theme, and then applies lumMod and lumOff in HSL space. When no base colour is found, DrawColor
 * keeps its previous value, Black by default.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;
using System;
using System.Linq;
using Color = System.Drawing.Color;

namespace Cylerel.Excel.xColor
{
    /// <summary>
    /// DrawingML填充的颜色（srgbClr、schemeClr、sysClr，含lumMod、lumOff）
    /// </summary>
    public class xColorFromDraw
    {
        public Color DrawColor { get; set; } = Color.Black;

        public void SetColor(OpenXmlElement fill, ThemePart themePart)
        {
            var clr = fill?.Elements().FirstOrDefault();
            var color = GetBaseColor(clr, themePart);
            if (color == null)
            {
                return;
            }
            // Both values are stored in thousandths of a percent, so 75000 becomes 0.75.
            double lumMod = 1, lumOff = 0;
            foreach (OpenXmlElement item in clr.Elements())
            {
                switch (item.LocalName)
                {
                    case "lumMod":
                        lumMod = ((LuminanceModulation)item).Val.Value / 100000d;
                        break;
                    case "lumOff":
                        lumOff = ((LuminanceOffset)item).Val.Value / 100000d;
                        break;
                }
            }
            var c = color.Value;
            // Only lightness changes: new L = L * lumMod + lumOff, clamped to 0..1. With L 0.5,
            // lumMod 0.75 and lumOff 0.25, L becomes 0.625.
            DrawColor = (lumMod == 1 && lumOff == 0) ? c
                : FromHsl(c.A, c.GetHue() / 360d, c.GetSaturation(), Math.Max(0, Math.Min(1, c.GetBrightness() * lumMod + lumOff)));
        }

        private static Color? GetBaseColor(OpenXmlElement clr, ThemePart themePart)
        {
            switch (clr?.LocalName)
            {
                case "srgbClr":
                    return FromHex(((RgbColorModelHex)clr).Val?.Value);
                case "sysClr":
                    // A system colour is read from its lastClr value.
                    return FromHex(((SystemColor)clr).LastColor?.Value);
                case "schemeClr":
                    string name = ((SchemeColor)clr).Val?.InnerText;
                    // The text and background aliases map to the dark and light slots of the theme
                    // colour scheme.
                    switch (name)
                    {
                        case "tx1": name = "dk1"; break;
                        case "bg1": name = "lt1"; break;
                        case "tx2": name = "dk2"; break;
                        case "bg2": name = "lt2"; break;
                    }
                    var scheme = themePart?.Theme?.ThemeElements?.ColorScheme;
                    var ele = scheme?.Elements().FirstOrDefault(m => m.LocalName == name);
                    // Recurses on the slot's colour child; an unknown name or missing theme yields
                    // null.
                    return GetBaseColor(ele?.Elements().FirstOrDefault(), themePart);
            }
            return null;
        }

        private static Color? FromHex(string hex)
        {
            if (string.IsNullOrEmpty(hex))
            {
                return null;
            }
            // A six-digit hex has no alpha byte, so alpha is forced to 255; "FF0000" gives opaque
            // red.
            return Color.FromArgb(255, Color.FromArgb(Convert.ToInt32(hex, 16)));
        }

        private static Color FromHsl(int a, double h, double s, double l)
        {
            // Standard HSL to RGB: with s = 0, q and p both equal l, so all three channels are the
            // same grey.
            double q = l < 0.5 ? l * (1 + s) : l + s - l * s;
            double p = 2 * l - q;
            int Channel(double t)
            {
                // Wraps the shifted hue back into 0..1.
                t = t < 0 ? t + 1 : (t > 1 ? t - 1 : t);
                double v = t < 1 / 6d ? p + (q - p) * 6 * t
                    : t < 1 / 2d ? q
                    : t < 2 / 3d ? p + (q - p) * (2 / 3d - t) * 6
                    : p;
                return (int)Math.Round(v * 255);
            }
            return Color.FromArgb(a, Channel(h + 1 / 3d), Channel(h), Channel(h - 1 / 3d));
        }
    }
}
