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
    using System.Runtime.CompilerServices;

    public class ColorChart
    {
        public static Dictionary<int, Dictionary<int, Color>> ColorRender(OpenXmlElementList ploatChiles, ThemePart themePart)
        {
            Dictionary<int, Dictionary<int, Color>> dictionary = new Dictionary<int, Dictionary<int, Color>>();
            Color yellowColor = Color.FromArgb(0xff, 0x44, 0x72, 0xc4);
            foreach (OpenXmlElement element in ploatChiles)
            {
                if (element.LocalName == "ser")
                {
                    Dictionary<int, Color> dictionary2 = new Dictionary<int, Color>();
                    int num = 0;
                    foreach (OpenXmlElement element2 in element.ChildElements)
                    {
                        string localName = element2.LocalName;
                        if (!(localName == "idx"))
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
                                        if (dictionary2.ContainsKey(key))
                                        {
                                            dictionary2[key] = _draw.DrawColor;
                                            continue;
                                        }
                                        dictionary2.Add(key, _draw.DrawColor);
                                    }
                                }
                                continue;
                            }
                            foreach (OpenXmlElement element4 in element2.ChildElements)
                            {
                                string str2 = element4.LocalName;
                                switch (str2)
                                {
                                    case "solidFill":
                                        SolidFill fill2 = element4 as SolidFill;
                                        xColorFromDraw _draw2 = new xColorFromDraw();
                                        _draw2.SetColor(fill2, themePart);
                                        yellowColor = _draw2.DrawColor;
                                        dictionary2[-1] = yellowColor;
                                        break;
                                    case "ln":
                                        foreach (OpenXmlElement element5 in element4.ChildElements)
                                        {
                                            if (element5.LocalName == "solidFill" && !dictionary2.ContainsKey(-1))
                                            {
                                                SolidFill fill3 = element5 as SolidFill;
                                                xColorFromDraw _draw3 = new xColorFromDraw();
                                                _draw3.SetColor(fill3, themePart);
                                                yellowColor = _draw3.DrawColor;
                                                dictionary2[-1] = yellowColor;
                                            }
                                        }
                                        break;
                                    case "pattFill":
                                        break;
                                }
                            }
                        }
                        else
                        {
                            num = Convert.ToInt32((element2 as DocumentFormat.OpenXml.Drawing.Charts.Index)?.Val?.Value);
                        }
                    }
                    if (!dictionary2.ContainsKey(-1))
                    {
                        dictionary2[-1] = Color.FromArgb(0xff, 0x44, 0x72, 0xc4);
                    }
                    dictionary.Add(num, dictionary2);
                }
            }
            return dictionary;
        }

        public static Dictionary<int, Dictionary<int, Color>> CorRender(OpenXmlElementList ploatChiles, ThemePart themePart)
        {
            Dictionary<int, Dictionary<int, Color>> dictionary = new Dictionary<int, Dictionary<int, Color>>();
            Color yellowColor = Color.FromArgb(0xff, 0x44, 0x72, 0xc4);
            foreach (OpenXmlElement element in ploatChiles)
            {
                if (element.LocalName == "ser")
                {
                    Dictionary<int, Color> dictionary2 = new Dictionary<int, Color>();
                    int num = 0;
                    foreach (OpenXmlElement element2 in element.ChildElements)
                    {
                        string localName = element2.LocalName;
                        if (!(localName == "idx"))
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
                                        if (dictionary2.ContainsKey(key))
                                        {
                                            dictionary2[key] = _draw.DrawColor;
                                            continue;
                                        }
                                        dictionary2.Add(key, _draw.DrawColor);
                                    }
                                }
                                continue;
                            }
                            foreach (OpenXmlElement element4 in element2.ChildElements)
                            {
                                string str = element4.LocalName;
                                if (!(str == "ln"))
                                {
                                    if (str == "solidFill")
                                    {
                                        SolidFill fill2 = element4 as SolidFill;
                                        xColorFromDraw _draw2 = new xColorFromDraw();
                                        _draw2.SetColor(fill2, themePart);
                                        yellowColor = _draw2.DrawColor;
                                        dictionary2[-1] = yellowColor;
                                    }
                                    continue;
                                }
                                foreach (OpenXmlElement element5 in element4.ChildElements)
                                {
                                    if (element5.LocalName == "solidFill")
                                    {
                                        SolidFill fill3 = element5 as SolidFill;
                                        xColorFromDraw _draw3 = new xColorFromDraw();
                                        _draw3.SetColor(fill3, themePart);
                                        yellowColor = _draw3.DrawColor;
                                        dictionary2[-1] = yellowColor;
                                    }
                                }
                            }
                        }
                        else
                        {
                            num = Convert.ToInt32((element2 as DocumentFormat.OpenXml.Drawing.Charts.Index)?.Val?.Value);
                        }
                    }
                    dictionary.Add(num, dictionary2);
                }
            }
            return dictionary;
        }
    }
}
