/*
 * Renders a chart part from an Open XML package (a column or bar, pie, or line chart) into a GDI+
 * bitmap. GetChartImgHtml resolves a slide's chart reference to its ChartPart. GetChartToImage
 * then creates the bitmap and one Graphics, pen and brush, picks the first bar, pie or line
 * element inside c:plotArea, draws the title and hands off to DrawBarChart, DrawPieChart or
 * DrawLineChart, which all paint onto that shared Graphics. GetData flattens the series caches
 * into nested dictionaries that the drawing methods read, and Model lets c:manualLayout fractions
 * replace default positions. saveImg writes a finished bitmap as PNG and returns an img tag.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Drawing.Charts;
using Cylerel.Excel.Plus.ExampleChart;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Cylerel.Excel.Plus.xChart
{
    public partial class DrawChar
    {
        public DrawChar()
        {
        }

        /// <summary>
        /// Returns null in three cases: the slide part is null, the reference has no relationship
        /// id, or the id points at a part whose root is not chartSpace. Otherwise the caller gets
        /// the bitmap from GetChartToImage and must dispose it.
        /// </summary>
        public System.Drawing.Bitmap GetChartImgHtml(SlidePart slidePart, ChartReference chart, ThemePart themePart,float width,float height)
        {
            if (slidePart == null)
                return null;
            // The requested size is passed through unchanged; GetChartToImage rounds it to whole
            // pixels when it builds the bitmap.
            ExcelChart.ImageSize chartSize = new ExcelChart.ImageSize(width,height);
            string relId = string.Empty;
            if (chart.Id != null)
            {

                relId = chart.Id.Value;
                // The chart reference stores only a relationship id, so the chart part has to be
                // looked up through the slide part that owns the relationship.
                var chartPart = slidePart.GetPartById(relId);
                // Checking the root's local name before the cast keeps non-chart parts away from
                // GetChartToImage, which reads RootElement as a chart space.
                if (chartPart != null && chartPart.RootElement?.LocalName == "chartSpace")
                {
                    var bitmap = GetChartToImage(chartPart as ChartPart, chartSize,themePart);
                    return bitmap;
                }
            }
            return null;
        }

        /// <summary>
        /// Requires the chart space to contain a c:chart with a c:plotArea; both are read without
        /// null checks. On success the bitmap is returned undisposed, so the caller owns it. When
        /// no supported chart type is found, the bitmap is disposed here and null is returned.
        /// </summary>
        public static System.Drawing.Bitmap GetChartToImage(ChartPart cPart, ExcelChart.ImageSize imgSize,ThemePart themePart)
        {


            Chart chart = cPart.RootElement.Elements<Chart>().FirstOrDefault();
            var plotArea = chart.Elements<PlotArea>().FirstOrDefault();
            // InnerText joins every text run under the first c:title, so a rich title with several
            // runs becomes one string. The result is null when the chart has no title.
            string title = plotArea.Parent?.Elements<Title>()?.FirstOrDefault()?.InnerText;
            float drawWidth = imgSize.Width;
            float drawHeight = imgSize.Height;
            // Convert.ToInt32 rounds the float sizes to the nearest integer, with halves going to
            // even, so 400.5 by 300.5 becomes a 400 by 300 bitmap. GDI+ rejects a zero or negative
            // size here.
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(Convert.ToInt32(drawWidth), Convert.ToInt32(drawHeight));
            System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap);
            graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            // This second assignment replaces the AntiAlias hint set two lines above, so
            // AntiAliasGridFit is the hint in effect while drawing.
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            // The light gray one-pixel pen draws gridlines and outlines, and the black brush draws
            // all text. colorVal is the blue fallback fill, used whenever the color map from
            // ColorChart.ColorRender has no entry for a series or point.
            System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(byte.MaxValue, 212, 212, 212), 1f);
            System.Drawing.Brush brush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
            System.Drawing.Color colorVal = System.Drawing.Color.FromArgb(byte.MaxValue, 68, 114, 196);
            // The using chain disposes graphics, pen and brush on every exit, including the
            // returns inside the loop, so the drawing helpers must be finished with them before
            // control comes back here.
            using (graphics)
            using (pen)
            using (brush)
            foreach (OpenXmlElement chartTypeElement in plotArea.ChildElements)
            {
                // Children are scanned in document order, and the first bar, pie or line chart
                // element decides the rendering and returns at once. Other children such as
                // c:layout, axes or shape properties fall through to the next iteration, so a
                // combined chart renders only its first supported type.
                string localName = chartTypeElement.LocalName;
                if (localName != "barChart")
                {
                    if (localName == "pieChart")
                    {
                        // The default title anchor is 42% across and 3.3% down, e.g. (336, 19.8)
                        // on an 800 by 600 image. A manual layout on the title replaces these
                        // values.
                        var pos = Model(plotArea.Parent.Elements<Title>().FirstOrDefault(), new Func.Area.ChartPos(0.42f * drawWidth, 0.033f * drawHeight), drawWidth, drawHeight);
                        xTitle.DrawChartTitle(chartTypeElement.Parent.Parent, bitmap, pos.PosX,pos.PosY, graphics, brush, title, themePart);
                        // GetData receives the pie element's children, so only its c:ser elements
                        // become entries of the returned dictionary.
                        var dicAllData = GetData(chartTypeElement.ChildElements);
                        DrawChar.DrawPieChart(plotArea, chart, dicAllData, chartTypeElement, themePart, drawWidth, drawHeight, graphics, pen, brush, bitmap, colorVal);
                        return bitmap;
                    }

                    if (localName == "lineChart")
                    {
                        var dicAllData = GetData(chartTypeElement.ChildElements);
                        // Indexing key 0 requires a series whose c:idx is 0; without one this
                        // throws KeyNotFoundException before anything is drawn.
                        var data = dicAllData[0];
                        var pos = new Func.Area.ChartPos(0.406f * drawWidth, 0.022f * drawHeight);
                        pos = Model(plotArea.Parent.Elements<Title>().FirstOrDefault(), pos, drawWidth, drawHeight);
                        xTitle.DrawChartTitle(chartTypeElement.Parent.Parent, bitmap, pos.PosX,pos.PosY, graphics, brush, title, themePart);
                        DrawChar.DrawLineChart(plotArea, chart, dicAllData, chartTypeElement, themePart, drawWidth, drawHeight, graphics, pen, brush, bitmap, colorVal);
                        return bitmap;
                    }
                }
                else
                {
                    // The bar direction and grouping are read from the first c:barChart of the
                    // plot area. Together they select the branch in DrawBarChart, e.g. "col" with
                    // "clustered" or "bar" with "stacked".
                    var barChart = plotArea.Elements<BarChart>().FirstOrDefault();
                    string innerText = barChart.BarDirection?.Val?.InnerText;
                    string layout = barChart.BarGrouping?.Val?.InnerText;
                    var dicAllData = GetData(chartTypeElement.ChildElements);
                    // The largest value over all series is passed through CommMethod.GetMaxPoint,
                    // and DrawLine turns it and the step into a gridline count. If those calls
                    // yielded 100 and 20, drwNume would be 6.
                    double maxPoint = DrawChar.GetMaxStr(dicAllData);
                    maxPoint = CommMethod.GetMaxPoint(maxPoint);
                    double drwNume = DrawChar.DrawLine(maxPoint ,CommMethod.GetStep(maxPoint));
                    // The default title anchor is 44.16% of the width and 3.3% of the height,
                    // before Model applies any manual layout of the title.
                    var pos = new Func.Area.ChartPos(drawWidth * 0.4416f, drawHeight * 0.033f);

                    pos = Model(plotArea.Parent.Elements<Title>().FirstOrDefault(), pos, drawWidth, drawHeight);
                    xTitle.DrawChartTitle(chartTypeElement.Parent.Parent, bitmap, pos.PosX, pos.PosY, graphics, brush, title, themePart);
                    DrawBarChart(plotArea, innerText, layout, dicAllData, chartTypeElement, themePart, maxPoint, drwNume, drawWidth, drawHeight, graphics, pen, brush, bitmap, colorVal, chart);
                    return bitmap;
                }
            }
            // Reached only when no child of the plot area is a bar, pie or line chart. The bitmap
            // is disposed so the caller gets null and no image is left undisposed.
            bitmap.Dispose();
            return null;
        }
        /// <summary>
        /// 获取所有数据
        /// </summary>
        /// <param name="chileNode"></param>
        /// <returns></returns>
        public static Dictionary<int, Dictionary<string, Dictionary<int, object>>> GetData(OpenXmlElementList chileNode)
        {
            var element = new Dictionary<int, Dictionary<string, Dictionary<int, object>>>();
            foreach (var NowNode in chileNode)
            {
                // Only c:ser children are collected; other children of the chart type element,
                // such as c:varyColors or axis ids, are ignored.
                if (NowNode.LocalName == "ser")
                {
                    Dictionary <string, Dictionary< int, object >> element1 = new Dictionary<string, Dictionary<int, object>> ();
                    Dictionary<int, object> dicColAndRow = new Dictionary<int, object>();

                    Dictionary<int, object> dicValue = new Dictionary<int, object>();

                    // A series without a c:idx child is stored under key 0, and Dictionary.Add
                    // throws ArgumentException if two series end up with the same key.
                    var num = 0;
                    foreach (var chile2 in NowNode.ChildElements)
                    {
                        switch (chile2.LocalName)
                        {
                            // The val attribute is read through GetAttribute; if it is absent, its
                            // Value is null and Convert.ToInt32 turns that into 0.
                            case "idx":
                                num = Convert.ToInt32(chile2.GetAttribute("val", "").Value);
                                break;
                            // Categories are taken only from a string reference cache, so numeric
                            // categories under c:numRef leave the "cat" dictionary empty. Both
                            // c:cat and c:xVal write into the same dicColAndRow and add the "cat"
                            // key, so a series holding both makes the second Add throw.
                            case "cat":
                            case "xVal":
                                foreach (var chile3 in chile2)
                                {
                                    if (chile3.LocalName == "strRef")
                                    {
                                        foreach (var chile4 in chile3)
                                        {
                                            if (chile4.LocalName == "strCache")
                                            {
                                                foreach (var chile5 in chile4)
                                                {
                                                    if (chile5.LocalName == "pt")
                                                    {
                                                        // The point index comes from the pt's idx attribute,
                                                        // so gaps in the cache show up as missing keys
                                                        // rather than shifted positions.
                                                        int indy = Convert.ToInt32(chile5.GetAttribute("idx", "").Value);
                                                        string sIndy = chile5.InnerText;
                                                        dicColAndRow.Add(indy, sIndy);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                element1.Add("cat", dicColAndRow);
                                break;
                            // Values follow the same pattern but are read only from
                            // c:numRef/c:numCache; other value sources yield an empty "val"
                            // dictionary.
                            case "val":
                            case "yVal":
                                foreach (var chile3 in chile2)
                                {
                                    if (chile3.LocalName == "numRef")
                                    {
                                        foreach (var chile4 in chile3)
                                        {
                                            if (chile4.LocalName == "numCache")
                                            {
                                                // ptCount holds the declared point count, and
                                                // isChange records whether any c:pt was seen.
                                                // Together they decide whether zeros are filled in
                                                // after the loop.
                                                int ptCount = 0;
                                                bool isChange = false;
                                                int no = 0;
                                                foreach (var chile5 in chile4)
                                                {
                                                    switch (chile5.LocalName)
                                                    {
                                                        case "ptCount":
                                                            // The cast to PointCount relies on the SDK producing
                                                            // the typed element for c:ptCount inside a numeric
                                                            // cache. Its unsigned Val is cast to int.
                                                            var temp = (chile5 as PointCount).Val;
                                                            ptCount = (int)temp.Value;
                                                            break;
                                                        case "pt":
                                                            isChange = true;
                                                            var item = chile5.GetAttribute("idx", "");
                                                            int idnxt = Convert.ToInt32(item.Value);
                                                            string val1 = chile5.InnerText;
                                                            dicValue.Add(idnxt, val1);
                                                            break;
                                                    }
                                                }
                                                // When the cache declared points but listed none,
                                                // each index from 0 to ptCount-1 gets the string
                                                // "0"; e.g. ptCount 3 with no c:pt yields
                                                // {0:"0",1:"0",2:"0"}. If any c:pt was present, only
                                                // those points are kept, and the continue moves on
                                                // to the next cache child.
                                                if (ptCount == 0 || isChange == true)
                                                {
                                                    continue;
                                                }
                                                else
                                                {
                                                    for (; ptCount > 0; ptCount--)
                                                    {
                                                        int index = no;
                                                        string val1 = 0.ToString();

                                                        dicValue.Add(index, val1);
                                                        no++;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                element1.Add("val", dicValue);
                                break;
                        }
                    }
                    // Every c:ser adds an entry even when it lacked categories or values. Callers
                    // index "cat" and "val" directly, so such a series fails later with
                    // KeyNotFoundException.
                    element.Add(num, element1);
                }
            }

            return element;
        }

        /// <summary>
        /// Creates the ValueInfo on first use, then sets its name and appends valNow. Repeated
        /// calls with the same object therefore build one series' value list in call order.
        /// </summary>
        private static DicFormat.ValueInfo GetSerVal(
          List<DicFormat.ValueInfo> valList,
          string serName,
          double valNow,
          DicFormat.ValueInfo valueInfo)
        {
            if (valueInfo == null)
            {
                valueInfo = new DicFormat.ValueInfo();
                valueInfo.Name = serName;
                valueInfo.ValueList = new List<double> { };
            }
            valueInfo.Name = serName;
            valueInfo.ValueList.Add(valNow);
            return valueInfo;
        }
        /// <summary>
        /// 获取并返回cat或xVal的序列xml项流内容
        /// </summary>
        /// <param name="chileNode"></param>
        private static Dictionary<int, string> GetCatAndXvalcCache(OpenXmlElement chileNode)
        {
            // Scans the direct children of one series element for c:cat or c:xVal and returns a
            // map of point idx to category text, taken from the string cache.
            var dicColAndRow = new Dictionary<int, string>();

            foreach (var node in chileNode.ChildElements)
            {
                switch (node.LocalName)
                {
                    case "cat":
                    case "xVal":
                        foreach (var chile2 in node)
                        {
                            if (chile2.LocalName == "strRef")
                            {
                                foreach (var chile3 in chile2)
                                {
                                    if (chile3.LocalName == "strCache")
                                    {
                                        foreach (var chile4 in chile3)
                                        {
                                            switch (chile4.LocalName)
                                            {
                                                case "pt":
                                                    // Unlike GetData, a repeated idx is skipped instead
                                                    // of throwing, so the first point with a given index
                                                    // wins.
                                                    int indy = Convert.ToInt32(chile4.GetAttribute("idx", "").Value);
                                                    string sIndy = chile4.InnerText;
                                                    if (!dicColAndRow.ContainsKey(indy))
                                                        dicColAndRow.Add(indy, sIndy);
                                                    break;
                                                case "ptCount":
                                                    break;
                                            }

                                        }
                                    }
                                }
                            }
                        }
                        break;
                }
            }

            return dicColAndRow;
        }
        /// <summary>
        /// 求得序列获取值
        /// </summary>
        /// <param name="dicAllData"></param>
        /// <returns></returns>
        public static double GetMaxNow(Dictionary<string, Dictionary<int, object>> dicAllData)
        {
            // A null dictionary yields 0. Otherwise the "val" entry must exist and hold at least
            // one value, since valList[0] seeds the running maximum; an empty list throws
            // ArgumentOutOfRangeException.
            if (dicAllData != null)
            {
                var valList = dicAllData["val"].Values.ToList();
                // Seeding with the first value rather than 0 lets an all-negative series return
                // its real maximum, e.g. {-4, -2} gives -2.
                double maxValue = Convert.ToDouble(valList[0]);
                foreach (var val in valList)
                {
                    double valNow = Convert.ToDouble(val);
                    if (valNow > maxValue)
                        maxValue = valNow;
                }
                return maxValue;
            }
            return 0;
        }
        /// <summary>
        /// 获取最大值
        /// </summary>
        /// <param name="ele"></param>
        /// <returns></returns>
        public static double GetMaxStr(Dictionary<int, Dictionary<string, Dictionary<int, object>>> ele)
        {
            // Starting from 0 means the result is never negative. Values {3, 7.5, 2} across the
            // series give 7.5, while a chart whose values are all below zero gives 0.
            var maxPoint = 0.0;
            foreach (var dicAllData in ele.Values)
            {
                List<double> valList = new List<double>();
                foreach (KeyValuePair<int, object> val in dicAllData["val"])
                {
                    double valNow = Convert.ToDouble(val.Value);
                    if (valNow > maxPoint)
                        maxPoint = valNow;
                }
            }
            return maxPoint;
        }
        /// <summary>
        /// 获取刻度次数
        /// </summary>
        /// <param name="maxNume"></param>
        /// <param name="stemp"></param>
        /// <returns></returns>
        public static int DrawLine(double maxNume, double stemp)
        {
            var line = 0;
            // The gridline count is max/step rounded, plus one for the zero line: max 100 with
            // step 20 gives 6 lines at 0, 20, …, 100. Convert.ToInt32 rounds halves to even, so a
            // ratio of 2.5 gives 3 lines. A zero max or step yields 0, and the drawing loops then
            // draw no gridlines.
            if (maxNume != 0 && stemp != 0)
            {
                line = Convert.ToInt32(maxNume / stemp) + 1;
            }
            return line;
        }
        /// <summary>
        /// 保存图片
        /// </summary>
        /// <param name="DocFileEnstr"></param>
        /// <param name="saveDir"></param>
        /// <param name="fileName"></param>
        /// <param name="bitmap"></param>
        /// <param name="graphics"></param>
        public static string saveImg(string CacheName, string DocFileEnstr, string saveDir, string fileName, System.Drawing.Bitmap bitmap, System.Drawing.Graphics graphics)
        {
            // saveDir and fileName are joined by plain concatenation, so saveDir must end with a
            // path separator; e.g. "out/" and "c1.png" give "out/c1.png".
            if (!Directory.Exists(saveDir))
                Directory.CreateDirectory(saveDir);
            bitmap.Save(saveDir + fileName, System.Drawing.Imaging.ImageFormat.Png);
            // The graphics and the bitmap are both disposed after saving, so the caller must not
            // draw on or read either of them afterwards.
            graphics.Dispose();
            bitmap.Dispose();
            // The returned tag has unquoted attribute values and a relative URL built as
            // CacheName/excel/DocFileEnstr/img/fileName; saveDir does not appear in it.
            return $"<img src={CacheName}/excel/{DocFileEnstr}/img/{fileName} style=position:absolute;background-color:white;/>";

        }
        /// <summary>
        /// 图表组件模型
        /// </summary>
        /// <param name="ele"></param>
        /// <param name="posAll"></param>
        /// <param name="drawWidth"></param>
        /// <param name="drawHeight"></param>
        /// <returns></returns>
        public static Func.Area.ChartPos Model(OpenXmlElement ele, Func.Area.ChartPos posAll, float drawWidth, float drawHeight)
        {
            // With no element, e.g. a chart without a title or legend, the defaults pass through
            // unchanged.
            if (ele is null)
                return posAll;
            // Only c:layout/c:manualLayout is examined. Its x, y, w and h values are treated as
            // fractions of the whole image regardless of xMode or yMode, e.g. x 0.1 on an
            // 800-pixel-wide image gives PosX 80. Fields without a matching child keep their
            // default, and the same ChartPos instance is modified and returned.
            foreach (OpenXmlElement chile in ele.ChildElements)
            {
                if (chile.LocalName == "layout")
                {
                    foreach (var chile2 in chile)
                    {
                        if (chile2.LocalName == "manualLayout")
                        {
                            foreach (var chile3 in chile2)
                            {
                                var name = chile3.LocalName;
                                switch (name)
                                {
                                    case "layoutTarget":
                                    case "xMode":
                                    case "yMode":
                                    case "wMode":
                                    case "hMode":
                                    case "extLst":
                                        // This continue belongs to the foreach over manualLayout
                                        // children, so mode and extension elements are skipped
                                        // without changing the position.
                                        continue;
                                    case "w":
                                        posAll.Width = Func.TransStr2Float(chile3.GetAttribute("val", "").Value) * drawWidth;
                                        break;
                                    case "h":
                                        posAll.Height = Func.TransStr2Float(chile3.GetAttribute("val", "").Value) * drawHeight;
                                        break;
                                    case "x":
                                        posAll.PosX = Func.TransStr2Float(chile3.GetAttribute("val", "").Value) * drawWidth;
                                        break;
                                    case "y":
                                        posAll.PosY = Func.TransStr2Float(chile3.GetAttribute("val", "").Value) * drawHeight;
                                        break;
                                }
                            }
                        }
                    }
                }
                else continue;
            }
            return posAll;
        }

        /// <summary>
        /// 获取最大宽度
        /// </summary>
        /// <param name="tems"></param>
        /// <param name="graphics"></param>
        /// <param name="str"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        public static float GetMaxWidth(string tems, System.Drawing.Graphics graphics, string str = "", List<object> list = null)
        {
            // An empty or "everySize" mode measures tems alone, "maxSize" returns the widest entry
            // of list, and any other mode returns 0. All measuring uses the 宋体 font at 9 pixels
            // with no wrap width.
            switch (str)
            {
                case "":
                case "everySize":
                    System.Drawing.Font font2 = new System.Drawing.Font("宋体", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
                    var size = graphics.MeasureString(tems, font2, 0, new System.Drawing.StringFormat());
                    font2.Dispose();
                    return size.Width;
                case "maxSize":
                    float MaxWidth = 0;
                    // list must be non-null in "maxSize" mode; an empty list returns 0.
                    foreach (var item in list)
                    {
                        var msg = item.ToString();
                        System.Drawing.Font font = new System.Drawing.Font("宋体", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
                        var size2 = graphics.MeasureString(item.ToString(), font, 0, new System.Drawing.StringFormat());
                        font.Dispose();
                        MaxWidth = Math.Max(MaxWidth, size2.Width);
                    }
                    return MaxWidth;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// 创建条形图
        /// </summary>
        /// <param name="plotArea"></param>
        /// <param name="innerText"></param>
        /// <param name="layout"></param>
        /// <param name="tempChange"></param>
        /// <param name="ploatChile"></param>
        /// <param name="themePart"></param>
        /// <param name="maxPoint"></param>
        /// <param name="drwNume"></param>
        /// <param name="drawWidth"></param>
        /// <param name="drawHeight"></param>
        /// <param name="graphics"></param>
        /// <param name="pen"></param>
        /// <param name="brush"></param>
        /// <param name="bitmap"></param>
        /// <param name="colorVal"></param>
        /// <param name="chart"></param>
        public static void DrawBarChart(OpenXmlElement plotArea, string innerText, string layout, Dictionary<int, Dictionary<string, Dictionary<int, object>>> tempChange,
            OpenXmlElement ploatChile, ThemePart themePart, double maxPoint, double drwNume, float drawWidth, float drawHeight,
            System.Drawing.Graphics graphics, System.Drawing.Pen pen, System.Drawing.Brush brush, System.Drawing.Bitmap bitmap, System.Drawing.Color colorVal, Chart chart)
        {
            // Each branch takes x, y, width and height from Model. serLen is recomputed per
            // series, so after the loops it holds the category count of the last series.
            Func.Area.ChartPos pos = null;
            float x;//X轴+图表+文本
            float y;//Y轴+图表+文本
            float height;//高度
            float width;//宽度
            int serLen = 0;
            Dictionary<string, Dictionary<int, object>> ele1 = null;
            // The axis category labels come from series 1 when it exists, otherwise from series 0.
            // With neither key the method returns before any font is created.
            if (tempChange.ContainsKey(0))
                ele1 = tempChange[0];
            if (tempChange.ContainsKey(1))
                ele1 = tempChange[1];
            if (ele1 is null)
                return;
            // dicAllData is used only for its "cat" entry, which is handed to BottomChart for the
            // axis labels.
            var dicAllData = ele1;
            //取颜色
            var valColor = ColorChart.ColorRender(ploatChile.ChildElements, themePart);
            //刻度和数据标签的字体
            var labelFont = new System.Drawing.Font("宋体", 9f);
            if (innerText == "col")
            {
                // Stacked columns ignore the incoming maxPoint and drwNume. The axis maximum is
                // rebuilt from the largest sum of one ValueInfo's values, because that sum is the
                // height of its stack.
                float scaleTxt = 0f;
                if (layout == "stacked")
                {
                    var valList = GetValue(ploatChile, themePart);
                    maxPoint = CommMethod.GetMaxPoint(valList.Max(m => m.ValueList.Sum()));
                    drwNume = DrawLine(maxPoint, CommMethod.GetStep(maxPoint));
                    var dicLabel = valList.FirstOrDefault().ViewLable;
                    //确定绘图框
                    pos = new Func.Area.ChartPos(0.077f * drawWidth, 0.12f * drawHeight, 0.9f * drawWidth, 0.606f * drawHeight);
                    // The default plot box starts 7.7% from the left and 12% from the top and is
                    // 90% wide and 60.6% tall. A manual layout on c:plotArea replaces any of
                    // these.
                    pos = Model(plotArea, pos, drawWidth, drawHeight);
                    x = pos.PosX;
                    y = pos.PosY;
                    height = pos.Height;
                    width = pos.Width;
                    //绘制刻度
                    scaleTxt = height / (float)(drwNume - 1);
                    // The spacing divides the box height into drwNume-1 gaps, e.g. height 360 with
                    // 6 lines gives 72 pixels. Lines are drawn upward from the box bottom
                    // y+height, and each scale label sits 20 pixels left of and 10 pixels above
                    // its line.
                    for (int i = 0; i < drwNume; i++)
                    {
                        graphics.DrawLine(pen, x,
                                    y + height - scaleTxt * i,
                                    x + width,
                                    y + height - scaleTxt * i);
                        var yVal = (float)(CommMethod.GetStep(maxPoint) * i);
                        graphics.DrawString(yVal.ToString(), labelFont, brush, new System.Drawing.PointF(x - 20, y + height - scaleTxt * i - 10));
                    }
                    //确定柱体
                    var colWidth = width * (0.66f / (1.66f * valList.Count()));
                    // Each column gets an equal slot of width/count, because colWidth + gapWidth =
                    // colWidth·1.66/0.66. With width 720 and 4 entries, colWidth ≈ 71.6, gapWidth
                    // ≈ 108.4 and the slot is 180. overWidth, half a gap, centers the column in
                    // its slot.
                    var gapWidth = colWidth / 0.66f;
                    var overWidth = gapWidth / 2f;
                    double offsetX = 0;
                    // Each ValueInfo becomes one column at offsetX, and its values stack from the
                    // bottom up.
                    foreach (var valInfo in valList)
                    {
                        int indy = 0;
                        int colNum = valList.IndexOf(valInfo);
                        double sumValue = 0;
                        foreach (var val in valInfo.ValueList)
                        {
                            // Values scale linearly as val·height/maxPoint, so 25 in a 360-pixel
                            // box with maxPoint 100 gives a 90-pixel segment. sumValue holds the
                            // pixel height already stacked and lifts the next segment.
                            var val2 = Convert.ToDouble(val) * height / maxPoint;
                            int colorIndex = colNum;
                            // valColor maps a first index and then a second index to a color, with
                            // -1 as the fallback second key. Here the pair is stack position and
                            // column, and other branches pick their own pair.
                            if (valColor.ContainsKey(indy))
                            {
                                if (valColor[indy].ContainsKey(colorIndex))
                                    colorVal = valColor[indy][colorIndex];
                                else
                                    colorVal = valColor[indy][-1];
                            }
                            using (System.Drawing.SolidBrush brushReact = new System.Drawing.SolidBrush(colorVal))
                            {
                                graphics.FillRectangle(brushReact, new System.Drawing.RectangleF(x + overWidth + (float)offsetX, y + height - (float)val2 - (float)sumValue, colWidth, (float)val2));
                                // Labels for a stack position come from the first ValueInfo's
                                // ViewLable dictionary, keyed by point index; a missing key throws
                                // KeyNotFoundException. An empty settings dictionary draws no
                                // label.
                                var dicDlbls = dicLabel[indy];
                                if (dicDlbls.Count != 0)
                                {
                                    // Each label test first looks for an entry for this column,
                                    // then falls back to the -1 entry, then to a fixed default. A
                                    // non-empty LableVal replaces the numeric value as the label
                                    // text.
                                    if (dicDlbls.ContainsKey(colNum) ? dicDlbls[colNum].IsShow : (dicDlbls.ContainsKey(-1) ? !dicDlbls[-1].IsShow : true))
                                    {
                                        if (dicDlbls.ContainsKey(colNum) ? !dicDlbls[colNum].IsDetele : (dicDlbls.ContainsKey(-1) ? !dicDlbls[-1].IsDetele : false))
                                        {
                                            if (dicDlbls.ContainsKey(colNum) ? dicDlbls[colNum].LableVal == "" || dicDlbls[colNum].LableVal == null : (dicDlbls.ContainsKey(-1) ? !dicDlbls[-1].IsShow : true))
                                            {
                                                // The value text is placed a quarter of the column
                                                // width in from its left edge and a third of the
                                                // segment height below the segment's top.
                                                graphics.DrawString(val.ToString(), labelFont, brush,
                                                       colWidth / 4f + x + overWidth + (float)offsetX,
                                                       (float)val2 / 3f + y + height - (float)val2 - (float)sumValue);
                                            }
                                            else
                                            {
                                                graphics.DrawString(dicDlbls.ContainsKey(colNum) ? dicDlbls[colNum].LableVal : "", labelFont, brush,
                                                   (float)val2 / 3f + x + overWidth + (float)offsetX,
                                                   y + height - (float)val2 - (float)sumValue);
                                            }
                                        }
                                        else
                                        {
                                            graphics.DrawString(val.ToString(), labelFont, brush,
                                                   colWidth / 4f + x + overWidth + (float)offsetX,
                                                   (float)val2 / 3f + y + height - (float)val2 - (float)sumValue);
                                        }
                                    }
                                }
                            }
                            sumValue += val2;
                            indy++;
                        }
                        // Advances one full slot, column plus gap, so the next column keeps the
                        // same left margin inside its slot.
                        offsetX += colWidth + gapWidth;
                    }
                    // Passes the box bottom and the slot metrics so BottomChart can place category
                    // labels under the columns. The x start is shifted by a third of overWidth.
                    BottomChart.GetBottomImg(ploatChile, bitmap, x + overWidth / 3f, y + height, graphics, brush, dicAllData["cat"], width, colWidth, overWidth, gapWidth, pos, 0f, 0f, "col", "stacked");
                    //绘制图例
                    BottomChart.DrawForexam(valList, drawWidth, drawHeight, chart.Elements<Legend>().FirstOrDefault(), bitmap, graphics, brush, themePart, pen, valColor, "");
                }
                else if (layout == "clustered")
                {
                    //确定绘图框
                    pos = new Func.Area.ChartPos(0.05f* drawWidth, 0.11f * drawHeight, 0.93f * drawWidth, 0.61f * drawHeight);
                    // The clustered column box defaults to 5%, 11%, 93% and 61% of the image.
                    // Unlike the stacked branch, it keeps the maxPoint and drwNume computed in
                    // GetChartToImage.
                    pos = Model(plotArea, pos, drawWidth, drawHeight);
                    x = pos.PosX;
                    y = pos.PosY;
                    height = pos.Height;
                    width = pos.Width;

                    var valList = GetValue(ploatChile, themePart);
                    var dicLabel = valList.FirstOrDefault().ViewLable;
                    scaleTxt = height / (float)(drwNume - 1);
                    var axAttr = Mods.AxAttr(ploatChile);
                    //绘制刻度
                    for (int i = 0; i < drwNume; i++)
                    {
                        // Gridlines here are placed from (drawHeight-height)/2 rather than
                        // pos.PosY, which centers the box vertically: a 600-pixel image with a
                        // 366-pixel box puts the baseline at 483 and the top line at 117.
                        graphics.DrawLine(pen, x, (drawHeight - height) / 2 + height - scaleTxt * i,
                            x + width,
                            (drawHeight - height) / 2 + height - scaleTxt * i);
                        var ScaleTxt = (float)(CommMethod.GetStep(maxPoint) * i);
                        // When axAttr.Delete is true the scale numbers are skipped, but the
                        // gridlines are still drawn.
                        if (!axAttr.Delete)
                            graphics.DrawString(ScaleTxt.ToString(), labelFont, brush, new System.Drawing.PointF(x - 20, (drawHeight - height) / 2 + height - scaleTxt * i - 10));
                    }
                    //二级Dictionary的值
                    int row = 0;
                    // col counts the series plus one, so each category group is spaced as if it
                    // held one bar more than there are series.
                    int col = tempChange.Values.Count + 1;
                    float ColHeightPer = 0;
                    float OverHeightPer = 0;
                    float ColHeightSum = 0;
                    float SpaceHeight = 0;
                    //绘柱
                    foreach (var dicNow in tempChange.Values)
                    {
                        serLen = dicNow["cat"].Values.Count;
                        // The bar width divides the box width by a weighted count of bars, group
                        // gaps and spaces. With width 744, three categories and two series (col
                        // 3), the divisor is 9 + 2/0.472222 + 2.1176481 + 9·0.294118 − 3·0.294118
                        // ≈ 17.12, so ColHeightPer ≈ 43.5. From that, ColHeightSum ≈ 92.0 is the
                        // group gap, OverHeightPer ≈ 46.0 the left margin and SpaceHeight ≈ 12.8
                        // the space between bars.
                        ColHeightPer = width / (serLen * col + (serLen - 1) / 0.472222f + 2.1176481f + serLen * col * 0.294118f - serLen * 0.294118f);
                        Dictionary<int, DicFormat.DataLabelSettings> dicDlbls = null;
                        // This branch tolerates a missing ViewLable or a missing entry for the
                        // series; in that case no labels are drawn for the series.
                        if ((dicLabel != null) && dicLabel.ContainsKey(row))
                            dicDlbls = dicLabel[row];
                        ColHeightSum = ColHeightPer / 0.472222f;
                        OverHeightPer = ColHeightSum / 2;
                        SpaceHeight = ColHeightPer * 0.294118f;
                        // For category j and series row, the bar's left edge is x + OverHeightPer
                        // + j·(col·ColHeightPer + (col−1)·SpaceHeight + ColHeightSum) +
                        // row·(ColHeightPer + SpaceHeight). Groups advance by col bars, their
                        // spaces and one group gap, and series step right inside a group.
                        for (int j = 0; j < serLen; j++)
                        {

                            // The color is looked up as valColor[series][category], falling back
                            // to the series' -1 entry.
                            if (valColor.ContainsKey(row))
                            {
                                if (valColor[row].ContainsKey(j))
                                    colorVal = valColor[row][j];
                                else
                                    colorVal = valColor[row][-1];
                            }
                            // tempChange is indexed by the counter row, so series keys must run 0,
                            // 1, 2… with no gaps; a gap throws KeyNotFoundException.
                            var valList2 = tempChange[row]["val"].Values.ToList();
                            double val = 0;
                            // A value that cannot be converted leaves val at 0 and draws a
                            // zero-height bar instead of stopping the chart.
                            try
                            {
                                val = Convert.ToDouble(valList2[j]);
                            }
                            catch
                            {
                            }
                            var val1 = val * height / maxPoint;
                            using (System.Drawing.SolidBrush brushReact = new System.Drawing.SolidBrush(colorVal))
                            {
                                graphics.FillRectangle(brushReact, new System.Drawing.RectangleF(
                                    x + OverHeightPer + ColHeightPer * j * col + (col - 1) * SpaceHeight * j + j * ColHeightSum + row * ColHeightPer + row * SpaceHeight,
                                    (drawHeight - height) / 2 + height - (float)val1,
                                    ColHeightPer,
                                    (float)val1));
                                if (dicDlbls != null && dicDlbls.Count != 0)
                                {
                                    if ((dicDlbls.ContainsKey(j) ? dicDlbls[j].IsShow : (dicDlbls.ContainsKey(-1) ? !dicDlbls[-1].IsShow : true))
                                        && (dicDlbls.ContainsKey(j) ? !dicDlbls[j].IsDetele : (dicDlbls.ContainsKey(-1) ? !dicDlbls[-1].IsDetele : true)))
                                    {

                                        // The label rectangle is three bar widths wide. It starts
                                        // 25 pixels above the bar top, moved down by SpaceHeight,
                                        // so short texts sit just over the bar.
                                        if (dicDlbls.ContainsKey(j) ? dicDlbls[j].LableVal == "" || dicDlbls[j].LableVal == null : (dicDlbls.ContainsKey(-1) ? dicDlbls[-1].LableVal == "" : true))
                                        {
                                            graphics.DrawString(valList2[j].ToString(), labelFont, brush,
                                                  new System.Drawing.RectangleF(x + OverHeightPer + ColHeightPer * j * col + (col - 1) * SpaceHeight * j + j * ColHeightSum + row * ColHeightPer + row * SpaceHeight,
                                                  SpaceHeight + (drawHeight - height) / 2 + height - (float)val1 - 25, 3 * ColHeightPer, (float)val1));
                                        }
                                        else
                                            graphics.DrawString(dicDlbls.ContainsKey(j) ? dicDlbls[j].LableVal : dicDlbls[-1].LableVal,
                                                labelFont,
                                                brush,
                                                 new System.Drawing.RectangleF(x + OverHeightPer + ColHeightPer * j * col + (col - 1) * SpaceHeight * j + j * ColHeightSum + row * ColHeightPer + row * SpaceHeight,
                                                 SpaceHeight + (drawHeight - height) / 2 + height - (float)val1 - 25, 3 * ColHeightPer, (float)val1));
                                    }
                                }
                            }
                        }

                        row++;
                    }
                    // After the loop, ColHeightSum is rebuilt as margin + bar + group gap + space
                    // from the last series' metrics. That total goes to GetBottomImg together with
                    // SpaceHeight and col for placing the category labels.
                    ColHeightSum = OverHeightPer + ColHeightPer + ColHeightSum + SpaceHeight;
                    BottomChart.GetBottomImg(ploatChile, bitmap, x, (drawHeight - height) / 2 + height, graphics, brush, dicAllData["cat"], width, ColHeightPer, OverHeightPer, ColHeightSum, pos, SpaceHeight, col, "col", "");
                    //绘制图例
                    BottomChart.DrawForexam(valList, drawWidth, drawHeight, chart.Elements<Legend>().FirstOrDefault(), bitmap, graphics, brush, themePart, pen, valColor, "");
                }
            }
            else if (innerText == "row")
            {
                // Clustered grouping with the "row" direction repeats the clustered column layout,
                // with the same defaults and formulas and vertical bars from a centered baseline.
                if (layout == "clustered")
                {
                    //确定绘图框
                    pos = new Func.Area.ChartPos(0.05f * drawWidth, 0.11f * drawHeight, 0.93f * drawWidth, 0.61f * drawHeight);
                    pos = Model(plotArea, pos, drawWidth, drawHeight);
                    x = pos.PosX;
                    y = pos.PosY;
                    height = pos.Height;
                    width = pos.Width;
                    var valTemps = GetValue(ploatChile, themePart);
                    var dicLabel = valTemps.FirstOrDefault().ViewLable;
                    //绘制刻度
                    var scaleSpacing = height / (float)(drwNume - 1);
                    // With height 366 and 6 gridlines the spacing is 73.2 pixels, counted up from
                    // the baseline at (drawHeight−height)/2 + height.
                    for (int i = 0; i < drwNume; i++)
                    {
                        graphics.DrawLine(pen,
                            x,
                            (drawHeight - height) / 2 + height - scaleSpacing * i,
                            x + width,
                            (drawHeight - height) / 2 + height - scaleSpacing * i);
                        var ScaleTxt = (float)(CommMethod.GetStep(maxPoint) * i);
                        graphics.DrawString(ScaleTxt.ToString(),
                            labelFont,
                            brush,
                            new System.Drawing.PointF(
                                x - 20,
                                (drawHeight - height) / 2 + height - scaleSpacing * i - 10));
                    }
                    //确定柱体
                    int numDescribe = 0;
                    // numDash is the series count plus one. HeightSum is the single bar width,
                    // from the same divisor as the clustered column branch; serWidth is the group
                    // gap, overWidth half of it, and gapWidth the space between bars.
                    int numDash = tempChange.Values.Count + 1;
                    float HeightSum = 0;
                    float serWidth = 0;
                    float overWidth = 0;
                    float gapWidth = 0;
                    foreach (var dicNow in tempChange.Values)
                    {
                        serLen = dicNow["cat"].Values.Count;
                        HeightSum = width / (serLen * numDash + (serLen - 1) / 0.472222f + 2.1176481f + serLen * numDash * 0.294118f - serLen * 0.294118f);
                        // dicLabel is indexed directly by series position here, so every series
                        // needs a label settings entry.
                        var dicDlbls = dicLabel[numDescribe];
                        serWidth = HeightSum / 0.472222f;
                        overWidth = serWidth / 2;
                        gapWidth = HeightSum * 0.294118f;
                        for (int j = 0; j < serLen; j++)
                        {
                            if (valColor.ContainsKey(numDescribe))
                            {
                                if (valColor[numDescribe].ContainsKey(j))
                                    colorVal = valColor[numDescribe][j];
                                else
                                    colorVal = valColor[numDescribe][-1];
                            }
                            // Series are read by their position numDescribe, which requires series
                            // keys 0, 1, 2… with no gaps.
                            var valList = tempChange[numDescribe]["val"].Values.ToList();
                            // The conversion is not guarded here, so a non-numeric cached value
                            // throws FormatException.
                            var valNow2 = Convert.ToDouble(valList[j]) * height / maxPoint;
                            using (var brushNew = new System.Drawing.SolidBrush(colorVal))
                            {
                                graphics.FillRectangle(brushNew,
                                   new System.Drawing.RectangleF(
                                       x + overWidth + HeightSum * j * numDash + (numDash - 1) * gapWidth * j + j * serWidth + numDescribe * HeightSum + numDescribe * gapWidth,
                                       (drawHeight - height) / 2 + height - (float)valNow2,
                                       HeightSum,
                                       (float)valNow2));
                                if (dicDlbls.Count != 0)
                                {
                                    if ((dicDlbls.ContainsKey(j) ? dicDlbls[j].IsShow : (dicDlbls.ContainsKey(-1) ? !dicDlbls[-1].IsShow : true))
                                             && (dicDlbls.ContainsKey(j) ? !dicDlbls[j].IsDetele : (dicDlbls.ContainsKey(-1) ? !dicDlbls[-1].IsDetele : true)))
                                    {
                                        if (dicDlbls.ContainsKey(j) ? dicDlbls[j].LableVal == "" || dicDlbls[j].LableVal == null : (dicDlbls.ContainsKey(-1) ? dicDlbls[-1].LableVal == "" : true))
                                        {
                                            // The label starts 15 pixels above the bar top, moved
                                            // down by gapWidth, in a rectangle three bar widths
                                            // wide.
                                            graphics.DrawString(
                                                 valList[j].ToString(),
                                                 labelFont,
                                                 brush,
                                                 new System.Drawing.RectangleF(
                                                     x + overWidth + HeightSum * j * numDash + (numDash - 1) * gapWidth * j + j * serWidth + numDescribe * HeightSum + numDescribe * gapWidth,
                                                     gapWidth + (drawHeight - height) / 2 + height - (float)valNow2 - 15,
                                                     3 * HeightSum,
                                                     (float)valNow2));
                                        }
                                        else
                                            graphics.DrawString(dicDlbls.ContainsKey(j) ? dicDlbls[j].LableVal : dicDlbls[-1].LableVal,
                                                labelFont,
                                                brush,
                                                new System.Drawing.RectangleF(
                                                    x + overWidth + HeightSum * j * numDash + (numDash - 1) * gapWidth * j + j * serWidth + numDescribe * HeightSum + numDescribe * gapWidth,
                                                    gapWidth + (drawHeight - height) / 2 + height - (float)valNow2 - 15,
                                                    3 * HeightSum,
                                                    (float)valNow2));
                                    }
                                }
                            }
                        }
                        numDescribe++;
                    }
                    // As in the clustered column branch, the group pitch passed to GetBottomImg is
                    // rebuilt from the last series' metrics.
                    serWidth = overWidth + HeightSum + serWidth + gapWidth;
                    BottomChart.GetBottomImg(ploatChile, bitmap, x, (drawHeight - height) / 2 + height, graphics, brush, dicAllData["cat"], width, HeightSum, overWidth, serWidth, pos, gapWidth, numDash, "col", "");
                    //绘制图例
                    BottomChart.DrawForexam(valTemps, drawWidth, drawHeight, chart.Elements<Legend>().FirstOrDefault(), bitmap, graphics, brush, themePart, pen, valColor, "");
                }
            }
            else if (innerText == "bar")
            {
                // Horizontal stacked bars rebuild maxPoint from the largest per-ValueInfo sum,
                // like stacked columns, but they scale values along the box width.
                if (layout == "stacked")
                {
                    //取值
                    var valList = GetValue(ploatChile, themePart);
                    maxPoint = CommMethod.GetMaxPoint(valList.Max(m => m.ValueList.Sum()));
                    drwNume = DrawLine(maxPoint, CommMethod.GetStep(maxPoint));
                    //确定绘图框
                    pos = new Func.Area.ChartPos(0.05f * drawWidth, 0.12f * drawHeight, 0.93f * drawWidth, 0.61f * drawHeight);
                    pos = Model(plotArea, pos, drawWidth, drawHeight);
                    x = pos.PosX;
                    y = pos.PosY;
                    height = pos.Height;
                    width = pos.Width;
                    //绘制刻度
                    var spacingScaleTxt = width / (float)(drwNume - 1);
                    // Gridlines are vertical here: the width is split into drwNume−1 gaps, e.g.
                    // width 744 with 6 lines gives 148.8 pixels. Labels sit under the box, 8
                    // pixels left of each line.
                    for (int i = 0; i < drwNume; i++)
                    {
                        graphics.DrawLine(pen, x + spacingScaleTxt * i, y, x + spacingScaleTxt * i, y + height);
                        var ScaleTxt = (float)(CommMethod.GetStep(maxPoint) * i);
                        graphics.DrawString(ScaleTxt.ToString(), labelFont, brush, new System.Drawing.PointF(x - 8 + spacingScaleTxt * i, (drawHeight - height) / 2 + height));
                    }
                    //确定柱体
                    var colHeight = height * (0.66f / (1.66f * valList.Count()));
                    // The slot rule of stacked columns is applied to height: colHeight + gapHeight
                    // = height / count.
                    var gapHeight = colHeight / 0.66f;
                    var overHeight = gapHeight / 2f;
                    double offsetY = 0;
                    // List.Reverse works in place, so the original first entry is drawn in the
                    // lowest slot. The list is reversed back before the legend reads it.
                    valList.Reverse();
                    foreach (var valInfo in valList)
                    {
                        int indy = 0;
                        double sumValue = 0;
                        foreach (var val in valInfo.ValueList)
                        {
                            // Bar length is val·width/maxPoint. sumValue carries the pixel length
                            // already drawn, so each segment starts where the previous one ended.
                            var val2 = Convert.ToDouble(val) * width / maxPoint;
                            // colorIndex undoes the reversal: with 3 entries, the one now at
                            // position 0 maps back to original index 2, so colors follow the
                            // original order.
                            int colorIndex = valList.Count - 1 - valList.IndexOf(valInfo);
                            if (valColor.ContainsKey(indy))
                            {
                                if (valColor[indy].ContainsKey(colorIndex))
                                    colorVal = valColor[indy][colorIndex];
                                else
                                    colorVal = valColor[indy][-1];
                            }
                            indy++;
                            using (var brushReact = new System.Drawing.SolidBrush(colorVal))
                            {
                                //绘制柱体
                                graphics.FillRectangle(brushReact, new System.Drawing.RectangleF(x + (float)sumValue, y + (float)offsetY + overHeight, (float)val2, colHeight));
                            }
                            // Each segment is also outlined with the shared gray pen.
                            graphics.DrawRectangle(pen, x + (float)sumValue, y + (float)offsetY + overHeight, (float)val2, colHeight);
                            sumValue += val2;
                        }
                        offsetY += colHeight + gapHeight;
                    }
                    valList.Reverse();
                    // Categories are reversed to match the reversed drawing order. ToDictionary
                    // keeps the original keys, so only the enumeration order changes.
                    BottomChart.GetBottomImg(ploatChile, bitmap, x, y, graphics, brush, dicAllData["cat"].Reverse().ToDictionary(m => m.Key, m => m.Value), width, colHeight, overHeight, colHeight + gapHeight, pos, 0f, 0f, "row");
                    //绘制图例
                    BottomChart.DrawForexam(valList, drawWidth, drawHeight, chart.Elements<Legend>().FirstOrDefault(), bitmap, graphics, brush, themePart, pen, valColor, "");
                }
                else if (layout == "clustered")
                {
                    // Clustered horizontal bars keep the incoming maxPoint and recompute the same
                    // gridline count from it.
                    var valList = GetValue(ploatChile, themePart);
                    drwNume = DrawChar.DrawLine(maxPoint, CommMethod.GetStep(maxPoint));
                    var dicLabel = valList.FirstOrDefault().ViewLable;
                    // The widest category text of series 0, measured with GetMaxWidth, shifts the
                    // box right and narrows it by the same amount, leaving room for labels on the
                    // left.
                    List<object> objectList = tempChange[0]["cat"].Values.ToList();
                    var catWidth = DrawChar.GetMaxWidth("", graphics, "maxSize", objectList);
                    pos = new Func.Area.ChartPos(0.05f * drawWidth + catWidth, 0.12f * drawHeight, 0.805369f * drawWidth - catWidth, 0.61f * drawHeight);
                    pos = Model(plotArea, pos, drawWidth, drawHeight);
                    x = pos.PosX;
                    y = pos.PosY;
                    height = pos.Height;
                    width = pos.Width;

                    // Only the first value of series 0 decides whether the scale labels get the
                    // ".00%" suffix: 0.4 there adds it to every label, while 4 does not.
                    double maxP = Convert.ToDouble(tempChange[0]["val"].Values.ToList().FirstOrDefault());
                    var msg = "";
                    //绘制刻度
                    var spacingScaleTxt = width / (float)(drwNume - 1);
                    for (int i = 0; i < drwNume; i++)
                    {
                        graphics.DrawLine(pen, x + spacingScaleTxt * i, y, x + spacingScaleTxt * i, y + height);
                        var ScaleTxt = (float)(CommMethod.GetStep(maxPoint) * i);
                        if (maxP < 1)
                        {
                            msg = ".00%";
                        }
                        graphics.DrawString(ScaleTxt.ToString() + msg, labelFont, brush, new System.Drawing.PointF(x - 8 + spacingScaleTxt * i, (drawHeight - height) / 2 + height));
                    }
                    int row = 0;
                    int col = tempChange.Values.Count + 1;
                    float ColHeightPer = 0;
                    float OverHeightPer = 0;
                    float ColHeightSum = 0;
                    float SpaceHeight = 0;
                    // Series are visited in dictionary order but read from the last series index
                    // downward, because serIndex starts at count−1. Categories are read from last
                    // to first through serLen−j−1, so with three categories j = 0 reads the
                    // category at index 2.
                    int serIndex = tempChange.Values.Count;
                    bool istrue = false;
                    foreach (var dicNow in tempChange.Values)
                    {
                        serIndex = serIndex - 1;
                        serLen = dicNow["cat"].Values.Count;
                        ColHeightPer = height / (serLen * col + (serLen - 1) / 0.472222f + 2.1176481f + serLen * col * 0.294118f - serLen * 0.294118f);
                        var dicDlbls = dicLabel[serIndex];
                        ColHeightSum = ColHeightPer / 0.472222f;
                        OverHeightPer = ColHeightSum / 2;
                        SpaceHeight = ColHeightPer * 0.294118f;
                        for (int j = 0; j < serLen; j++)
                        {
                            if (valColor.ContainsKey(serIndex))
                            {
                                if (valColor[serIndex].ContainsKey(serLen - j - 1))
                                    colorVal = valColor[serIndex][serLen - j - 1];
                                else
                                    colorVal = valColor[serIndex][-1];
                            }
                            var valList2 = tempChange[serIndex]["val"].Values.ToList();
                            double valNow = Convert.ToDouble(valList2[serLen - j - 1]);
                            // Values below 1 are multiplied by 100, so 0.35 is drawn and labelled
                            // as 35; values of 1 or more stay as they are. Bar length is then
                            // valNow·width/maxPoint.
                            if (valNow < 1)
                                valNow = valNow * 100;
                            var _val1 = valNow * width / maxPoint;
                            var barY = y + OverHeightPer + ColHeightPer * j * col + (col - 1) * SpaceHeight * j + j * ColHeightSum + row * ColHeightPer + row * SpaceHeight;
                            using (var brushNew = new System.Drawing.SolidBrush(colorVal))
                            {
                                // Category names are drawn only while handling the first series in
                                // the loop, since istrue is set after it, so each category text
                                // appears once. The text is drawn in a 12-point font, to the left
                                // of the box at x minus twice its 9-pixel width.
                                if (!istrue)
                                {
                                    var catText = tempChange[serIndex]["cat"].Values.ToList()[serLen - j - 1].ToString();
                                    float textWidth = GetMaxWidth(catText, graphics, "everySize");
                                    var catFont = new System.Drawing.Font("宋体", 12f);
                                    graphics.DrawString(catText,
                                         catFont,
                                         brush,
                                         new System.Drawing.PointF(x - 2 * textWidth, barY));
                                    catFont.Dispose();
                                }

                                graphics.FillRectangle(brushNew,
                                      new System.Drawing.RectangleF(x,
                                      barY,
                                      (float)_val1,
                                      ColHeightPer));
                                // Label settings come from dicLabel[serIndex], and each point's
                                // entry is keyed by its original category index. The label shows
                                // the percent value unless LableVal holds custom text, and it is
                                // placed at the bar's right end in a 100 by 100 rectangle.
                                if (dicDlbls.Count != 0)
                                {
                                    if ((dicDlbls.ContainsKey(serLen - j - 1) ? dicDlbls[serLen - j - 1].IsShow : (dicDlbls.ContainsKey(-1) ? !dicDlbls[-1].IsShow : true))
                                      && (dicDlbls.ContainsKey(serLen - j - 1) ? !dicDlbls[serLen - j - 1].IsDetele : (dicDlbls.ContainsKey(-1) ? !dicDlbls[-1].IsDetele : true)))
                                    {
                                        if (dicDlbls.ContainsKey(serLen - j - 1) ? dicDlbls[serLen - j - 1].LableVal == "" || dicDlbls[serLen - j - 1].LableVal == null : (dicDlbls.ContainsKey(-1) ? dicDlbls[-1].LableVal == "" : true))
                                        {
                                            double valVal = Convert.ToDouble(valList2[serLen - j - 1]);
                                            if (valVal < 1)
                                                valVal = valVal * 100;
                                            graphics.DrawString(valVal + "%", labelFont, brush,
                                              new System.Drawing.RectangleF(
                                                  x + (float)_val1, barY, 100f, 100f));
                                        }
                                        else
                                            graphics.DrawString(dicDlbls.ContainsKey(serLen - j - 1) ? dicDlbls[serLen - j - 1].LableVal : dicDlbls[-1].LableVal, labelFont, brush,
                                              new System.Drawing.RectangleF(
                                                   x + (float)_val1, barY, 100f, 100f));
                                    }
                                }
                            }
                        }
                        istrue = true;
                        row++;
                    }

                    //绘制图例
                    BottomChart.DrawForexam(valList, drawWidth, drawHeight, chart.Elements<Legend>().FirstOrDefault(), bitmap, graphics, brush, themePart, pen, valColor, "");
                }
            }
            // The label font is disposed here for every branch; the early return above happens
            // before the font is created.
            labelFont.Dispose();
        }
        /// <summary>
        /// 创建饼图
        /// </summary>
        /// <param name="plotArea"></param>
        /// <param name="chart"></param>
        /// <param name="tempChange"></param>
        /// <param name="ploatChile"></param>
        /// <param name="themePart"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="graphics"></param>
        /// <param name="pen"></param>
        /// <param name="brush"></param>
        /// <param name="bitmap"></param>
        /// <param name="colorVal"></param>
        public static void DrawPieChart(OpenXmlElement plotArea, Chart chart, Dictionary<int, Dictionary<string, Dictionary<int, object>>> tempChange,
            OpenXmlElement ploatChile, ThemePart themePart, float drawWidth, float drawHeight,
            System.Drawing.Graphics graphics, System.Drawing.Pen pen, System.Drawing.Brush brush, System.Drawing.Bitmap bitmap, System.Drawing.Color colorVal)
        {
            // The pie uses only series 0: its values set the slice sizes and valColor[0][point]
            // sets their colors, with -1 as the fallback.
            var valList = GetValue(ploatChile, themePart);
            var dicAllData = tempChange[0];
            //颜色
            var valColor = ColorChart.ColorRender(ploatChile.ChildElements, themePart);
            int valCount = dicAllData["val"].Values.Count;
            // totalAngle is the sum of all values, and each slice sweeps value/total·360 degrees,
            // so values 1, 1 and 2 give 90, 90 and 180. A zero total gives non-finite angles.
            double totalAngle = 0;
            for (int index = 0; index < valCount; ++index)
            {
                double val = Convert.ToDouble(dicAllData["val"].Values.ToList()[index]);
                totalAngle += val;
            }
            double statAngle = 0.0;
            double sweepAngle = 0.0;
            //确定绘图区
            float x;
            float y;
            float height;
            float width;
            // The default diameter is 89.4% of the width when the image is taller than it is wide,
            // otherwise 62% of the height; e.g. 800 by 600 gives 372.
            if (drawHeight > drawWidth)
            {
                height = 0.894f * drawWidth;
            }
            else
            {
                height = 2 * 0.31f * drawHeight;
            }
            // Model may replace these defaults from the manual layout of c:plotArea.
            var pos = new Func.Area.ChartPos(0.3f * drawWidth, 0.166f * drawHeight, height, 0.57f * drawWidth);
            pos = Model(plotArea, pos, drawWidth, drawHeight);
            x = pos.PosX;
            y = pos.PosY;
            height = pos.Height;
            width = pos.Width;
            // statAngle adds the previous sweep before the new sweep is computed, so each slice
            // starts where the previous one ended.
            for (int index = 0; index < valCount; ++index)
            {
                statAngle = statAngle + sweepAngle;
                sweepAngle = Convert.ToDouble(dicAllData["val"].Values.ToList()[index]) / totalAngle * 360.0;
                // The rectangle uses width for both sides, so the pie is always circular and
                // pos.Height does not affect it.
                System.Drawing.Rectangle rect = new System.Drawing.Rectangle((int)x, (int)y, (int)width, (int)width);
                if (valColor.ContainsKey(0))
                {
                    if (valColor[0].ContainsKey(index))
                        colorVal = valColor[0][index];
                    else
                        colorVal = valColor[0][-1];
                }

                // GDI+ measures angles clockwise from the positive x axis, so adding 270 starts
                // the first slice at twelve o'clock: values 1, 1 and 2 start at 270, 360 and 450
                // degrees.
                using (System.Drawing.SolidBrush solidBrush = new System.Drawing.SolidBrush(colorVal))
                    graphics.FillPie(solidBrush, rect, 270f + (float)statAngle, (float)sweepAngle);
            }
            // A legend position is resolved through Model against c:legend. DrawForexam receives
            // the image size and the legend element itself.
            pos = new Func.Area.ChartPos(0.24f * drawWidth, 0.94f * drawHeight, 0.046f * drawWidth, 0.52f * drawHeight);
            pos = Model(chart.Elements<Legend>().FirstOrDefault(), pos, drawWidth, drawHeight);
            x = pos.PosX;
            y = pos.PosY;
            width = pos.Width;
            height = pos.Height;
            //绘制图例
            BottomChart.DrawForexam(valList, drawWidth, drawHeight, chart.Elements<Legend>().FirstOrDefault(), bitmap, graphics, brush, themePart, pen, valColor, "pieChart");
        }
        /// <summary>
        /// 创建线图
        /// </summary>
        /// <param name="plotArea"></param>
        /// <param name="chart"></param>
        /// <param name="tempChange"></param>
        /// <param name="ploatChile"></param>
        /// <param name="themePart"></param>
        /// <param name="drawWidth"></param>
        /// <param name="drawHeight"></param>
        /// <param name="graphics"></param>
        /// <param name="pen"></param>
        /// <param name="brush"></param>
        /// <param name="bitmap"></param>
        /// <param name="colorVal"></param>
        public static void DrawLineChart(OpenXmlElement plotArea, Chart chart, Dictionary<int, Dictionary<string, Dictionary<int, object>>> tempChange, OpenXmlElement ploatChile, ThemePart themePart, float drawWidth, float drawHeight,
            System.Drawing.Graphics graphics, System.Drawing.Pen pen, System.Drawing.Brush brush,
            System.Drawing.Bitmap bitmap, System.Drawing.Color colorVal)
        {
            // These are the same rendering hints GetChartToImage sets on this Graphics; the
            // AntiAliasGridFit text hint, assigned last, is the one that applies.
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            Func.Area.ChartPos pos = null;
            float x;//进度右
            float y;//进度上
            float height;//高度
            float width;//宽度

            int n = 0;
            // The axis categories and the point count come from series 0, which must exist.
            var dicAllData = tempChange[0];
            var valColor = ColorChart.ColorRender(ploatChile.ChildElements, themePart);
            //刻度和分类的字体
            var labelFont = new System.Drawing.Font("宋体", 9f);

            // The default plot box is 5.6%, 11%, 95% and 75% of the image. The baseline below does
            // not come from this box; it is fixed at 95.5% of the image height.
            pos = new Func.Area.ChartPos(0.056f * drawWidth, 0.11f * drawHeight, 0.95f * drawWidth, 0.75f * drawHeight);
            pos = Model(plotArea, pos, drawWidth, drawHeight);
            x = pos.PosX;
            y = pos.PosY;
            height = pos.Height;
            width = pos.Width;
            //刻度
            double mm = GetMaxStr(tempChange);
            // The line chart computes its own axis maximum from all series instead of receiving
            // one from GetChartToImage.
            double maxPoint = CommMethod.GetMaxPoint(mm);
            int drwNume = DrawLine(maxPoint, CommMethod.GetStep(maxPoint));
            // height/(drwNume−1) is float division because height is a float. Gridlines run from
            // 5.1% of the image width to the x coordinate equal to the box width, and scale labels
            // start 10 pixels left of the box.
            var scaleSpacing = height / (drwNume - 1);
            var stepValue = CommMethod.GetStep(maxPoint);
            for (int i = 0; i < drwNume; i++)
            {
                graphics.DrawLine(pen, 0.051f * drawWidth,
                       0.955f * drawHeight - scaleSpacing * i,
                   width,
                   0.955f * drawHeight - scaleSpacing * i);
                graphics.DrawString((stepValue * i).ToString(),
                    labelFont,
                    brush,
                    new System.Drawing.PointF(
                        x - 10,
                        0.955f * drawHeight - scaleSpacing * i));
            }
            //绘制点
            n = dicAllData["cat"].Values.Count();
            // Points are spaced width/n apart, starting 30 pixels right of x: width 760 with 4
            // categories gives spacing 190 and points at x+30, x+220, x+410 and x+600.
            var spacing = width / n;

            int row = 0;
            foreach (var dicNow in tempChange.Values)
            {
                //绘制折线
                System.Drawing.Drawing2D.GraphicsPath tempGP = new System.Drawing.Drawing2D.GraphicsPath();
                // Each pair of neighbouring points adds one segment to the path, so n points give
                // n−1 segments, and every series must have at least n values.
                for (int idy = 0; idy < n; idy++)
                {
                    var valList = dicNow["val"].Values.ToList();
                    if ((idy + 1) < n)
                    {
                        // A point's height above the baseline is value·height/maxPoint; e.g. 50
                        // with height 450 and maxPoint 100 lies 225 pixels above 0.955·drawHeight.
                        var _val1 = Convert.ToDouble(valList[idy]) * height / maxPoint;
                        var _val2 = Convert.ToDouble(valList[idy + 1]) * height / maxPoint;
                        System.Drawing.PointF point1 = new System.Drawing.PointF((float)(30 + x + idy * spacing), 0.955f * drawHeight - (float)_val1);
                        System.Drawing.PointF point2 = new System.Drawing.PointF((float)(30 + x + (idy + 1) * spacing), 0.955f * drawHeight - (float)_val2);
                        tempGP.AddLine(point1, point2);
                    }
                }
                // The color is looked up as valColor[row][row], falling back to that series' -1
                // entry.
                if (valColor.ContainsKey(row))
                {
                    if (valColor[row].ContainsKey(row))
                        colorVal = valColor[row][row];
                    else
                        colorVal = valColor[row][-1];
                }
                // Each series gets a new 3.6-pixel pen in its color; the path and the pen are
                // disposed after drawing.
                System.Drawing.Pen newPen = new System.Drawing.Pen(colorVal, 3.6f);
                graphics.DrawPath(newPen, tempGP);
                row++;
                tempGP.Dispose();
                newPen.Dispose();
            }
            //绘制Cat
            for (int i = dicAllData["cat"].Values.Count - 1; i >= 0; i--)
            {
                // Category labels share the x positions of the points and sit at drawHeight −
                // 0.046·height. The loop order does not affect where they land.
                graphics.DrawString(dicAllData["cat"].Values.ToList()[i].ToString(), labelFont,
                    brush, new System.Drawing.PointF(
                   30 + x + spacing * i,
                    drawHeight - 0.046f * height));
            }
            //绘制图例
            var valList4 = GetValue(ploatChile, themePart);
            // DrawForexam receives the GetValue entries, the color map and the legend element, and
            // draws the legend onto the same Graphics before the label font is disposed.
            BottomChart.DrawForexam(valList4, drawWidth, drawHeight, chart.Elements<Legend>().FirstOrDefault(), bitmap, graphics, brush, themePart, pen, valColor, "");
            labelFont.Dispose();
        }
        /// <summary>
        /// 创建散点图
        /// </summary>
        public static void DrawScatteChart()
        {
        }
    }

}
