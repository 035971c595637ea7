/*
 * Pins down the sheet geometry and chart helpers of Cylerel.Excel.Plus. Anchor and Col build small
 * worksheets in memory. GetColsProp turns a sheet's column definitions into pixel widths and
 * hidden flags, and ReturnSize measures a drawing anchor over those widths and the row height.
 * Further cases fix the axis-scale arithmetic with sample numbers. The last two tests check the
 * CSS that xPrstTableStyle produces from theme colour maps, including its fallbacks.
 */
using System.Collections.Generic;
using Cylerel.Excel.Plus;
using Xunit;
using S = DocumentFormat.OpenXml.Spreadsheet;
using Xdr = DocumentFormat.OpenXml.Drawing.Spreadsheet;

public class SheetTests
{
    /// <summary>
    /// Offsets are in EMU. The from row offset is always 0, so only the to corner can carry a
    /// vertical offset.
    /// </summary>
    static Xdr.TwoCellAnchor Anchor(int fromCol, long fromColOff, int fromRow, int toCol, long toColOff, int toRow, long toRowOff) =>
        new Xdr.TwoCellAnchor($@"<xdr:twoCellAnchor xmlns:xdr=""http://schemas.openxmlformats.org/drawingml/2006/spreadsheetDrawing"">
<xdr:from><xdr:col>{fromCol}</xdr:col><xdr:colOff>{fromColOff}</xdr:colOff><xdr:row>{fromRow}</xdr:row><xdr:rowOff>0</xdr:rowOff></xdr:from>
<xdr:to><xdr:col>{toCol}</xdr:col><xdr:colOff>{toColOff}</xdr:colOff><xdr:row>{toRow}</xdr:row><xdr:rowOff>{toRowOff}</xdr:rowOff></xdr:to></xdr:twoCellAnchor>");

    static S.Column Col(uint min, uint max, double width, bool custom = true, bool hidden = false) =>
        new S.Column { Min = min, Max = max, Width = width, CustomWidth = custom ? (bool?)true : null, Hidden = hidden ? (bool?)true : null };

    [Fact]
    public void ReturnSizeMeasuresTheAnchorOverTheSheetsColumnsAndRows()
    {
        // Columns 1–5 are 1-based in the XML. A width of 80/9.6 characters makes each of them 80
        // px, since GetColsProp uses 9.6 px per character unit, as 10 → 96 and 20 → 192 below
        // show.
        var sheet = new S.Worksheet(new S.SheetFormatProperties { DefaultRowHeight = 15 }, new S.Columns(Col(1, 5, 80 / 9.6)), new S.SheetData());
        var cols = CommMethod.GetColsProp(sheet);

        // The anchor spans zero-based columns 1 and 2: 2 × 80 = 160 px. It spans rows 1 to 4: 3
        // rows × 15 pt = 45 pt, which is 60 px at 96/72.
        var size = ExcelChart.ReturnSize(Anchor(1, 0, 1, 3, 0, 4, 0), cols, sheet);
        Assert.Equal(160, size.Width);
        Assert.Equal(60, size.Height);

        // 95250 EMU is 10 px at 9525 EMU per pixel. Width is 160 − 10 + 20 = 170, and height is 60
        // + 10 = 70.
        size = ExcelChart.ReturnSize(Anchor(1, 95250, 1, 3, 190500, 4, 95250), cols, sheet);
        Assert.Equal(170, size.Width);
        Assert.Equal(70, size.Height);

        sheet.SheetFormatProperties.DefaultRowHeight = 18;
        // Three rows of 18 pt make 54 pt, which is 72 px.
        Assert.Equal(72, ExcelChart.ReturnSize(Anchor(1, 0, 1, 3, 0, 4, 0), cols, sheet).Height);

        var empty = ExcelChart.ReturnSize(null, cols, sheet);
        Assert.Equal(0, empty.Width);
        Assert.Equal(0, empty.Height);
    }

    [Fact]
    public void GetColsPropTakesTheDefaultWidthFromSheetFormatPr()
    {
        // Builds a sheet with or without a sheetFormatPr and returns only the default width in
        // pixels.
        double Default(S.SheetFormatProperties format) =>
            CommMethod.GetColsProp(format == null ? new S.Worksheet(new S.SheetData()) : new S.Worksheet(format, new S.SheetData())).DefaultWidth;

        Assert.Equal(80, Default(null));
        // DefaultColumnWidth takes precedence over BaseColumnWidth: 10 × 9.6 = 96.
        Assert.Equal(96, Default(new S.SheetFormatProperties { DefaultColumnWidth = 10, BaseColumnWidth = 8 }));
        Assert.Equal(84.8, Default(new S.SheetFormatProperties { BaseColumnWidth = 8 }));
        Assert.Equal(80, Default(new S.SheetFormatProperties { DefaultRowHeight = 15 }));
        // A missing or zero default width, or only a row height, falls back to 80 px.
        Assert.Equal(80, Default(new S.SheetFormatProperties { DefaultColumnWidth = 0 }));
    }

    [Fact]
    public void GetColsPropReadsCustomWidthsAndHiddenColumns()
    {
        var sheet = new S.Worksheet(new S.SheetFormatProperties { DefaultColumnWidth = 10 },
            new S.Columns(Col(2, 3, 20), Col(5, 5, 20, hidden: true), Col(6, 6, 0), Col(7, 7, 30, custom: false)), new S.SheetData());

        // The lookups below are zero-based, while Min/Max are 1-based. Col(2, 3) therefore covers
        // indexes 1 and 2.
        var cols = CommMethod.GetColsProp(sheet);

        Assert.Equal(192, cols.GetColWidth(1));
        Assert.Equal(192, cols.GetCol(2).Width);
        Assert.Equal(96, cols.GetColWidth(0));
        // An index past every definition gets the default width and is not hidden.
        Assert.Equal(96, cols.GetCol(20).Width);
        Assert.False(cols.GetCol(20).IsHidden);
        // Index 6 has width 30 but no customWidth, so the default of 96 is used instead.
        Assert.Equal(96, cols.GetColWidth(6));
        Assert.True(cols.ColIsHidden(4));
        // A zero width counts as hidden, just like the explicit hidden flag at index 4.
        Assert.True(cols.ColIsHidden(5));
        Assert.Equal(0, cols.GetColWidth(5));
        Assert.False(cols.ColIsHidden(1));
        Assert.False(cols.ColIsHidden(20));
    }

    [Fact]
    public void AxisScaleRoundsTheMaximumUpToAStep()
    {
        // The expected values pin the rounding: 86 → 100, 15 → 16, and 0.5 → 60.
        Assert.Equal(100, CommMethod.GetMaxPoint(86));
        Assert.Equal(16, CommMethod.GetMaxPoint(15));
        Assert.Equal(60, CommMethod.GetMaxPoint(0.5));

        Assert.Equal(1, CommMethod.GetStep(10));
        Assert.Equal(2, CommMethod.GetStep(15));
        Assert.Equal(5, CommMethod.GetStep(30));
        Assert.Equal(10, CommMethod.GetStep(86));

        // With a step, 84.2 is rounded up to the next multiple, 90. A step of 0 returns the value
        // unchanged.
        Assert.Equal(90, CommMethod.GetToVal(84.2, 60, 10));
        Assert.Equal(84.2, CommMethod.GetToVal(84.2, 80, 0));

        Assert.Equal(75, CommMethod.GetInterval(new List<double> { 86, 20, 10 }));
        // Two close values give 0, while a spread such as 86 and 20 gives 75.
        Assert.Equal(0, CommMethod.GetInterval(new List<double> { 86, 88 }));
        Assert.Equal(75, CommMethod.GetInterval(new List<double> { 86, 20 }));

        // GetStartPoint and GetMinPoint are instance methods, unlike the static helpers above.
        var comm = new CommMethod();
        Assert.True(comm.GetStartPoint(100, 50));
        Assert.False(comm.GetStartPoint(100, 90));
        Assert.Equal(85, comm.GetMinPoint(100, 90));
    }

    /// <summary>
    /// Theme scheme names map to hex colours. The insertion order matters to the positional
    /// fallback test below.
    /// </summary>
    static readonly Dictionary<string, string> Theme = new Dictionary<string, string>
    {
        { "dk1", "#000000" }, { "lt1", "#FFFFFF" }, { "dk2", "#44546A" }, { "lt2", "#E7E6E6" },
        { "accent1", "#4472C4" }, { "accent2", "#ED7D31" }, { "accent3", "#A5A5A5" },
        { "accent4", "#FFC000" }, { "accent5", "#5B9BD5" }, { "accent6", "#70AD47" }
    };

    [Theory]
    [InlineData("TableStyleLight8", "#000000")]
    [InlineData("TableStyleLight9", "#4472C4")]
    [InlineData("TableStyleLight10", "#ED7D31")]
    [InlineData("TableStyleLight11", "#A5A5A5")]
    [InlineData("TableStyleLight12", "#FFC000")]
    [InlineData("TableStyleLight13", "#5B9BD5")]
    [InlineData("TableStyleLight14", "#70AD47")]
    public void GetTbStyleWritesTheStylesCssInTheThemeColours(string style, string color)
    {
        var css = xPrstTableStyle.GetTbStyle(style, Theme);

        Assert.Equal($"font-weight:bold;background:{color};color:#FFFFFF;border-left-color:{color};border-top-color:{color};border-right:1px solid {color};", css.Header);
        Assert.Equal($"border-top-color:{color};", css.OddRow);
        Assert.Equal($"border-bottom:1px solid {color};", css.LastRow);
        Assert.Equal($"border-top:3px double {color};border-bottom:1px solid {color};font-weight:bold;", css.TotalRow);
        Assert.Equal($"border-right:1px solid {color};", css.TableRightColor);
    }

    [Fact]
    public void GetTbStyleFallsBackToTheColourAtThePositionThenToWhite()
    {
        var byPosition = new Dictionary<string, string> { { "a", "#010101" }, { "b", "#020202" }, { "c", "#030303" }, { "d", "#040404" }, { "e", "#050505" } };
        // With no known keys, the accent1 colour is taken from the fifth entry, the position
        // accent1 has in the theme. Header text is taken from the second entry, the position of
        // lt1.
        Assert.Equal("border-top-color:#050505;", xPrstTableStyle.GetTbStyle("TableStyleLight9", byPosition).OddRow);
        Assert.Contains("color:#020202;", xPrstTableStyle.GetTbStyle("TableStyleLight9", byPosition).Header);

        // An empty map gives #FFF in every colour slot.
        var css = xPrstTableStyle.GetTbStyle("TableStyleLight9", new Dictionary<string, string>());
        Assert.Equal("font-weight:bold;background:#FFF;color:#FFF;border-left-color:#FFF;border-top-color:#FFF;border-right:1px solid #FFF;", css.Header);

        var unknown = xPrstTableStyle.GetTbStyle("NoSuchStyle", Theme);
        // An unrecognised style name leaves every CSS member null.
        Assert.Null(unknown.Header);
        Assert.Null(unknown.CellStyle);
    }
}
