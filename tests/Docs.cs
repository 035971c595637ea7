using System.Drawing;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using P = DocumentFormat.OpenXml.Presentation;
using S = DocumentFormat.OpenXml.Spreadsheet;
using W = DocumentFormat.OpenXml.Wordprocessing;

/// <summary>
/// Builds the Office files the tests (and tries of the example) run on, as Word and Excel write them.
/// </summary>
static class Docs
{
    const string NsA = "xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\"";
    const string NsR = "xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"";

    public static byte[] Png(Color color)
    {
        using (var bitmap = new Bitmap(4, 4))
        using (var g = Graphics.FromImage(bitmap))
        using (var ms = new MemoryStream())
        {
            g.Clear(color);
            bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            return ms.ToArray();
        }
    }

    public static W.Paragraph Para(params string[] runs) =>
        new W.Paragraph(runs.Select(t => new W.Run(new W.Text(t) { Space = SpaceProcessingModeValues.Preserve })));

    /// <summary>An inline picture whose wp:docPr carries the given name, title and description.</summary>
    public static W.Paragraph Picture(OpenXmlPart owner, byte[] png, uint id, string name, string title = null, string descr = null)
    {
        var image = owner.AddNewPart<ImagePart>("image/png", "rId" + (owner.Parts.Count() + 10));
        using (var s = new MemoryStream(png)) image.FeedData(s);
        string rId = owner.GetIdOfPart(image);
        string attrs = (title == null ? "" : $" title=\"{title}\"") + (descr == null ? "" : $" descr=\"{descr}\"");
        return new W.Paragraph(new W.Run(new W.Drawing(
            $@"<w:drawing xmlns:w=""http://schemas.openxmlformats.org/wordprocessingml/2006/main"">
<wp:inline xmlns:wp=""http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing"">
<wp:extent cx=""381000"" cy=""381000""/><wp:docPr id=""{id}"" name=""{name}""{attrs}/>
<a:graphic {NsA}><a:graphicData uri=""http://schemas.openxmlformats.org/drawingml/2006/picture"">
<pic:pic xmlns:pic=""http://schemas.openxmlformats.org/drawingml/2006/picture"">
<pic:nvPicPr><pic:cNvPr id=""{id}"" name=""{name}""/><pic:cNvPicPr/></pic:nvPicPr>
<pic:blipFill><a:blip {NsR} r:embed=""{rId}""/><a:stretch><a:fillRect/></a:stretch></pic:blipFill>
<pic:spPr><a:xfrm><a:off x=""0"" y=""0""/><a:ext cx=""381000"" cy=""381000""/></a:xfrm><a:prstGeom prst=""rect""/></pic:spPr>
</pic:pic></a:graphicData></a:graphic></wp:inline></w:drawing>")));
    }

    /// <summary>A .docx with its parts under rIdN relationship ids, as Word names them, with the given body, one header and one footer.</summary>
    public static void Word(string path, System.Func<MainDocumentPart, OpenXmlElement[]> body, System.Func<HeaderPart, OpenXmlElement[]> header, params OpenXmlElement[] footer)
    {
        using (var doc = WordprocessingDocument.Create(path, WordprocessingDocumentType.Document))
        {
            var main = doc.AddMainDocumentPart();
            var headerPart = main.AddNewPart<HeaderPart>("rId1");
            headerPart.Header = new W.Header(header(headerPart));
            var footerPart = main.AddNewPart<FooterPart>("rId2");
            footerPart.Footer = new W.Footer(footer);
            main.Document = new W.Document(new W.Body(body(main)));
            main.Document.Body.Append(new W.SectionProperties(
                new W.HeaderReference { Type = W.HeaderFooterValues.Default, Id = main.GetIdOfPart(headerPart) },
                new W.FooterReference { Type = W.HeaderFooterValues.Default, Id = main.GetIdOfPart(footerPart) }));
        }
    }

    public static W.Table Table(params string[] cells) =>
        new W.Table(new W.TableRow(cells.Select(t => new W.TableCell(Para(t)))));

    const string NsC = "xmlns:c=\"http://schemas.openxmlformats.org/drawingml/2006/chart\"";

    public const string ThemeXml = "<a:theme " + NsA + @" name=""Office Theme""><a:themeElements><a:clrScheme name=""Office"">
<a:dk1><a:sysClr val=""windowText"" lastClr=""000000""/></a:dk1><a:lt1><a:sysClr val=""window"" lastClr=""FFFFFF""/></a:lt1>
<a:dk2><a:srgbClr val=""44546A""/></a:dk2><a:lt2><a:srgbClr val=""E7E6E6""/></a:lt2>
<a:accent1><a:srgbClr val=""4472C4""/></a:accent1><a:accent2><a:srgbClr val=""ED7D31""/></a:accent2><a:accent3><a:srgbClr val=""A5A5A5""/></a:accent3>
<a:accent4><a:srgbClr val=""FFC000""/></a:accent4><a:accent5><a:srgbClr val=""5B9BD5""/></a:accent5><a:accent6><a:srgbClr val=""70AD47""/></a:accent6>
<a:hlink><a:srgbClr val=""0563C1""/></a:hlink><a:folHlink><a:srgbClr val=""954F72""/></a:folHlink></a:clrScheme>
<a:fontScheme name=""Office""><a:majorFont><a:latin typeface=""Calibri Light""/><a:ea typeface=""""/><a:cs typeface=""""/><a:font script=""Hans"" typeface=""等线 Light""/></a:majorFont>
<a:minorFont><a:latin typeface=""Calibri""/><a:ea typeface=""""/><a:cs typeface=""""/><a:font script=""Hans"" typeface=""等线""/></a:minorFont></a:fontScheme>
</a:themeElements></a:theme>";

    static string PPr(int size) => @"<a:pPr><a:defRPr sz=""" + size + @""" b=""0"" i=""0"" u=""none"" strike=""noStrike"" kern=""1200"" baseline=""0"">
<a:solidFill><a:schemeClr val=""tx1""><a:lumMod val=""65000""/><a:lumOff val=""35000""/></a:schemeClr></a:solidFill>
<a:latin typeface=""+mn-lt""/><a:ea typeface=""+mn-ea""/><a:cs typeface=""+mn-cs""/></a:defRPr></a:pPr>";

    public static string TxPr(int size) => $"<c:txPr><a:bodyPr/><a:lstStyle/><a:p>{PPr(size)}<a:endParaRPr lang=\"en-US\"/></a:p></c:txPr>";

    /// <summary>A chartSpace as Excel writes it: kind is col-clustered, col-stacked, bar-clustered, bar-stacked, pie or line.</summary>
    public static string Chart(string kind, string title, string[] cats, params (string Name, double[] Values)[] series)
    {
        string Str(string f, string[] v) => $"<c:strRef><c:f>{f}</c:f><c:strCache><c:ptCount val=\"{v.Length}\"/>"
            + string.Concat(v.Select((t, i) => $"<c:pt idx=\"{i}\"><c:v>{t}</c:v></c:pt>")) + "</c:strCache></c:strRef>";
        string Fill(int i) => $"<a:solidFill><a:schemeClr val=\"accent{i % 6 + 1}\"/></a:solidFill>";
        bool pie = kind == "pie", line = kind == "line";
        string ref0 = "Sheet1!$A$2:$A$" + (cats.Length + 1);
        string sers = string.Concat(series.Select((s, i) => $"<c:ser><c:idx val=\"{i}\"/><c:order val=\"{i}\"/><c:tx>{Str($"Sheet1!${(char)('B' + i)}$1", new[] { s.Name })}</c:tx>"
            + (pie ? string.Concat(cats.Select((c, j) => $"<c:dPt><c:idx val=\"{j}\"/><c:bubble3D val=\"0\"/><c:spPr>{Fill(j)}<a:ln w=\"19050\"><a:solidFill><a:schemeClr val=\"lt1\"/></a:solidFill></a:ln></c:spPr></c:dPt>"))
               : line ? $"<c:spPr><a:ln w=\"28575\" cap=\"rnd\">{Fill(i)}<a:round/></a:ln></c:spPr><c:marker><c:symbol val=\"none\"/></c:marker>"
               : $"<c:spPr>{Fill(i)}<a:ln><a:noFill/></a:ln></c:spPr><c:invertIfNegative val=\"0\"/>")
            + $"<c:cat>{Str(ref0, cats)}</c:cat><c:val><c:numRef><c:f>{ref0.Replace('A', (char)('B' + i))}</c:f><c:numCache><c:formatCode>General</c:formatCode><c:ptCount val=\"{s.Values.Length}\"/>"
            + string.Concat(s.Values.Select((v, j) => $"<c:pt idx=\"{j}\"><c:v>{v}</c:v></c:pt>")) + "</c:numCache></c:numRef></c:val>"
            + (line ? "<c:smooth val=\"0\"/>" : "") + "</c:ser>"));
        string axes = "<c:axId val=\"1\"/><c:axId val=\"2\"/>";
        string[] parts = kind.Split('-');
        string plot = pie ? $"<c:pieChart><c:varyColors val=\"1\"/>{sers}<c:firstSliceAng val=\"0\"/></c:pieChart>"
            : line ? $"<c:lineChart><c:grouping val=\"standard\"/><c:varyColors val=\"0\"/>{sers}<c:marker val=\"1\"/>{axes}</c:lineChart>"
            : $"<c:barChart><c:barDir val=\"{parts[0]}\"/><c:grouping val=\"{parts[1]}\"/><c:varyColors val=\"0\"/>{sers}<c:gapWidth val=\"150\"/>"
              + (parts[1] == "stacked" ? "<c:overlap val=\"100\"/>" : "") + $"{axes}</c:barChart>";
        string tail = "<c:majorTickMark val=\"none\"/><c:minorTickMark val=\"none\"/><c:tickLblPos val=\"nextTo\"/>" + TxPr(900);
        if (!pie)
            plot += $"<c:catAx><c:axId val=\"1\"/><c:scaling><c:orientation val=\"minMax\"/></c:scaling><c:delete val=\"0\"/><c:axPos val=\"{(parts[0] == "bar" ? "l" : "b")}\"/>"
                + $"<c:numFmt formatCode=\"General\" sourceLinked=\"1\"/>{tail}<c:crossAx val=\"2\"/><c:crosses val=\"autoZero\"/><c:auto val=\"1\"/><c:lblAlgn val=\"ctr\"/><c:lblOffset val=\"100\"/><c:noMultiLvlLbl val=\"0\"/></c:catAx>"
                + $"<c:valAx><c:axId val=\"2\"/><c:scaling><c:orientation val=\"minMax\"/></c:scaling><c:delete val=\"0\"/><c:axPos val=\"{(parts[0] == "bar" ? "b" : "l")}\"/><c:majorGridlines/>"
                + $"<c:numFmt formatCode=\"General\" sourceLinked=\"1\"/>{tail}<c:crossAx val=\"1\"/><c:crosses val=\"autoZero\"/><c:crossBetween val=\"between\"/></c:valAx>";
        return $"<c:chartSpace {NsC} {NsA} {NsR}><c:roundedCorners val=\"0\"/><c:chart><c:title><c:tx><c:rich><a:bodyPr rot=\"0\" vert=\"horz\" wrap=\"square\" anchor=\"ctr\" anchorCtr=\"1\"/><a:lstStyle/>"
            + $"<a:p>{PPr(1400)}<a:r><a:rPr lang=\"en-US\"/><a:t>{title}</a:t></a:r></a:p></c:rich></c:tx><c:overlay val=\"0\"/></c:title>"
            + $"<c:autoTitleDeleted val=\"0\"/><c:plotArea><c:layout/>{plot}</c:plotArea><c:legend><c:legendPos val=\"b\"/><c:overlay val=\"0\"/>{TxPr(900)}</c:legend>"
            + "<c:plotVisOnly val=\"1\"/><c:dispBlanksAs val=\"gap\"/></c:chart></c:chartSpace>";
    }

    static string Frame(string ns, string id, string rId) => $"<{ns}:graphicFrame><{ns}:nvGraphicFramePr><{ns}:cNvPr id=\"{id}\" name=\"Chart {id}\"/><{ns}:cNvGraphicFramePr/>"
        + (ns == "p" ? "<p:nvPr/>" : "") + $"</{ns}:nvGraphicFramePr><{ns}:xfrm><a:off x=\"838200\" y=\"1000000\"/><a:ext cx=\"6096000\" cy=\"3429000\"/></{ns}:xfrm>"
        + $"<a:graphic><a:graphicData uri=\"http://schemas.openxmlformats.org/drawingml/2006/chart\"><c:chart {NsC} r:id=\"{rId}\"/></a:graphicData></a:graphic></{ns}:graphicFrame>";

    /// <summary>An .xlsx whose first sheet holds the charts, each anchored over columns B to I and 17 rows below the one before.</summary>
    public static void Xlsx(string path, params string[] charts)
    {
        using (var doc = SpreadsheetDocument.Create(path, SpreadsheetDocumentType.Workbook))
        {
            var wb = doc.AddWorkbookPart();
            wb.Workbook = new S.Workbook(new S.Sheets(new S.Sheet { Name = "Sheet1", SheetId = 1, Id = "rId1" }));
            wb.AddNewPart<ThemePart>("rId2").Theme = new DocumentFormat.OpenXml.Drawing.Theme(ThemeXml);
            var sheetPart = wb.AddNewPart<WorksheetPart>("rId1");
            sheetPart.Worksheet = new S.Worksheet(new S.SheetFormatProperties { DefaultRowHeight = 15 }, new S.SheetData(), new S.Drawing { Id = "rId1" });
            var drawings = sheetPart.AddNewPart<DrawingsPart>("rId1");
            string anchors = "";
            for (int i = 0; i < charts.Length; i++)
            {
                drawings.AddNewPart<ChartPart>("rId" + (i + 1)).ChartSpace = new DocumentFormat.OpenXml.Drawing.Charts.ChartSpace(charts[i]);
                anchors += $"<xdr:twoCellAnchor><xdr:from><xdr:col>1</xdr:col><xdr:colOff>0</xdr:colOff><xdr:row>{1 + 17 * i}</xdr:row><xdr:rowOff>0</xdr:rowOff></xdr:from>"
                    + $"<xdr:to><xdr:col>9</xdr:col><xdr:colOff>0</xdr:colOff><xdr:row>{16 + 17 * i}</xdr:row><xdr:rowOff>0</xdr:rowOff></xdr:to>{Frame("xdr", "" + (i + 2), "rId" + (i + 1))}<xdr:clientData/></xdr:twoCellAnchor>";
            }
            drawings.WorksheetDrawing = new DocumentFormat.OpenXml.Drawing.Spreadsheet.WorksheetDrawing(
                $"<xdr:wsDr xmlns:xdr=\"http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing\" {NsA} {NsR}>{anchors}</xdr:wsDr>");
        }
    }

    /// <summary>A .pptx of one slide that holds the chart in a 640 x 360 px frame.</summary>
    public static void Pptx(string path, string chart)
    {
        using (var doc = PresentationDocument.Create(path, PresentationDocumentType.Presentation))
        {
            var pres = doc.AddPresentationPart();
            string tree = "<p:cSld><p:spTree><p:nvGrpSpPr><p:cNvPr id=\"1\" name=\"\"/><p:cNvGrpSpPr/><p:nvPr/></p:nvGrpSpPr><p:grpSpPr/>{0}</p:spTree></p:cSld>";
            string ns = $"xmlns:p=\"http://schemas.openxmlformats.org/presentationml/2006/main\" {NsA} {NsR}";
            var master = pres.AddNewPart<SlideMasterPart>("rId1");
            var layout = master.AddNewPart<SlideLayoutPart>("rId1");
            layout.SlideLayout = new P.SlideLayout($"<p:sldLayout {ns}>{string.Format(tree, "")}</p:sldLayout>");
            master.AddNewPart<ThemePart>("rId2").Theme = new DocumentFormat.OpenXml.Drawing.Theme(ThemeXml);
            master.SlideMaster = new P.SlideMaster($"<p:sldMaster {ns}>{string.Format(tree, "")}<p:clrMap bg1=\"lt1\" tx1=\"dk1\" bg2=\"lt2\" tx2=\"dk2\" accent1=\"accent1\" accent2=\"accent2\" accent3=\"accent3\" accent4=\"accent4\" accent5=\"accent5\" accent6=\"accent6\" hlink=\"hlink\" folHlink=\"folHlink\"/>"
                + "<p:sldLayoutIdLst><p:sldLayoutId id=\"2147483649\" r:id=\"rId1\"/></p:sldLayoutIdLst></p:sldMaster>");
            layout.AddPart(master, "rId1");
            var slide = pres.AddNewPart<SlidePart>("rId2");
            slide.AddPart(layout, "rId1");
            slide.AddNewPart<ChartPart>("rId2").ChartSpace = new DocumentFormat.OpenXml.Drawing.Charts.ChartSpace(chart);
            slide.Slide = new P.Slide($"<p:sld {ns}>{string.Format(tree, Frame("p", "4", "rId2"))}</p:sld>");
            pres.Presentation = new P.Presentation($"<p:presentation {ns}><p:sldMasterIdLst><p:sldMasterId id=\"2147483648\" r:id=\"rId1\"/></p:sldMasterIdLst>"
                + "<p:sldIdLst><p:sldId id=\"256\" r:id=\"rId2\"/></p:sldIdLst><p:sldSz cx=\"12192000\" cy=\"6858000\"/><p:notesSz cx=\"6858000\" cy=\"9144000\"/></p:presentation>");
        }
    }
}
