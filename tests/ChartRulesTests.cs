using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Cylerel.Excel.Plus.xChart;
using DocumentFormat.OpenXml.Packaging;
using Xunit;
using C = DocumentFormat.OpenXml.Drawing.Charts;

public class ChartRulesTests
{
    /// <summary>
    /// Declares the c and a prefixes so each XML fragment below parses on its own as an OpenXml
    /// element.
    /// </summary>
    const string Ns = "xmlns:c=\"http://schemas.openxmlformats.org/drawingml/2006/chart\" xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\"";

    /// <summary>Runs the check on a workbook whose theme is Office's and whose one chart is a clustered column chart with the given title.</summary>
    static void WithChart(string title, Action<ChartPart, ThemePart> check, string chart = null)
    {
        string path = Path.GetTempFileName() + ".xlsx";
        Docs.Xlsx(path, chart ?? Docs.Chart("col-clustered", title, new[] { "Q1" }, ("North", new double[] { 1 })));
        // The package is opened read-only and closed once the check returns, so the parts are only
        // usable inside the callback.
        using (var doc = SpreadsheetDocument.Open(path, false))
            check(doc.WorkbookPart.WorksheetParts.Single().DrawingsPart.ChartParts.Single(), doc.WorkbookPart.ThemePart);
    }

    [Fact]
    public void DrawChartWritesTitlePngSizedFromTheTitleFont()
    {
        string file = AppDomain.CurrentDomain.BaseDirectory + "\\Excel\\img\\" + "title.png";
        // Removing any earlier image means the Bitmap below can only load what DrawChart wrote in
        // this run.
        File.Delete(file);

        WithChart("Sales", (chartPart, theme) =>
        {
            Assert.Equal("", new ToChart().DrawChart("Sales", chartPart));
            var body = ChartTitleReader.ReadTitleBodyProperties(new ExcelStyle.ModBody(), chartPart);
            Assert.Equal(("square", "ctr", "1"), (body.Wrap, body.Anchor, body.AnchorCtr));
        });
        var copy = new ExcelStyle.ModRunProp { Cap = 1, AnchorCtr = "1" }.GetCopy();
        Assert.Equal((1, "1"), (copy.Cap, copy.AnchorCtr));

        using (var image = new Bitmap(file))
        {
            Assert.Equal(new Size(98, 20), image.Size);
            // More than 20 black pixels shows the title text was drawn, not just a blank image of
            // the right size.
            Assert.True(ChartTests.Count(ChartTests.Pixels(image), Color.Black, 0, 0, 98, 20) > 20);
        }
    }

    [Fact]
    public void ThemeFontsResolveTheFontNamesOfChartText()
    {
        WithChart("t", (chartPart, theme) =>
        {
            var fonts = ChartTextHelper.ReadThemeFonts(theme);
            Assert.Equal("Calibri Light", ChartTextHelper.ResolveFontName(fonts, "+mj-lt"));
            Assert.Equal("等线 Light", ChartTextHelper.ResolveFontName(fonts, "+mj-ea"));
            Assert.Equal("Calibri", ChartTextHelper.ResolveFontName(fonts, "+mn-lt"));
            Assert.Equal("等线", ChartTextHelper.ResolveFontName(fonts, "+mn-ea"));
            Assert.Equal("Arial", ChartTextHelper.ResolveFontName(fonts, "Arial"));
            Assert.Equal("宋体", ChartTextHelper.ResolveFontName(fonts, null));
            // With no theme there are no fonts to resolve, so a theme token falls back like a null
            // name.
            Assert.Equal("宋体", ChartTextHelper.ResolveFontName(ChartTextHelper.ReadThemeFonts(null), "+mn-lt"));
        });
    }

    [Fact]
    public void ReadRunPropertiesReadsTheLegendAndItsEntries()
    {
        var legend = new C.Legend($@"<c:legend {Ns}><c:legendPos val=""b""/>
<c:legendEntry><c:idx val=""1""/><c:txPr><a:bodyPr/><a:p><a:pPr><a:defRPr sz=""1000"" b=""1""><a:solidFill><a:srgbClr val=""FF0000""/></a:solidFill><a:latin typeface=""Arial""/><a:ea typeface=""+mj-ea""/></a:defRPr></a:pPr></a:p></c:txPr></c:legendEntry>
<c:overlay val=""0""/>{Docs.TxPr(900)}</c:legend>");

        WithChart("t", (chartPart, theme) =>
        {
            var props = ChartTextHelper.ReadRunProperties(legend, theme);

            // The legend entry (idx 1) comes first, then the legend's own text properties as idx
            // 0.
            Assert.Equal(2, props.Count);
            Assert.Equal(1, props[0].Idx);
            // Sizes are hundredths of a point scaled by 1.24, so sz 1000 gives 10 × 1.24 = 12.4
            // and sz 900 gives 11.16.
            Assert.Equal(12.4f, props[0].Size, 3);
            Assert.True(props[0].Bold);
            Assert.Equal("Arial", props[0].Latin);
            Assert.Equal("等线 Light", props[0].EastAsianFont);
            Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), props[0].ColorStr.ToArgb());
            Assert.Equal(0, props[1].Idx);
            Assert.Equal(11.16f, props[1].Size, 3);
            Assert.False(props[1].Bold);
            Assert.Equal("Calibri", props[1].Latin);
            Assert.Equal("等线", props[1].EastAsianFont);
            Assert.Equal(Color.FromArgb(0x59, 0x59, 0x59).ToArgb(), props[1].ColorStr.ToArgb());
        });
    }

    [Fact]
    public void ColorRenderReadsSeriesPointAndLineColoursThroughTheTheme()
    {
        var bar = new C.BarChart($@"<c:barChart {Ns}>
<c:ser><c:idx val=""0""/><c:spPr><a:solidFill><a:schemeClr val=""accent2""/></a:solidFill></c:spPr>
  <c:dPt><c:idx val=""2""/><c:spPr><a:solidFill><a:schemeClr val=""tx1""><a:lumMod val=""50000""/><a:lumOff val=""50000""/></a:schemeClr></a:solidFill></c:spPr></c:dPt>
  <c:dPt><c:idx val=""3""/><c:spPr><a:solidFill><a:sysClr val=""window"" lastClr=""FFFFFF""/></a:solidFill></c:spPr></c:dPt></c:ser>
<c:ser><c:idx val=""4""/><c:spPr><a:ln><a:solidFill><a:srgbClr val=""00B050""><a:lumMod val=""75000""/></a:srgbClr></a:solidFill></a:ln></c:spPr></c:ser>
<c:ser><c:idx val=""5""/><c:spPr><a:solidFill><a:schemeClr val=""bg2""/></a:solidFill></c:spPr></c:ser>
<c:ser><c:idx val=""6""/><c:spPr><a:solidFill><a:schemeClr val=""accent1""/></a:solidFill><a:ln><a:solidFill><a:srgbClr val=""FF0000""/></a:solidFill></a:ln></c:spPr></c:ser></c:barChart>");

        WithChart("t", (chartPart, theme) =>
        {
            foreach (var colors in new[] { ColorChart.ColorRender(bar.ChildElements, theme), ColorChart.CorRender(bar.ChildElements, theme) })
            {
                // Keys are the series idx values, not positions; inside each, -1 is the series
                // colour and other keys are point idx values.
                Assert.Equal(new[] { 0, 4, 5, 6 }, colors.Keys.ToArray());
                Assert.Equal("#ED7D31", ColorTranslator.ToHtml(colors[0][-1]));
                // tx1 is black, so lightness is 0 × 0.5 + 0.5 = 0.5, giving 0x80 grey.
                Assert.Equal("#808080", ColorTranslator.ToHtml(colors[0][2]));
                Assert.Equal(Color.White.ToArgb(), colors[0][3].ToArgb());
                // Series 4 has only an outline, so both readers take it; lumMod 75% scales
                // lightness from 0.345 to 0.259.
                Assert.Equal("#00843C", ColorTranslator.ToHtml(colors[4][-1]));
                // bg2 maps to the theme's lt2 colour.
                Assert.Equal("#E7E6E6", ColorTranslator.ToHtml(colors[5][-1]));
            }
            // a bar's fill, not its outline, is the series colour; a line takes its outline
            Assert.Equal("#4472C4", ColorTranslator.ToHtml(ColorChart.ColorRender(bar.ChildElements, theme)[6][-1]));
            Assert.Equal("#FF0000", ColorTranslator.ToHtml(ColorChart.CorRender(bar.ChildElements, theme)[6][-1]));
        });
    }

    [Fact]
    public void GetMaxWidthMeasuresTheWidestCategory()
    {
        using (var bitmap = new Bitmap(10, 10))
        using (var g = Graphics.FromImage(bitmap))
            Assert.Equal(DrawChar.GetMaxWidth("Second quarter", g), DrawChar.GetMaxWidth("", g, "maxSize", new System.Collections.Generic.List<object> { "Q1", "Second quarter", "Q3" }));
    }

    [Fact]
    public void AxAttrReadsWhetherTheValueAxisIsDeleted()
    {
        // The category axis is always deleted, so the result can only come from the value axis.
        C.BarChart Plot(string delete) => new C.PlotArea($@"<c:plotArea {Ns}><c:barChart/><c:catAx><c:delete val=""1""/></c:catAx><c:valAx><c:delete{delete}/></c:valAx></c:plotArea>").GetFirstChild<C.BarChart>();

        Assert.True(Mods.AxAttr(Plot(@" val=""1""")).Delete);
        Assert.False(Mods.AxAttr(Plot(@" val=""0""")).Delete);
        // val defaults to true
        Assert.True(Mods.AxAttr(Plot("")).Delete);
    }
}
