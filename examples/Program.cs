/*
 * Command-line demo that picks one of four actions from the first argument and needs exactly three
 * arguments. "word" runs tag and picture replacement on a .docx from JSON rules, "post" sends a
 * file's bytes to a URL, and "excel" and "ppt" render every embedded chart to numbered PNG files
 * in the output folder. Any other input prints the usage text and returns 1.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Cylerel.Excel.Plus;
using Cylerel.Excel.Plus.xChart;
using Cylerel.Http;
using Cylerel.Office.Extention.WordReplace;
using DocumentFormat.OpenXml.Packaging;
using P = DocumentFormat.OpenXml.Presentation;
using Xdr = DocumentFormat.OpenXml.Drawing.Spreadsheet;

class Example
{
    static int Main(string[] args)
    {
        switch (args.FirstOrDefault())
        {
            case "word" when args.Length == 3:
                // fills tags and swaps pictures in the .docx (changed in place) from the JSON rules
                Console.WriteLine(WordRep.DocRead(args[1], File.ReadAllText(args[2])));
                return 0;
            case "post" when args.Length == 3:
                Post.PostSyc(args[1], File.ReadAllBytes(args[2]), "post.log", "Example/1.0", "http://example/");
                Thread.Sleep(3000); // PostSyc posts in the background
                return 0;
            case "excel" when args.Length == 3:
                // A slash is appended because saveImg is handed the folder as a path prefix.
                Excel(args[1], args[2] + "/");
                return 0;
            case "ppt" when args.Length == 3:
                Ppt(args[1], args[2] + "/");
                return 0;
        }
        Console.WriteLine("usage: Example word <file.docx> <rules.json> | post <url> <file> | excel <file.xlsx> <outDir> | ppt <file.pptx> <outDir>");
        return 1;
    }

    static void Excel(string path, string outDir)
    {
        using (var doc = SpreadsheetDocument.Open(path, false))
        {
            var themePart = doc.WorkbookPart.ThemePart;
            // The counter runs across all sheets, and the pre-increment makes file names start at
            // chart1.png.
            int n = 0;
            foreach (var sheetPart in doc.WorkbookPart.WorksheetParts)
            {
                var sheet = sheetPart.Worksheet;
                if (sheetPart.DrawingsPart == null)
                    continue;
                // Only two-cell anchors are searched, and anchors holding no chart reference are
                // skipped.
                foreach (var anchor in sheetPart.DrawingsPart.WorksheetDrawing.Elements<Xdr.TwoCellAnchor>())
                {
                    var relId = anchor.Descendants<DocumentFormat.OpenXml.Drawing.Charts.ChartReference>().FirstOrDefault()?.Id?.Value;
                    if (relId == null)
                        continue;
                    var chartPart = (ChartPart)sheetPart.DrawingsPart.GetPartById(relId);
                    // The picture size is derived from the anchor's cells, using the sheet's
                    // column widths and row settings.
                    var size = ExcelChart.ReturnSize(anchor, CommMethod.GetColsProp(sheet), sheet);
                    var bitmap = DrawChar.GetChartToImage(chartPart, size, themePart);
                    var graphics = System.Drawing.Graphics.FromImage(bitmap);
                    Console.WriteLine(DrawChar.saveImg("cache", "doc", outDir, "chart" + ++n + ".png", bitmap, graphics));
                    string title = chartPart.ChartSpace.GetFirstChild<DocumentFormat.OpenXml.Drawing.Charts.Chart>().Title?.InnerText;
                    if (!string.IsNullOrEmpty(title))
                        new ToChart().DrawChart(title, chartPart); // title.png, under the application's base folder
                }
            }
        }
    }

    static void Ppt(string path, string outDir)
    {
        using (var doc = PresentationDocument.Open(path, false))
        {
            // The theme is taken from the first slide master and shared by every slide's charts.
            var themePart = doc.PresentationPart.SlideMasterParts.FirstOrDefault()?.ThemePart;
            int n = 0;
            foreach (var slidePart in doc.PresentationPart.SlideParts)
            {
                foreach (var frame in slidePart.Slide.Descendants<P.GraphicFrame>())
                {
                    var chartRef = frame.Descendants<DocumentFormat.OpenXml.Drawing.Charts.ChartReference>().FirstOrDefault();
                    if (chartRef == null)
                        continue;
                    var ext = frame.Transform.Extents;
                    // Extents are in EMU; 9525 EMU make one pixel at 96 dpi, so 914400 EMU becomes
                    // 96 pixels.
                    var bitmap = new DrawChar().GetChartImgHtml(slidePart, chartRef, themePart, ext.Cx / 9525f, ext.Cy / 9525f);
                    var graphics = System.Drawing.Graphics.FromImage(bitmap);
                    Console.WriteLine(DrawChar.saveImg("cache", "ppt", outDir, "slidechart" + ++n + ".png", bitmap, graphics));
                }
            }
        }
    }
}
