/*
 * Renders chart axis category labels and a one-row legend onto a System.Drawing Graphics, reading
 * the text styling from Open XML chart elements. GetBottomImg finds each category axis beside the
 * given plot child and passes its txPr to GetbModRunProp, which yields a pixel font size and style
 * flags. It then measures the widest category label and, from that width and the slot sizes, picks
 * DrawBarImg, DrawVerticalImg or DrawRowImg. Those three share one pattern: they walk
 * dicCat.Values in order, build a font for each label and place it by its index. DrawForexam is
 * separate and lays out legend entries left to right, each as a coloured square followed by a
 * name.
 */
using Cylerel.Excel.Plus.xChart;
using static Cylerel.Excel.Plus.xChart.DicFormat;
using static Cylerel.Excel.Plus.xChart.ExcelStyle;
using static Cylerel.Excel.Plus.Func.Area;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using DocumentFormat.OpenXml.Drawing.Charts;
namespace Cylerel.Excel.Plus.ExampleChart
{
    /// <summary>
    /// Every method is static and works only through its arguments and the Graphics passed in.
    /// DrawBarImg leaves that Graphics' text rendering hint changed, while DrawVerticalImg restores
    /// its transform after each label.
    /// </summary>
    public class BottomChart
    {
        /// <summary>
        /// 画x轴小节点文本信息
        /// </summary>
        /// <param name="ploatChile"></param>
        /// <param name="bMap"></param>
        /// <param name="pX"></param>
        /// <param name="pY"></param>
        /// <param name="graphics"></param>
        /// <param name="brush"></param>
        /// <param name="dicCat"></param>
        /// <param name="ptw"></param>
        /// <param name="xDistance"></param>
        /// <param name="Margin"></param>
        /// <param name="JianJu"></param>
        public static void GetBottomImg(OpenXmlElement ploatChile, Bitmap bMap, float pX, float pY, System.Drawing.Graphics graphics, System.Drawing.Brush brush, Dictionary<int, object> dicCat, float ptw, float xDistance, float Margin, float JianJu, ChartPos pos,float classChart,float typeNume,string dir="",string type="")
        {
            // Searches the siblings of ploatChile, the children of its parent, for catAx elements.
            // If there is none, nothing is drawn; each catAx that has a txPr triggers one full
            // draw of all labels.
            foreach (OpenXmlElement chile in ploatChile.Parent.ChildElements)
            {
                if (chile.LocalName == "catAx")
                {
                    foreach (OpenXmlElement catAxChile in chile.ChildElements)
                    {
                        if (catAxChile.LocalName == "txPr")
                        {

                            ModRunProp style = GetbModRunProp(catAxChile as TextProperties);
                            // Starts with all four FontStyle flags and clears each one the run
                            // properties do not ask for. Bold and italic follow their booleans,
                            // strikeout is dropped when Strike is null or "noStrike", and
                            // underline is kept only for "sng".
                            System.Drawing.FontStyle styleFont = System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Underline | System.Drawing.FontStyle.Strikeout;
                            if (!style.Bold)
                            {
                                styleFont = styleFont & ~FontStyle.Bold;
                            }
                            if (!style.Itali)
                            {
                                styleFont = styleFont & ~FontStyle.Italic;
                            }
                            if ("noStrike".Equals(style.Strike) || style.Strike == null)
                            {
                                styleFont = styleFont & ~FontStyle.Strikeout;
                            }
                            if (!"sng".Equals(style.Underlin))
                            {
                                styleFont = styleFont & ~FontStyle.Underline;
                            }
                            StringFormat catformat = StringFormat.GenericTypographic;
                            float maxLen = 0;
                            float fontWidth = 0;
                            float rightPintNo = 0;
                            // The measuring font uses pixel units, so style.Size is read as
                            // pixels, matching how GetbModRunProp scales the size.
                            System.Drawing.Font Catfont = new System.Drawing.Font("宋体", style.Size, styleFont, System.Drawing.GraphicsUnit.Pixel);
                            // Finds the widest label: fontWidth keeps its measured width and
                            // rightPintNo its height. Widths are compared after Convert.ToInt32
                            // rounding, so a label that rounds to the current maximum does not
                            // replace it. The foreach casts each value to string, so a non-string
                            // value throws InvalidCastException. With an empty dicCat both stay 0,
                            // and every draw method below has nothing to loop over.
                            foreach (string catsKey in dicCat.Values)
                            {
                                SizeF catSizeF = graphics.MeasureString(catsKey, Catfont, 0, catformat);
                                if (System.Convert.ToInt32(catSizeF.Width) > maxLen)
                                {
                                    maxLen = System.Convert.ToInt32(catSizeF.Width);
                                    fontWidth = catSizeF.Width;
                                    rightPintNo = catSizeF.Height;
                                }
                            }
                            // roText is the slot width xDistance relative to the widest label
                            // width, scaled by a fixed factor; the stacked branch compares it with
                            // a fixed threshold.
                            float roText = xDistance / fontWidth * 0.79748684f;
                            // xText is the width spanned by typeNume - 1 slots of xDistance plus
                            // typeNume - 2 gaps of classChart. For example, typeNume 3, xDistance
                            // 40 and classChart 10 give 80 + 10 = 90. When typeNume is 2 the gap
                            // term is zero, so the formula and the override below both give
                            // xDistance.
                            float xText = (xDistance * (typeNume - 1)) + (classChart * (typeNume - 2));
                            if (typeNume - 1 == 1)
                            {
                                xText = xDistance;
                            }
                            if (dir == "col")
                            {
                                // For stacked columns, orientation follows roText. Labels are
                                // level ("Axis0") when the ratio reaches the threshold, slanted at
                                // 45 degrees when it falls short but the slot is still wider than
                                // the label height, and turned 90 degrees when the slot is no
                                // wider than that height. Axis0 is also the initial value.
                                if (type == "stacked")
                                {
                                    string txt = "Axis0";
                                    if (roText >= 0.41379315f)
                                    {
                                        txt = "Axis0";
                                    }
                                    else if (roText < 0.41379315f && xDistance > rightPintNo)
                                    {
                                        txt = "Axis45";
                                    }
                                    else if (xDistance <= rightPintNo)
                                    {
                                        txt = "Axis90";
                                    }

                                    DrawVerticalImg(styleFont, catformat, pX, pY, graphics, brush, dicCat, xDistance, Margin, JianJu, style, txt);
                                }
                                else if (xText / fontWidth >= 0.78450197f)
                                {
                                    // Outside stacked, the same kind of ratio test is applied to
                                    // xText, the whole group width. When the group is wide enough,
                                    // or narrower but larger than the label height, DrawBarImg
                                    // centres labels per group; otherwise DrawVerticalImg draws
                                    // them level.
                                    DrawBarImg(styleFont, catformat, pX, pY, graphics, brush, dicCat, xDistance, Margin, JianJu, style, dicCat.Values.Count, classChart, typeNume);
                                }
                                else if (xText / fontWidth < 0.78450197f && xText > rightPintNo)
                                {
                                    DrawBarImg(styleFont, catformat, pX, pY, graphics, brush, dicCat, xDistance, Margin, JianJu, style, dicCat.Values.Count, classChart, typeNume);
                                }
                                else if (xText <= rightPintNo)
                                {
                                    DrawVerticalImg(styleFont, catformat, pX, pY, graphics, brush, dicCat, xDistance, Margin, JianJu, style, txt: "Axis0");
                                }
                            }
                            else if (dir == "row")
                            {
                                // For dir "row", labels are stacked vertically beside the axis,
                                // and JianJu becomes each label's slot height. Any dir other than
                                // "col" or "row" draws nothing.
                                DrawRowImg(styleFont,catformat, pX, pY, graphics, brush, dicCat, JianJu, style, fontWidth, Catfont);
                            }
                            // Catfont is disposed only here; DrawRowImg overwrites its own copy of
                            // the reference before use, so it never disposes this instance.
                            Catfont.Dispose();

                        }
                    }
                }
            }
        }

        /// <summary>
        /// 设置X轴上文本的样式
        /// </summary>
        /// <param name="textProperties"></param>
        /// <returns></returns>
        private static ModRunProp GetbModRunProp(TextProperties textProperties)
        {
            // Copies each bodyPr attribute that is present (rotation, spacing, overflow, vertical
            // text, wrap, anchor) into a ModBody, matching on the attribute's local name; other
            // attributes are skipped.
            ModBody bodyProp = new ModBody();
            if (textProperties.BodyProperties == null)
            {
                bodyProp = new ModBody();
            }
            else
            {
                DocumentFormat.OpenXml.Drawing.BodyProperties BodyProp = textProperties.BodyProperties;
                foreach (OpenXmlAttribute attr in BodyProp.GetAttributes())
                {
                    string localName = attr.LocalName;
                    switch (localName)
                    {
                        case "rot":
                            bodyProp.Rot = BodyProp.Rotation;
                            break;
                        case "spcFirstLastPara":
                            bodyProp.SpcFirstLastPara = BodyProp.ColumnSpacing;
                            break;
                        case "vertOverflow":
                            bodyProp.VertOverflow = BodyProp.VerticalOverflow;
                            break;
                        case "vert":
                            bodyProp.Vert = BodyProp.Vertical;
                            break;
                        case "wrap":
                            bodyProp.Wrap = BodyProp.Wrap;
                            break;
                        case "anchor":
                            bodyProp.Anchor = BodyProp.Anchor;
                            break;
                        case "anchorCtr":
                            bodyProp.AnchorCtr = BodyProp.AnchorCenter;
                            break;
                        default:
                            break;
                    }
                }
            }



            //字体属性
            foreach (OpenXmlElement chile in textProperties.ChildElements)
            {
                // Only the first a:defRPr found under a paragraph's pPr is used, because the
                // method returns as soon as it has read one. Later paragraphs are ignored, and
                // only the attributes actually present are copied, so absent ones keep
                // ModRunProp's own initial values.
                if (chile.LocalName == "p")
                {
                    DocumentFormat.OpenXml.Drawing.Paragraph a_p = chile as DocumentFormat.OpenXml.Drawing.Paragraph;
                    ModRunProp modRuninfo = null;
                    // A paragraph without ParagraphProperties is skipped, and the search moves on
                    // to the next child.
                    if (a_p.ParagraphProperties != null)
                    {
                        foreach (OpenXmlElement a_pPr in a_p.ChildElements)
                        {
                            if (a_pPr.LocalName == "pPr")
                            {
                                foreach (OpenXmlElement a_defRPr in a_pPr.ChildElements)
                                {
                                    if (a_defRPr.LocalName == "defRPr")
                                    {
                                        modRuninfo = new ModRunProp();
                                        DocumentFormat.OpenXml.Drawing.DefaultRunProperties a_d_defRPr = a_defRPr as DocumentFormat.OpenXml.Drawing.DefaultRunProperties;
                                        foreach (OpenXmlAttribute attr in a_defRPr.GetAttributes())
                                        {

                                            string localName = attr.LocalName;
                                            switch (localName)
                                            {
                                                case "u":
                                                    modRuninfo.Underlin = a_d_defRPr.Underline;
                                                    break;
                                                case "i":
                                                    modRuninfo.Itali = a_d_defRPr.Italic;
                                                    break;
                                                case "b":
                                                    modRuninfo.Bold = a_d_defRPr.Bold;
                                                    break;
                                                case "sz":
                                                    // sz is in hundredths of a point, and the factor
                                                    // turns it into the size later given to fonts built
                                                    // with GraphicsUnit.Pixel. For example, sz 900 (9
                                                    // pt) gives 124 * 900 / 10000 = 11.16, and sz 1000
                                                    // gives 12.4.
                                                    modRuninfo.Size = 124f * (int)a_d_defRPr.FontSize / 10000f;
                                                    break;
                                                case "strike":
                                                    modRuninfo.Strike = a_d_defRPr.Strike;
                                                    break;
                                                default:
                                                    break;
                                            }

                                        }
                                        return modRuninfo;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            //无defRPr时按默认9磅
            return new ModRunProp { Size = 11.16f };
        }

        /// <summary>
        /// 画柱形和条形图x轴文本信息
        /// </summary>
        /// <param name="fontStyle"></param>
        /// <param name="format"></param>
        /// <param name="posX"></param>
        /// <param name="posY"></param>
        /// <param name="graphics"></param>
        /// <param name="brush"></param>
        /// <param name="dicCat"></param>
        /// <param name="xDistance"></param>
        /// <param name="margin"></param>
        /// <param name="spacing"></param>
        /// <param name="runProp"></param>
        /// <param name="elCount"></param>
        /// <param name="classChart"></param>
        /// <param name="typeNume"></param>
        /// <param name="type"></param>
		private static void DrawBarImg(FontStyle fontStyle, StringFormat format, float posX, float posY, Graphics graphics, Brush brush, Dictionary<int, object> dicCat, float xDistance, float margin, float spacing, Cylerel.Excel.Plus.xChart.ExcelStyle.ModRunProp runProp, int elCount,float classChart,float typeNume, string type = "")
        {
            
            // xShuZhi is half of the group width xText computed in GetBottomImg. For example,
            // typeNume 3, xDistance 40 and classChart 10 give (80 + 10) / 2 = 45.
            float xShuZhi = ((typeNume-1)*xDistance+(typeNume-2)*classChart)/2;
            // The first label starts a quarter of the group width past posX + margin; with the
            // numbers above, posX 50 and margin 5 give 22.5 + 55 = 77.5.
            float textX = xShuZhi / 2f + posX + margin;
            // The hint is set on the caller's Graphics and stays in effect after this method
            // returns.
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            int catidx = 0;
            foreach (string catText in dicCat.Values)
            {
                System.Drawing.Font DrawfontNum = new System.Drawing.Font("楷体", runProp.Size, fontStyle, System.Drawing.GraphicsUnit.Pixel);
                SizeF sizeF = graphics.MeasureString(catText, DrawfontNum, 0, format);
                // Each later label moves right by one and a half times xShuZhi plus spacing. With
                // spacing 20 that is 45 + 20 + 22.5 = 87.5, so the second label starts at 165. For
                // typeNume 2 the step is instead spacing minus a quarter of the group width.
                if (catidx!=0)
                {
                    if (typeNume-1==1)
                    {
                        textX += spacing - xShuZhi / 2f;
                    }
                    else
                    {
                        textX += xShuZhi + spacing + xShuZhi / 2;
                    }
                }
                
                // The label is drawn at its measured width, 6 units below posY, in a box 40 units
                // taller than the font size.
                graphics.DrawString(catText, DrawfontNum, brush, new System.Drawing.RectangleF(textX, posY + 6f, sizeF.Width, runProp.Size + 40), format);
                catidx++;
                DrawfontNum.Dispose();

            }
        }

        /// <summary>
        /// Draws a one-row chart legend. The layout starts from a default box at 29.8% / 89.6% of
        /// the drawing area, 40% wide and 7% high, which DrawChar.Model then replaces using leng.
        /// Nothing is drawn when leng is null, when the first ValueInfo's NameType is not "type",
        /// or when its TypeList is empty. list must hold at least one item, because its first
        /// element is read without a null check.
        /// </summary>
        public static void DrawForexam(List<ValueInfo> list, float drawWidth, float drawHeight, DocumentFormat.OpenXml.OpenXmlElement leng, Bitmap bitmap, System.Drawing.Graphics graphics, System.Drawing.Brush brush, ThemePart themePart, System.Drawing.Pen pen, Dictionary<int, Dictionary<int, Color>> listColor,string type="")
        {
            ChartPos legendDefault = new Func.Area.ChartPos(0.298f * drawWidth, 0.896f * drawHeight, 0.4f * drawWidth, 0.07f * drawHeight);
            legendDefault = DrawChar.Model(leng, legendDefault, drawWidth, drawHeight);

            if (leng != null)
            {
                ValueInfo valueInfo = list.FirstOrDefault();
                Dictionary<int, Dictionary<string, Color>> typeDict = new Dictionary<int, Dictionary<string, Color>>();
                if ("type".Equals(valueInfo.NameType))
                {
                    typeDict = valueInfo.TypeList;
                }
                
                List<ModRunProp> styList = ChartTextHelper.ReadRunProperties(leng, themePart);
                // The largest run size in styList picks moRuEa, whose font is used to measure
                // key0. With no run properties, maxSize falls back to 9 and moRuEa is null.
                float maxSize = styList.Count == 0 ? 9 :styList.Max(n => n.Size);
                var moRuEa=styList.Where(m => m.Size == maxSize).FirstOrDefault();
                if (typeDict.Count <= 0)
                {
                    return;
                }
                // key0 is the first name under typeDict key 0 when styList is empty, otherwise
                // under moRuEa.Idx, so typeDict must contain that key or the indexer throws
                // KeyNotFoundException. Its measured height sets the marker size for every entry.
                string key0 = typeDict[styList.Count==0?0: moRuEa.Idx].Keys.FirstOrDefault();
                // xText is the running horizontal offset of the next marker; xtext trails one
                // entry behind and gives the offset where the current entry's text starts.
                int xText = 0;
                int xtext= 0;
                string fontName = "宋体";
                int serIdx = 0;
                int pieidx = 0;
                var keys = typeDict.Keys;
                // One legend entry is drawn per typeDict key, in the dictionary's enumeration
                // order. Run properties are matched to the key by Idx; without a match the entry
                // uses black, size 11.16 and the East Asian font named in the code.
                foreach (var didx in keys)
                {
                    Dictionary<string, Color> keyValuePairsSer = typeDict[didx];
                    Cylerel.Excel.Plus.xChart.ExcelStyle.ModRunProp modRun = styList.Where(M => M.Idx == didx).FirstOrDefault();
                    if (modRun == null)
                    {
                        modRun = new Cylerel.Excel.Plus.xChart.ExcelStyle.ModRunProp();
                        modRun.ColorStr = Color.Black;
                        modRun.Size = 11.16f;
                        modRun.EastAsianFont = "宋体";
                    }
                    FontStyle styleFont = System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Underline | System.Drawing.FontStyle.Strikeout;
                    if (!modRun.Bold)
                    {
                        styleFont = styleFont & ~FontStyle.Bold;
                    }
                    if (!modRun.Itali)
                    {
                        styleFont = styleFont & ~FontStyle.Italic;
                    }
                    if ("noStrike".Equals(modRun.Strike)||modRun.Strike==null)
                    {
                        styleFont = styleFont & ~FontStyle.Strikeout;
                    }
                    if (!"sng".Equals(modRun.Underlin))
                    {
                        styleFont = styleFont & ~FontStyle.Underline;
                    }
                    string text = typeDict[didx].Keys.FirstOrDefault();
                    System.Drawing.Color dictColors = System.Drawing.Color.Blue;
                    // For pie charts, every name and colour comes from typeDict[0], taken by
                    // position pieidx. typeDict[0] therefore needs at least as many entries as
                    // typeDict has keys, or ToList()[pieidx] throws ArgumentOutOfRangeException.
                    // Other chart types use the first name and first colour of each key's own
                    // dictionary.
                    if (type == "pieChart")
                    {
                        text = typeDict[0].Keys.ToList()[pieidx];
                        dictColors = typeDict[0].Values.ToList()[pieidx];
                        pieidx++;
                    }
                    else
                    {
                        text = typeDict[didx].Keys.FirstOrDefault();
                    }

                    // An empty or null name becomes the literal prefix followed by
                    // Func.ser[serIdx], where serIdx counts entries from 0.
                    text = text == ""|text==null ? "系列" + Func.ser[serIdx] : text;
                    // Any character above code 128 selects the East Asian font for the whole name;
                    // otherwise the Latin font is used.
                    if (text.Any(m => m > 128))
                    {
                        fontName = modRun.EastAsianFont;
                    }
                    else
                    {
                        fontName = modRun.Latin;
                    }
                    StringFormat stringFormat0 = new StringFormat();
                    stringFormat0.LineAlignment = StringAlignment.Center;
                    // Unlike the axis-label fonts, these fonts are created without a GraphicsUnit
                    // argument and therefore use points.
                    Font Seriefont = new System.Drawing.Font(fontName, modRun.Size, styleFont);
                    SizeF textSize = graphics.MeasureString(text, Seriefont);
                    Font typefont = new System.Drawing.Font(moRuEa == null ? modRun.EastAsianFont : moRuEa.EastAsianFont, moRuEa == null ? modRun.Size : moRuEa.Size, styleFont);
                    key0 = key0 == "" | key0==null ? "系列" + Func.ser[serIdx] : key0;
                    SizeF key = graphics.MeasureString(key0, typefont);
                    // The marker is a square whose side is half the height of key0's measured
                    // line.
                    float markerSize = key.Height * 0.5f;
                    float textWidth = textSize.Width;
                    int entryWidth = (int)markerSize + (int)textWidth;
                    using (SolidBrush textBrush = new SolidBrush(modRun.ColorStr), markerBrush = new SolidBrush(type == "pieChart" ? dictColors : keyValuePairsSer.Values.FirstOrDefault()))
                    {
                        // The marker is centred vertically on the legend box's middle line and
                        // sits 6% of the box width in from its left edge, plus the running offset.
                        graphics.FillRectangle(markerBrush, new System.Drawing.Rectangle((int)(legendDefault.PosX + 0.06f * legendDefault.Width) + xText, (int)(legendDefault.PosY + legendDefault.Height / 2f) - (int)(key.Height * 0.5f / 2f), (int)(key.Height * 0.5f), (int)(key.Height * 0.5f)));
                        // The next entry moves right by the integer marker width, the integer text
                        // width and 6 units. For example, with base 112, marker 6 and text 40, the
                        // first marker is at 112 and its text at 122; the second marker is at 164
                        // and its text at 174.
                        xText = xText + entryWidth + 6;
                        // The text box starts 10 units past the marker's left edge and spans the
                        // whole legend box; LineAlignment.Center centres the name vertically
                        // within it.
                        graphics.DrawString(text, Seriefont, textBrush, new RectangleF(legendDefault.PosX + 0.06f * legendDefault.Width + 10 + xtext, legendDefault.PosY, legendDefault.Width, legendDefault.Height), stringFormat0);
                        xtext = xText;
                    }
                    Seriefont.Dispose();
                    typefont.Dispose();
                    stringFormat0.Dispose();

                    serIdx++;
                }
            }
        }

        /// <summary>
        /// 画条形图x轴文本信息
        /// </summary>
        /// <param name="style"></param>
        /// <param name="strFormat"></param>
        /// <param name="pX"></param>
        /// <param name="pY"></param>
        /// <param name="graphics"></param>
        /// <param name="brush"></param>
        /// <param name="dicCat"></param>
        /// <param name="minX"></param>
        /// <param name="moRu"></param>
        /// <param name="txt"></param>
        /// <param name="font"></param>
        public static void DrawRowImg(FontStyle style, StringFormat strFormat, float pX, float pY,
                System.Drawing.Graphics graphics, System.Drawing.Brush brush, Dictionary<int, object> dicCat,
                float minX, Cylerel.Excel.Plus.xChart.ExcelStyle.ModRunProp moRu, float txt,Font font)
        {
                // Each label is right-aligned 5 units left of pX and centred vertically in its
                // slot of height minX. For example, pY 20 and minX 30 put the centre of the second
                // label (catidx 1) at 20 + 30 * 1.5 = 65.
                int catidx = 0;
                foreach (string catText in dicCat.Values)
                {
                bool isEastAsian = catText.Any(m => m > 128);
                string DrawfontName = "宋体";
                if (isEastAsian)
                {
                    DrawfontName = moRu.EastAsianFont;
                }
                else
                {
                    DrawfontName = moRu.Latin;
                }
                // The incoming font argument is overwritten here, so this loop disposes only the
                // fonts it creates itself.
                font = new System.Drawing.Font(DrawfontName, moRu.Size, style, System.Drawing.GraphicsUnit.Pixel);
                SizeF sizeF = graphics.MeasureString(catText, font, 0, strFormat);           
                graphics.DrawString(catText, font, brush, new System.Drawing.RectangleF(pX-sizeF.Width-5, pY+minX*(catidx+0.5f)-sizeF.Height/2, sizeF.Width, moRu.Size + 40), strFormat);
                catidx++;
                font.Dispose();
            }
        }

        /// <summary>
        /// 画条形图x轴文本信息 旋转
        /// </summary>
        /// <param name="style"></param>
        /// <param name="strFormat"></param>
        /// <param name="pX"></param>
        /// <param name="pY"></param>
        /// <param name="graphics"></param>
        /// <param name="brush"></param>
        /// <param name="dicCat"></param>
        /// <param name="xDistance"></param>
        /// <param name="Margin"></param>
        /// <param name="minX"></param>
        /// <param name="moRu"></param>
        /// <param name="txt"></param>
        public static void DrawVerticalImg(FontStyle style, StringFormat strFormat, float pX, float pY,
            System.Drawing.Graphics graphics, System.Drawing.Brush brush, Dictionary<int, object> dicCat,
            float xDistance, float Margin, float minX, Cylerel.Excel.Plus.xChart.ExcelStyle.ModRunProp moRu, string txt = "Axis0")
        {
            // Each label is offset from the previous one by one slot step of xDistance + minX,
            // except in Axis90, which steps by half of xDistance. The font is chosen per label by
            // script, as in DrawRowImg.
            int catidx = 0;
            foreach (string catText in dicCat.Values)
            {
                bool isEastAsian = catText.Any(m => m > 128);
                string DrawfontName = "宋体";
                if (isEastAsian)
                {
                    DrawfontName = moRu.EastAsianFont;
                }
                else
                {
                    DrawfontName = moRu.Latin;
                }
                System.Drawing.Font font = new System.Drawing.Font(DrawfontName, moRu.Size, style, System.Drawing.GraphicsUnit.Pixel);
                SizeF sizeF = graphics.MeasureString(catText, font, 0, strFormat);
                if (txt == "Axis0")
                {
                    // Axis0: the label is drawn level, its left edge at pX + Margin plus the step,
                    // 5 units below pY.
                    graphics.DrawString(catText, font, brush, new System.Drawing.RectangleF(pX + Margin + catidx * xDistance + minX * catidx, pY + 5, sizeF.Width, moRu.Size + 20), strFormat);

                }
                else if (txt == "Axis45")
                {
                    // Axis45: the origin moves to the label's anchor, lowered by the text width,
                    // then rotates 45 degrees counterclockwise. Drawing at (0,0) then lays the
                    // text along that slant, climbing up and to the right from below the axis.
                    graphics.TranslateTransform(pX + Margin / 2f + (catidx * minX + catidx * xDistance), pY + sizeF.Width);
                    graphics.RotateTransform(-45);
                    graphics.DrawString(catText, font, brush, new System.Drawing.RectangleF(0f, 0f, sizeF.Width, moRu.Size + 20), strFormat);
                    // The rotation is undone before the translation, reversing the order of
                    // application, so the transform is back to its previous value for the next
                    // label and for any later drawing.
                    graphics.RotateTransform(45);
                    graphics.TranslateTransform(-(pX + Margin / 2f + (catidx * minX + catidx * xDistance)), -pY - sizeF.Width);

                }
                else if (txt == "Axis90")
                {
                    // Axis90: the same pattern with a -90 degree turn, so the text reads bottom to
                    // top, starting 2.2 units below pY plus the text width.
                    graphics.TranslateTransform(pX+Margin+(catidx*minX+catidx*xDistance/2), pY + sizeF.Width+2.2f);
                    graphics.RotateTransform(-90);
                    graphics.DrawString(catText, font, brush, new System.Drawing.RectangleF(0f, 0f, sizeF.Width, moRu.Size + 20), strFormat);
                    graphics.RotateTransform(90);
                    graphics.TranslateTransform(-(pX + Margin + (catidx * minX + catidx * xDistance/2)), -pY - sizeF.Width-2.2f);

                }


                catidx++;
                font.Dispose();
            }
        }
    }
}
