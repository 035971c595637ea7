/*
 * Exercises WordRep.DocRead, which rewrites a .docx in place from a JSON rule set. Text rules
 * replace tags between two-character start and end symbols. Image rules swap the picture data for
 * matching pictures. Documents are built with the Docs helpers, and the text is passed in pieces
 * so that tags arrive split across them. Texts and the Image helper reopen the saved file
 * read-only to check the result. ConfirmJson validates the rules before anything is written.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using Cylerel.Office.Extention.WordReplace;
using DocumentFormat.OpenXml.Packaging;
using Xunit;
using W = DocumentFormat.OpenXml.Wordprocessing;
using Blip = DocumentFormat.OpenXml.Drawing.Blip;

public class WordTests
{
    /// <summary>
    /// Tags are delimited by {{ and }}. There are no image replacements.
    /// </summary>
    const string Rules = @"{""Text"":{""StartSymbol"":""{{"",""EndSymbol"":""}}"",
        ""Replace"":{""city"":""Paris"",""name"":""Alice"",""cell"":""C1"",""head"":""H1"",""foot"":""F1""}},
        ""Image"":{""Replace"":{}}}";

    /// <summary>
    /// The order is body paragraphs (table cells included), then headers, then footers. The
    /// expected arrays below follow this order.
    /// </summary>
    static string[] Texts(string path)
    {
        using (var doc = WordprocessingDocument.Open(path, false))
        {
            var main = doc.MainDocumentPart;
            return main.Document.Body.Descendants<W.Paragraph>()
                .Concat(main.HeaderParts.SelectMany(h => h.Header.Descendants<W.Paragraph>()))
                .Concat(main.FooterParts.SelectMany(f => f.Footer.Descendants<W.Paragraph>()))
                .Select(p => p.InnerText).ToArray();
        }
    }

    [Fact]
    public void DocReadReplacesTagsInBodyTablesHeadersAndFooters()
    {
        // Appending .docx gives a fresh path next to the empty temp file, and Docs.Word writes the
        // document there.
        string path = Path.GetTempFileName() + ".docx";
        Docs.Word(path, main => new DocumentFormat.OpenXml.OpenXmlElement[]
            {
                Docs.Para("Hello {{city}} end"),
                Docs.Para("Hi {{", "name", "}} there"),
                Docs.Para("{{", "name", "}}"),
                Docs.Para("Keep {{unknown}} as is"),
                Docs.Table("cell: {{cell}}")
            },
            header => new[] { Docs.Para("{{head}}") },
            Docs.Para("page {{foot}}"));

        // A result of "ok" means success. The file is changed in place, which Texts then reads.
        Assert.Equal("ok", WordRep.DocRead(path, Rules));

        // A tag with no replacement entry is kept verbatim.
        Assert.Equal(new[] { "Hello Paris end", "Hi Alice there", "Alice", "Keep {{unknown}} as is", "cell: C1", "H1", "page F1" }, Texts(path));
    }

    [Fact]
    public void DocReadReplacesTagsSplitAtTheEndSymbolAndSeveralInOneRun()
    {
        string path = Path.GetTempFileName() + ".docx";
        Docs.Word(path, main => new DocumentFormat.OpenXml.OpenXmlElement[]
            {
                Docs.Para("Dear {{name}", "}", " ok"),
                Docs.Para("Dear ", "{{", "name}", "} ok"),
                Docs.Para("Dear {", "{name}}", " ok"),
                Docs.Para("{{name}} and {{city}}"),
                Docs.Para("x {{zzz}} y {{name}}"),
                Docs.Para("a{b {{name}}"),
                Docs.Para("{{", "name", "}} and {{", "city", "}}")
            },
            header => new W.Paragraph[0], Docs.Para(""));

        Assert.Equal("ok", WordRep.DocRead(path, Rules));

        // "a{b" shows a lone brace does not derail matching. "x {{zzz}} y" shows an unknown tag
        // does not block a later one. The trailing "" is the empty footer paragraph.
        Assert.Equal(new[] { "Dear Alice ok", "Dear Alice ok", "Dear Alice ok", "Alice and Paris", "x {{zzz}} y Alice", "a{b Alice", "Alice and Paris", "" }, Texts(path));
    }

    [Fact]
    public void DocReadReturnsConfirmJsonMessageAndLeavesFileUnchanged()
    {
        string path = Path.GetTempFileName() + ".docx";
        Docs.Word(path, main => new[] { Docs.Para("Hello {{city}}") }, header => new W.Paragraph[0], Docs.Para(""));
        var before = File.ReadAllBytes(path);
        // The start symbol is changed to a single character, which fails validation.
        string bad = Rules.Replace(@"""StartSymbol"":""{{""", @"""StartSymbol"":""{""");

        string msg = WordRep.DocRead(path, bad);

        Assert.Equal("StartSymbol必须是两个字符", msg);
        // On a validation failure, the message is returned instead of "ok" and the file bytes stay
        // identical.
        Assert.Equal(before, File.ReadAllBytes(path));
    }

    [Fact]
    public void ConfirmJsonNamesWhatIsMissing()
    {
        var text = new ModReplace.ModText { StartSymbol = "{{", EndSymbol = "}}", Replace = new System.Collections.Generic.Dictionary<string, string>() };
        var image = new ModReplace.ModImage { Replace = new System.Collections.Generic.Dictionary<string, string>() };

        Assert.True(new ModReplace { Text = text, Image = image }.ConfirmJson().IsOk);
        // Each missing section is named in the message, including an Image that has no Replace
        // map.
        Assert.Contains("Text", new ModReplace { Image = image }.ConfirmJson().Msg);
        Assert.Contains("Image", new ModReplace { Text = text }.ConfirmJson().Msg);
        Assert.Contains("Replace", new ModReplace { Text = text, Image = new ModReplace.ModImage() }.ConfirmJson().Msg);
        // A three-character end symbol is rejected just like a one-character start symbol.
        text.EndSymbol = "}}}";
        var msg = new ModReplace { Text = text, Image = image }.ConfirmJson();
        Assert.False(msg.IsOk);
        Assert.Contains("EndSymbol", msg.Msg);
    }

    [Fact]
    public void DocReadPointsMatchingPicturesAtTheNewImage()
    {
        string path = Path.GetTempFileName() + ".docx";
        // Two solid-colour PNGs give distinct byte arrays, so the test can tell old from new.
        byte[] oldPng = Docs.Png(Color.Red), newPng = Docs.Png(Color.Blue);
        Docs.Word(path,
            main =>
            {
                // a picture whose blip has no r:embed, and a hyperlink that holds the id the new image would take
                var unlinked = Docs.Picture(main, oldPng, 4, "Picture 4", descr: "logo");
                unlinked.Descendants<Blip>().Single().Embed = null;
                main.AddHyperlinkRelationship(new System.Uri("http://example/"), true, "rId16");
                // Picture 1 matches by title and the unlinked one by description. Picture 2's
                // description "other" does not match, so it should keep the old image.
                return new[] { Docs.Picture(main, oldPng, 1, "Picture 1", title: "logo"), Docs.Picture(main, oldPng, 2, "Picture 2", descr: "other"), unlinked };
            },
            header => new[] { Docs.Picture(header, oldPng, 3, "logo") },
            Docs.Para(""));
        // Image.Replace maps the match text "logo" to the new PNG as Base64.
        string rules = @"{""Text"":{""StartSymbol"":""{{"",""EndSymbol"":""}}"",""Replace"":{}},
            ""Image"":{""Replace"":{""logo"":""" + System.Convert.ToBase64String(newPng) + @"""}}}";

        Assert.Equal("ok", WordRep.DocRead(path, rules));

        using (var doc = WordprocessingDocument.Open(path, false))
        {
            var main = doc.MainDocumentPart;
            var header = main.HeaderParts.Single();
            // Relationship ids are per part, so each blip's r:embed is resolved against the part
            // that owns it: the main part or the header.
            byte[] Image(OpenXmlPart owner, Blip blip)
            {
                using (var s = owner.GetPartById(blip.Embed.Value).GetStream())
                using (var ms = new MemoryStream()) { s.CopyTo(ms); return ms.ToArray(); }
            }
            // Document order is Picture 1, Picture 2, then the unlinked picture, which must now
            // have an embed pointing at the new image.
            var bodyBlips = main.Document.Descendants<Blip>().ToList();
            Assert.Equal(newPng, Image(main, bodyBlips[0]));
            Assert.Equal(oldPng, Image(main, bodyBlips[1]));
            Assert.Equal(newPng, Image(main, bodyBlips[2]));
            Assert.Equal(newPng, Image(header, header.Header.Descendants<Blip>().Single()));
        }
    }
}
