using System.Drawing;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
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
}
