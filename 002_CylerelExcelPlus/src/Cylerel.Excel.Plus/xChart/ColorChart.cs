/*
 * Builds per-series colour maps for a chart by walking the plot-area child elements passed in and
 * reading each series' shape properties and data-point overrides. Both methods return a dictionary
 * keyed by the series' idx value. Each inner dictionary maps a data-point index to its solid fill
 * colour and reserves key -1 for the series-wide colour. Every fill is resolved by a new
 * xColorFromDraw against the given theme part. The methods differ in how a line fill competes with
 * the shape fill and in whether a default series colour is supplied.
 */
namespace Cylerel.Excel.Plus.xChart
{
    using Cylerel.Excel.xColor;
    using DocumentFormat.OpenXml;
    using DocumentFormat.OpenXml.Drawing;
    using DocumentFormat.OpenXml.Drawing.Charts;
    using DocumentFormat.OpenXml.Packaging;
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    public class ColorChart
    {
        /// <summary>
        /// A series-level solidFill always wins over a line solidFill here, and a series that ends
        /// with no -1 entry gets the default colour 0xFF4472C4.
        /// </summary>
        public static Dictionary<int, Dictionary<int, Color>> ColorRender(OpenXmlElementList ploatChiles, ThemePart themePart)
        {
            Dictionary<int, Dictionary<int, Color>> colors = new Dictionary<int, Dictionary<int, Color>>();
            Color serColor = Color.FromArgb(0xff, 0x44, 0x72, 0xc4);
            foreach (OpenXmlElement element in ploatChiles)
            {
                // Only ser children produce an entry; every other plot-area child is skipped.
                if (element.LocalName == "ser")
                {
                    Dictionary<int, Color> serColors = new Dictionary<int, Color>();
                    // Stays 0 when the series has no idx child.
                    int serIdx = 0;
                    foreach (OpenXmlElement element2 in element.ChildElements)
                    {
                        string localName = element2.LocalName;
                        if (localName != "idx")
                        {
                            if (localName != "spPr")
                            {
                                if (localName != "dPt")
                                {
                                    continue;
                                }
                                DataPoint point = element2 as DataPoint;
                                // A data point without an index gets key 0, so it shares that key
                                // with point 0.
                                int key = 0;
                                if (point.Index?.Val != null)
                                {
                                    key = (int)point.Index.Val.Value;
                                }
                                if (point.ChartShapeProperties == null)
                                {
                                    continue;
                                }
                                foreach (OpenXmlElement element3 in point.ChartShapeProperties.ChildElements)
                                {
                                    if (element3.LocalName == "solidFill")
                                    {
                                        SolidFill fill = element3 as SolidFill;
                                        xColorFromDraw _draw = new xColorFromDraw();
                                        _draw.SetColor(fill, themePart);
                                        // A later solidFill for the same key, from the same or a
                                        // later dPt, replaces the earlier colour, so the last one
                                        // in document order is kept.
                                        if (serColors.ContainsKey(key))
                                        {
                                            serColors[key] = _draw.DrawColor;
                                            continue;
                                        }
                                        serColors.Add(key, _draw.DrawColor);
                                    }
                                }
                                continue;
                            }
                            foreach (OpenXmlElement element4 in element2.ChildElements)
                            {
                                string spPrName = element4.LocalName;
                                switch (spPrName)
                                {
                                    case "solidFill":
                                        SolidFill fill2 = element4 as SolidFill;
                                        xColorFromDraw _draw2 = new xColorFromDraw();
                                        _draw2.SetColor(fill2, themePart);
                                        serColor = _draw2.DrawColor;
                                        // A shape solidFill overwrites -1 unconditionally, even if
                                        // a line fill was stored first.
                                        serColors[-1] = serColor;
                                        break;
                                    case "ln":
                                        foreach (OpenXmlElement element5 in element4.ChildElements)
                                        {
                                            // A line fill is taken only while -1 is still empty.
                                            // With ln red before solidFill blue, -1 becomes red
                                            // and then blue; with solidFill blue first, the line
                                            // is ignored and -1 stays blue.
                                            if (element5.LocalName == "solidFill" && !serColors.ContainsKey(-1))
                                            {
                                                SolidFill fill3 = element5 as SolidFill;
                                                xColorFromDraw _draw3 = new xColorFromDraw();
                                                _draw3.SetColor(fill3, themePart);
                                                serColor = _draw3.DrawColor;
                                                serColors[-1] = serColor;
                                            }
                                        }
                                        break;
                                    // Pattern fills add no colour, so a series using only one
                                    // falls back to the default at the end.
                                    case "pattFill":
                                        break;
                                }
                            }
                        }
                        else
                        {
                            // A missing Val yields a null boxed value, which Convert.ToInt32 turns
                            // into 0.
                            serIdx = Convert.ToInt32((element2 as DocumentFormat.OpenXml.Drawing.Charts.Index)?.Val?.Value);
                        }
                    }
                    // Guarantees every series map from this method has a -1 entry.
                    if (!serColors.ContainsKey(-1))
                    {
                        serColors[-1] = Color.FromArgb(0xff, 0x44, 0x72, 0xc4);
                    }
                    // Dictionary.Add throws ArgumentException when two series share an idx,
                    // including two series that both lack one and so both use 0.
                    colors.Add(serIdx, serColors);
                }
            }
            return colors;
        }

        /// <summary>
        /// Same walk as ColorRender, except that every line solidFill overwrites -1 and no default
        /// is added. The series colour is therefore whichever solidFill under spPr or its ln comes
        /// last, and a series with neither has no -1 key.
        /// </summary>
        public static Dictionary<int, Dictionary<int, Color>> CorRender(OpenXmlElementList ploatChiles, ThemePart themePart)
        {
            Dictionary<int, Dictionary<int, Color>> colors = new Dictionary<int, Dictionary<int, Color>>();
            Color serColor = Color.FromArgb(0xff, 0x44, 0x72, 0xc4);
            foreach (OpenXmlElement element in ploatChiles)
            {
                if (element.LocalName == "ser")
                {
                    Dictionary<int, Color> serColors = new Dictionary<int, Color>();
                    int serIdx = 0;
                    foreach (OpenXmlElement element2 in element.ChildElements)
                    {
                        string localName = element2.LocalName;
                        if (localName != "idx")
                        {
                            if (localName != "spPr")
                            {
                                if (localName != "dPt")
                                {
                                    continue;
                                }
                                DataPoint point = element2 as DataPoint;
                                int key = 0;
                                if (point.Index?.Val != null)
                                {
                                    key = (int)point.Index.Val.Value;
                                }
                                if (point.ChartShapeProperties == null)
                                {
                                    continue;
                                }
                                foreach (OpenXmlElement element3 in point.ChartShapeProperties.ChildElements)
                                {
                                    if (element3.LocalName == "solidFill")
                                    {
                                        SolidFill fill = element3 as SolidFill;
                                        xColorFromDraw _draw = new xColorFromDraw();
                                        _draw.SetColor(fill, themePart);
                                        if (serColors.ContainsKey(key))
                                        {
                                            serColors[key] = _draw.DrawColor;
                                            continue;
                                        }
                                        serColors.Add(key, _draw.DrawColor);
                                    }
                                }
                                continue;
                            }
                            foreach (OpenXmlElement element4 in element2.ChildElements)
                            {
                                string spPrName = element4.LocalName;
                                // Children of spPr other than ln and solidFill, such as pattFill,
                                // contribute nothing.
                                if (spPrName != "ln")
                                {
                                    if (spPrName == "solidFill")
                                    {
                                        SolidFill fill2 = element4 as SolidFill;
                                        xColorFromDraw _draw2 = new xColorFromDraw();
                                        _draw2.SetColor(fill2, themePart);
                                        serColor = _draw2.DrawColor;
                                        serColors[-1] = serColor;
                                    }
                                    continue;
                                }
                                foreach (OpenXmlElement element5 in element4.ChildElements)
                                {
                                    // Unlike ColorRender, this always overwrites. With solidFill
                                    // blue followed by ln red, -1 ends red.
                                    if (element5.LocalName == "solidFill")
                                    {
                                        SolidFill fill3 = element5 as SolidFill;
                                        xColorFromDraw _draw3 = new xColorFromDraw();
                                        _draw3.SetColor(fill3, themePart);
                                        serColor = _draw3.DrawColor;
                                        serColors[-1] = serColor;
                                    }
                                }
                            }
                        }
                        else
                        {
                            serIdx = Convert.ToInt32((element2 as DocumentFormat.OpenXml.Drawing.Charts.Index)?.Val?.Value);
                        }
                    }
                    // Callers must handle a missing -1 entry here; the same duplicate-idx
                    // exception applies as in ColorRender.
                    colors.Add(serIdx, serColors);
                }
            }
            return colors;
        }
    }
}
