/*
 * Paints a chart's title onto a GDI+ Graphics, reading it from the Open XML chart element.
 * DrawChartTitle walks the title's children in document order. Rich text under tx goes through
 * ReadRichTextRuns, which turns it into styled runs, and DrawRuns then paints those runs left to
 * right from (x, y). A title without rich text is painted later, as plain text sized from txPr by
 * ReadDefaultRunProperties. A local flag set by the rich branch stops the txPr branch from
 * painting a second copy, and the theme part is used to resolve fill colours and typeface names.
 */
using DocumentFormat.OpenXml.Drawing.Charts;
using DocumentFormat.OpenXml.Packaging;
using Cylerel.Excel.xColor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;

namespace Cylerel.Excel.Plus.xChart
{
    /// <summary>
    /// Static helpers only; the class keeps no state between calls, and everything a call needs
    /// arrives through its parameters.
    /// </summary>
    public class xTitle
    {
        /// <summary>
        /// Draws nothing when the chart element has no Title child, or when that title has neither
        /// a rich tx nor a txPr child. The titleText argument is only a starting value: a
        /// cell-referenced tx replaces it with the cached cell text.
        /// </summary>
        internal static void DrawChartTitle(DocumentFormat.OpenXml.OpenXmlElement chartElement, Bitmap bitmap, float x, float y, Graphics graphics, Brush brush, string titleText, ThemePart themePart)
        {
            // Set to 1 once rich text has been drawn; the txPr branch checks it so the title is
            // not painted twice.
            int richDrawn = 0;
            // Only the first Title child is used; any further Title elements are ignored.
            DocumentFormat.OpenXml.Drawing.Charts.Title title = chartElement.Elements<DocumentFormat.OpenXml.Drawing.Charts.Title>().FirstOrDefault();
            if (title == null)
            {
                return;
            }
            // The txPr branch relies on tx appearing before txPr among the title's children, as
            // the chart schema orders them, so that titleText or richDrawn is already set when
            // txPr is reached.
            foreach (DocumentFormat.OpenXml.OpenXmlElement current in title.ChildElements)
            {
                string localName = current.LocalName;
                if (localName != null)
                {
                    if (localName == "tx")
                    {
                        //标题引用单元格时无富文本，取缓存的单元格文本，由txPr绘制
                        if ((current as DocumentFormat.OpenXml.Drawing.Charts.ChartText).RichText == null)
                        {
                            // If the reference or its cache is absent, titleText becomes null, and
                            // the txPr branch then falls back to the placeholder string.
                            titleText = (current as DocumentFormat.OpenXml.Drawing.Charts.ChartText).StringReference?.StringCache?.InnerText;
                            continue;
                        }
                        // Marks the rich path as taken before drawing, so a later txPr child
                        // leaves the title alone.
                        richDrawn = 1;
                        List<ExcelStyle.ModRun> runs = xTitle.ReadRichTextRuns((current as DocumentFormat.OpenXml.Drawing.Charts.ChartText).RichText, bitmap, x, y, graphics, brush, themePart);
                        xTitle.DrawRuns(runs, x, y, bitmap, graphics, brush);
                    }
                    else if (localName != "rich")
                    {
                        // txPr supplies only the size here; the font family is fixed and the
                        // colour comes from the caller's brush.
                        if (localName == "txPr")
                        {
                            // Reached only for cell-referenced titles or titles with no tx at all;
                            // with no txPr child such a title is never drawn.
                            if (richDrawn == 0)
                            {
                                ExcelStyle.ModRunProp modRunProp = xTitle.ReadDefaultRunProperties(current as DocumentFormat.OpenXml.Drawing.Charts.TextProperties, bitmap, x, y, graphics, brush);
                                // Size is in points; with no defRPr present
                                // ReadDefaultRunProperties yields 14, and a size of 0 from sz
                                // below 100 would make the Font constructor throw.
                                Font font = new Font("宋体", modRunProp.Size);
                                // Both null and empty title text fall back to the same fixed
                                // placeholder string drawn at (x, y).
                                graphics.DrawString((titleText == "" || titleText == null) ? "图表标题" : titleText, font, brush, new PointF(x, y));
                                font.Dispose();
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Flattens every paragraph of the rich text into one run list, with one ModRun per t
        /// element. Paragraph boundaries are not kept, so DrawRuns later places all runs on a
        /// single line. Each run's style is built from its paragraph's defRPr and then overlaid
        /// with its own rPr.
        /// </summary>
        private static List<ExcelStyle.ModRun> ReadRichTextRuns(RichText richText, Bitmap bitmap, float x, float y, Graphics graphics, Brush brush, ThemePart themePart)
        {
            // Starting colour is opaque black; each solidFill met later overwrites it.
            Color drawColor = Color.FromArgb(255, 0, 0, 0);
            // Read once per call and used by every typeface lookup below, at both paragraph and
            // run level.
            ChartTextHelper.ThemeFontNames fontNames = ChartTextHelper.ReadThemeFonts(themePart);
            List<ExcelStyle.ModRun> result = new List<ExcelStyle.ModRun>();
            ExcelStyle.ModBody modBody = new ExcelStyle.ModBody();
            // Each body attribute that is present is copied into modBody; the runs returned by
            // this method do not depend on it.
            if (richText.BodyProperties != null)
            {
                DocumentFormat.OpenXml.Drawing.BodyProperties bodyProperties = richText.BodyProperties;
                foreach (DocumentFormat.OpenXml.OpenXmlAttribute current in bodyProperties.GetAttributes())
                {
                    string localName = current.LocalName;
                    switch (localName)
                    {
                        case "vertOverflow":
                            modBody.VertOverflow = bodyProperties.VerticalOverflow;
                            break;
                        case "anchor":
                            modBody.Anchor = bodyProperties.Anchor;
                            break;
                        case "rot":
                            modBody.Rot = bodyProperties.Rotation;
                            break;
                        case "wrap":
                            modBody.Wrap = bodyProperties.Wrap;
                            break;
                        case "spcFirstLastPara":
                            modBody.SpcFirstLastPara = bodyProperties.ColumnSpacing;
                            break;
                        case "anchorCtr":
                            modBody.AnchorCtr = bodyProperties.AnchorCenter;
                            break;
                        case "vert":
                            modBody.Vert = bodyProperties.Vertical;
                            break;
                    }
                }
            }
            // Only a:p children produce runs; bodyPr and lstStyle siblings are passed over.
            foreach (DocumentFormat.OpenXml.OpenXmlElement paraElement in richText.ChildElements)
            {
                if (paraElement.LocalName == "p")
                {
                    string allText = "";
                    DocumentFormat.OpenXml.Drawing.Paragraph paragraph = paraElement as DocumentFormat.OpenXml.Drawing.Paragraph;
                    ExcelStyle.ModRunProp modRunProp = null;
                    // A paragraph without pPr keeps modRunProp null, and it is replaced by a fresh
                    // default object below.
                    if (paragraph.ParagraphProperties != null)
                    {
                        foreach (DocumentFormat.OpenXml.OpenXmlElement paraChild in paragraph.ChildElements)
                        {
                            if (paraChild.LocalName == "pPr")
                            {
                                foreach (DocumentFormat.OpenXml.OpenXmlElement pPrChild in paraChild.ChildElements)
                                {
                                    if (pPrChild.LocalName == "defRPr")
                                    {
                                        // A new object is created for every defRPr met, so if a
                                        // pPr held more than one, the last would win.
                                        modRunProp = new ExcelStyle.ModRunProp();
                                        DocumentFormat.OpenXml.Drawing.DefaultRunProperties defRP = pPrChild as DocumentFormat.OpenXml.Drawing.DefaultRunProperties;
                                        using (IEnumerator<DocumentFormat.OpenXml.OpenXmlAttribute> enumerator3 = pPrChild.GetAttributes().GetEnumerator())
                                        {
                                            while (enumerator3.MoveNext())
                                            {
                                                DocumentFormat.OpenXml.OpenXmlAttribute attr = enumerator3.Current;
                                                string localName = attr.LocalName;
                                                switch (localName)
                                                {
                                                    case "sz":
                                                        // sz is in hundredths of a point; for example
                                                        // sz=1400 gives 124 × 1400 / 10000 = 17.36.
                                                        modRunProp.Size = 124f * (float)defRP.FontSize / 10000f;
                                                        break;
                                                    case "i":
                                                        // An absent or false i attribute both read as false,
                                                        // because the null check runs before the implicit
                                                        // bool conversion.
                                                        modRunProp.Itali = (defRP.Italic != null && defRP.Italic);
                                                        break;
                                                    case "b":
                                                        modRunProp.Bold = (defRP.Bold != null && defRP.Bold);
                                                        break;
                                                    case "u":
                                                        modRunProp.Underlin = defRP.Underline;
                                                        break;
                                                    case "strike":
                                                        modRunProp.Strike = defRP.Strike;
                                                        break;
                                                }
                                            }
                                        }
                                        // Child elements of defRPr carry the colour and typefaces,
                                        // while the attributes handled above carry size and
                                        // styling.
                                        using (IEnumerator<DocumentFormat.OpenXml.OpenXmlElement> enumerator3 = pPrChild.ChildElements.GetEnumerator())
                                        {
                                            while (enumerator3.MoveNext())
                                            {
                                                DocumentFormat.OpenXml.OpenXmlElement prop = enumerator3.Current;
                                                string localName = prop.LocalName;
                                                string value;
                                                string str;
                                                if (localName != null)
                                                {
                                                    // The resolved colour is stored both on the
                                                    // paragraph defaults and in drawColor, which is not
                                                    // read again after this method fills it.
                                                    if (localName == "solidFill")
                                                    {
                                                        DocumentFormat.OpenXml.Drawing.SolidFill solidFill = prop as DocumentFormat.OpenXml.Drawing.SolidFill;
                                                        xColorFromDraw xColorFromDraw = new xColorFromDraw();
                                                        xColorFromDraw.SetColor(solidFill, themePart);
                                                        drawColor = xColorFromDraw.DrawColor;
                                                        modRunProp.SolidFil = drawColor;
                                                        continue;
                                                    }

                                                    // A theme-relative typeface name is passed through
                                                    // ResolveFontName together with the theme fonts read
                                                    // at the start.
                                                    if (localName == "latin")
                                                    {
                                                        value = prop.GetAttribute("typeface", "").Value;
                                                        str = ChartTextHelper.ResolveFontName(fontNames, value);
                                                        modRunProp.Latin = str;
                                                        continue;
                                                    }

                                                    if (localName == "ea")
                                                    {
                                                        value = prop.GetAttribute("typeface", "").Value;
                                                        str = ChartTextHelper.ResolveFontName(fontNames, value);
                                                        modRunProp.EastAsianFont = str;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Guarantees every run has a base style object, even when the paragraph has no
                    // pPr or defRPr.
                    if (modRunProp == null)
                    {
                        modRunProp = new ExcelStyle.ModRunProp();
                    }
                    // Second pass over the same children; by now the paragraph defaults are
                    // complete, so runs inherit their final values.
                    foreach (DocumentFormat.OpenXml.OpenXmlElement paraChild in paragraph.ChildElements)
                    {
                        if (paraChild.LocalName == "r")
                        {
                            // Run-level settings are written to the object returned by GetCopy,
                            // not to the paragraph's modRunProp, so one run's overrides do not
                            // reach the next run.
                            ExcelStyle.ModRunProp modRunProp2 = modRunProp.GetCopy();
                            foreach (DocumentFormat.OpenXml.OpenXmlElement runChild in paraChild.ChildElements)
                            {
                                string localName = runChild.LocalName;
                                if (localName != null)
                                {
                                    // rPr precedes t inside a run, so its overrides are applied
                                    // before the t branch captures modRunProp2.
                                    if (localName == "rPr")
                                    {
                                        DocumentFormat.OpenXml.Drawing.RunProperties runProperties = runChild as DocumentFormat.OpenXml.Drawing.RunProperties;
                                        // Child elements are handled first (fill and typefaces),
                                        // then the attributes (size and styling); the two sets
                                        // touch different fields, so the order does not matter.
                                        using (IEnumerator<DocumentFormat.OpenXml.OpenXmlElement> enumerator4 = runChild.GetEnumerator())
                                        {
                                            while (enumerator4.MoveNext())
                                            {
                                                DocumentFormat.OpenXml.OpenXmlElement prop = enumerator4.Current;
                                                string propName = prop.LocalName;
                                                string value;
                                                string str;
                                                if (propName != null)
                                                {
                                                    if (propName == "solidFill")
                                                    {
                                                        xColorFromDraw xColorFromDraw2 = new xColorFromDraw();
                                                        xColorFromDraw2.SetColor(prop, themePart);
                                                        drawColor = xColorFromDraw2.DrawColor;
                                                        modRunProp2.SolidFil = drawColor;
                                                        continue;
                                                    }

                                                    if (propName == "latin")
                                                    {
                                                        value = prop.GetAttribute("typeface", "").Value;
                                                        str = ChartTextHelper.ResolveFontName(fontNames, value);
                                                        modRunProp2.Latin = str;
                                                        continue;
                                                    }

                                                    if (propName == "ea")
                                                    {
                                                        value = prop.GetAttribute("typeface", "").Value;
                                                        str = ChartTextHelper.ResolveFontName(fontNames, value);
                                                        modRunProp2.EastAsianFont = str;
                                                    }
                                                }
                                            }
                                        }
                                        // Same attribute handling as defRPr, but written to the
                                        // run's own copy.
                                        using (IEnumerator<DocumentFormat.OpenXml.OpenXmlAttribute> enumerator4 = runProperties.GetAttributes().GetEnumerator())
                                        {
                                            while (enumerator4.MoveNext())
                                            {
                                                DocumentFormat.OpenXml.OpenXmlAttribute attr = enumerator4.Current;
                                                string propName = attr.LocalName;
                                                switch (propName)
                                                {
                                                    case "sz":
                                                        // Same scaling as at paragraph level; sz=1800 gives
                                                        // 22.32.
                                                        modRunProp2.Size = 124f * (float)runProperties.FontSize / 10000f;
                                                        break;
                                                    case "i":
                                                        modRunProp2.Itali = (runProperties.Italic != null && runProperties.Italic);
                                                        break;
                                                    case "b":
                                                        modRunProp2.Bold = (runProperties.Bold != null && runProperties.Bold);
                                                        break;
                                                    case "u":
                                                        modRunProp2.Underlin = runProperties.Underline;
                                                        break;
                                                    case "strike":
                                                        modRunProp2.Strike = runProperties.Strike;
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                    else if (localName == "t")
                                    {
                                        // A run with no t element adds nothing; an empty t still
                                        // adds a run, which DrawRuns paints as the placeholder.
                                        allText = runChild.InnerText;
                                        ExcelStyle.ModRun modRun = new ExcelStyle.ModRun();
                                        modRun.ModRunProps = modRunProp2;
                                        modRun.AllText = allText;
                                        result.Add(modRun);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // May be empty if the rich text has no runs; DrawRuns needs at least one entry.
            return result;
        }
        /// <summary>
        /// Returns the first defRPr found in any paragraph's pPr, reading only its size and styling
        /// attributes. Fill and typeface children are not read here, since the caller picks the
        /// font and brush itself. The body properties are gathered but do not affect the result.
        /// </summary>
        private static ExcelStyle.ModRunProp ReadDefaultRunProperties(DocumentFormat.OpenXml.Drawing.Charts.TextProperties textProperties, Bitmap bitmap, float x, float y, Graphics graphics, Brush brush)
        {
            ExcelStyle.ModBody modBody = new ExcelStyle.ModBody();
            // Gathered exactly as in ReadRichTextRuns; nothing from modBody is returned.
            if (textProperties.BodyProperties != null)
            {
                DocumentFormat.OpenXml.Drawing.BodyProperties bodyProperties = textProperties.BodyProperties;
                foreach (DocumentFormat.OpenXml.OpenXmlAttribute current in bodyProperties.GetAttributes())
                {
                    string localName = current.LocalName;
                    switch (localName)
                    {
                        case "vertOverflow":
                            modBody.VertOverflow = bodyProperties.VerticalOverflow;
                            break;
                        case "anchor":
                            modBody.Anchor = bodyProperties.Anchor;
                            break;
                        case "rot":
                            modBody.Rot = bodyProperties.Rotation;
                            break;
                        case "wrap":
                            modBody.Wrap = bodyProperties.Wrap;
                            break;
                        case "spcFirstLastPara":
                            modBody.SpcFirstLastPara = bodyProperties.ColumnSpacing;
                            break;
                        case "anchorCtr":
                            modBody.AnchorCtr = bodyProperties.AnchorCenter;
                            break;
                        case "vert":
                            modBody.Vert = bodyProperties.Vertical;
                            break;
                    }
                }
            }
            // Paragraphs without pPr, and pPr elements without defRPr, are skipped, and the search
            // goes on to the next one.
            using (IEnumerator<DocumentFormat.OpenXml.OpenXmlElement> enumerator = textProperties.ChildElements.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    DocumentFormat.OpenXml.OpenXmlElement paraElement = enumerator.Current;
                    if (paraElement.LocalName == "p")
                    {
                        DocumentFormat.OpenXml.Drawing.Paragraph paragraph = paraElement as DocumentFormat.OpenXml.Drawing.Paragraph;
                        ExcelStyle.ModRunProp modRunProp = null;
                        if (paragraph.ParagraphProperties != null)
                        {
                            using (IEnumerator<DocumentFormat.OpenXml.OpenXmlElement> enumerator2 = paragraph.ChildElements.GetEnumerator())
                            {
                                while (enumerator2.MoveNext())
                                {
                                    DocumentFormat.OpenXml.OpenXmlElement paraChild = enumerator2.Current;
                                    if (paraChild.LocalName != "pPr")
                                    {
                                        continue;
                                    }
                                    using (IEnumerator<DocumentFormat.OpenXml.OpenXmlElement> enumerator3 = paraChild.ChildElements.GetEnumerator())
                                    {
                                        while (enumerator3.MoveNext())
                                        {
                                            DocumentFormat.OpenXml.OpenXmlElement pPrChild = enumerator3.Current;
                                            if (pPrChild.LocalName == "defRPr")
                                            {
                                                modRunProp = new ExcelStyle.ModRunProp();
                                                DocumentFormat.OpenXml.Drawing.DefaultRunProperties defaultRunProperties = pPrChild as DocumentFormat.OpenXml.Drawing.DefaultRunProperties;
                                                using (IEnumerator<DocumentFormat.OpenXml.OpenXmlAttribute> enumerator5 = pPrChild.GetAttributes().GetEnumerator())
                                                {
                                                    while (enumerator5.MoveNext())
                                                    {
                                                        DocumentFormat.OpenXml.OpenXmlAttribute attr = enumerator5.Current;
                                                        string localName = attr.LocalName;
                                                        switch (localName)
                                                        {
                                                            case "sz":
                                                                // Unlike the rich path, this size is not scaled:
                                                                // integer division truncates, so sz=1400 gives 14
                                                                // and sz=1450 also gives 14.
                                                                modRunProp.Size = (int)defaultRunProperties.FontSize / 100;
                                                                break;
                                                            case "i":
                                                                modRunProp.Itali = (defaultRunProperties.Italic != null && defaultRunProperties.Italic);
                                                                break;
                                                            case "b":
                                                                modRunProp.Bold = (defaultRunProperties.Bold != null && defaultRunProperties.Bold);
                                                                break;
                                                            case "u":
                                                                modRunProp.Underlin = defaultRunProperties.Underline;
                                                                break;
                                                            case "strike":
                                                                modRunProp.Strike = defaultRunProperties.Strike;
                                                                break;
                                                        }
                                                    }
                                                }
                                                // Stops at the first defRPr; later paragraphs are
                                                // not examined.
                                                return modRunProp;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            //无defRPr时按标题默认14磅
            return new ExcelStyle.ModRunProp { Size = 14f };
        }
        /// <summary>
        /// Lays the runs out in one row, starting at (x, y), each at its own size, style, colour
        /// and typeface. The list must hold at least one run, because Max throws on an empty
        /// sequence. The quality settings below are left on the caller's Graphics after return.
        /// </summary>
        private static void DrawRuns(List<ExcelStyle.ModRun> listModRun, float x, float y, Bitmap bitmap, Graphics graphics, Brush brush)
        {
            graphics.SmoothingMode = SmoothingMode.HighQuality;
            graphics.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            // The largest run size sets a common rectangle height, so smaller runs are
            // bottom-aligned against the same box as the tallest.
            float max = listModRun.Max(m => m.ModRunProps.Size);
            float runX = 0f;
            foreach (ExcelStyle.ModRun current in listModRun)
            {
                string text = current.AllText;
                StringFormat stringFormat = new StringFormat();
                // Far line alignment places text at the bottom of each run's rectangle, so runs of
                // mixed sizes line up along their lower edge.
                stringFormat.LineAlignment = StringAlignment.Far;
                // Starts with every style bit set and clears each one the run does not ask for.
                FontStyle fontStyle = FontStyle.Bold | FontStyle.Italic | FontStyle.Underline | FontStyle.Strikeout;
                if (!current.ModRunProps.Bold)
                {
                    fontStyle &= ~FontStyle.Bold;
                }
                if (!current.ModRunProps.Itali)
                {
                    fontStyle &= ~FontStyle.Italic;
                }
                // Strikeout is kept only for a strike value other than "noStrike", including a
                // missing value treated as off.
                if ("noStrike".Equals(current.ModRunProps.Strike) || current.ModRunProps.Strike == null)
                {
                    fontStyle &= ~FontStyle.Strikeout;
                }
                // Only single underline ("sng") maps to GDI+ underline; any other value, or none,
                // clears it.
                if (!"sng".Equals(current.ModRunProps.Underlin))
                {
                    fontStyle &= ~FontStyle.Underline;
                }
                // A run counts as East Asian when any character is above U+0080, so one such
                // character switches the whole run to the East Asian typeface, and the initial
                // family name below is always replaced.
                bool isEastAsian = text.Any(m => m > '\u0080');
                string familyName = "宋体";
                if (isEastAsian)
                {
                    familyName = current.ModRunProps.EastAsianFont;
                }
                else
                {
                    familyName = current.ModRunProps.Latin;
                }
                // Size is in points; a run whose typeface is not installed is left to GDI+ font
                // substitution.
                Font font = new Font(familyName, current.ModRunProps.Size, fontStyle);
                SizeF sizeF = graphics.MeasureString(text, font);
                // The extra height MeasureString reports beyond the font's line height is treated
                // as padding, and twice that amount is used to shift the run down.
                float height = sizeF.Height - font.GetHeight();
                using (SolidBrush solidBrush = new SolidBrush(current.ModRunProps.SolidFil))
                {
                    // Each rectangle is exactly the measured width and max + 20 tall; for example,
                    // with max 22.32 every run gets a 42.32-high box.
                    RectangleF rect = new RectangleF(x + runX, y + height * 2f, sizeF.Width, max + 20f);
                    graphics.DrawString((text == "" || text == null) ? "图表标题" : text, font, solidBrush, rect, stringFormat);
                    // Subtracting 5 trims part of the padding MeasureString adds; runs measured at
                    // 40 and 30 wide give the second run an offset of 35 and the third an offset
                    // of 60.
                    runX += sizeF.Width - 5f;
                }
                font.Dispose();
                stringFormat.Dispose();
            }
        }
    }
}
