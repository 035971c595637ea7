/*
 * Flattens an Open XML chart-type element (bar, pie, line) into one ValueInfo per category,
 * summing in each series' value through GetSerVal. It reads the category list from the first
 * series only, then walks every series to collect its colour, data-label settings, legend entries
 * and values. Colours come from ColorChart.ColorRender, labels from GetLabel, and values from
 * GetData, all looked up by the series index. Per-series label and legend maps are gathered across
 * the loop and attached only to the first ValueInfo, so callers read them from there.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing.Charts;
using DocumentFormat.OpenXml.Packaging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cylerel.Excel.Plus.xChart
{
    public partial class DrawChar
    {
        /// <summary>
        /// 按分类取各序列的值，第一个分类带数据标签和图例
        /// </summary>
        /// <param name="chartTypeElement">barChart、pieChart、lineChart</param>
        /// <param name="themePart"></param>
        /// <returns></returns>
        public static List<DicFormat.ValueInfo> GetValue(OpenXmlElement chartTypeElement, ThemePart themePart)
        {
            var valList = new List<DicFormat.ValueInfo>();
            var viewLable = new Dictionary<int, Dictionary<int, DicFormat.DataLabelSettings>>();
            var typeList = new Dictionary<int, Dictionary<string, System.Drawing.Color>>();
            // Raw cached data keyed by series index and then by element name; only the "val" entry
            // is read here.
            var dicAllData = GetData(chartTypeElement.ChildElements);
            var valColor = ColorChart.ColorRender(chartTypeElement.ChildElements, themePart);
            var sers = chartTypeElement.Elements().Where(m => m.LocalName == "ser").ToList();
            // Every series is read against this one category map; with no series it stays empty,
            // so valList stays empty too.
            var dicCat = sers.Count == 0 ? new Dictionary<int, string>() : GetCatAndXvalcCache(sers[0]);
            foreach (var ser in sers)
            {
                // A series without an idx element converts null to 0.
                int serIdx = Convert.ToInt32(ser.GetFirstChild<Index>()?.Val?.Value);
                //颜色
                var dicColor = valColor.ContainsKey(serIdx) ? valColor[serIdx] : new Dictionary<int, System.Drawing.Color>();
                // Key -1 holds the series-level colour and other keys hold per-point colours; a
                // fixed default is used when neither is rendered.
                var serColor = dicColor.ContainsKey(-1) ? dicColor[-1] : System.Drawing.Color.FromArgb(255, 68, 114, 196);
                //数据标签
                var dicDlbls = new Dictionary<int, DicFormat.DataLabelSettings>();
                var dLbls = ser.Elements().FirstOrDefault(m => m.LocalName == "dLbls");
                if (dLbls != null)
                {
                    foreach (var dLbl in dLbls.Elements().Where(m => m.LocalName == "dLbl"))
                    {
                        int idx = Convert.ToInt32(dLbl.GetFirstChild<Index>()?.Val?.Value);
                        // A later dLbl with the same idx overwrites the earlier one.
                        dicDlbls[idx] = GetLabel(dLbl, idx);
                    }
                    // Series-level settings go under -1 so they never clash with point indices,
                    // which start at 0.
                    dicDlbls[-1] = GetLabel(dLbls, -1);
                }
                viewLable[serIdx] = dicDlbls;
                //图例：饼图每个分类一项，其他每个序列一项
                if (chartTypeElement.LocalName == "pieChart")
                {
                    // A pie has one legend entry per slice, so this runs only for the first series
                    // and later series add nothing to the legend.
                    if (typeList.Count == 0)
                    {
                        typeList[0] = new Dictionary<string, System.Drawing.Color>();
                        foreach (var cat in dicCat)
                        {
                            var catColor = dicColor.ContainsKey(cat.Key) ? dicColor[cat.Key] : serColor;
                            typeList[0][cat.Value] = catColor;
                            // typeList[0] holds every category; each category with a key other
                            // than 0 also gets its own one-entry map. For categories 0,1,2 that
                            // makes keys 0 (three entries), 1 and 2.
                            if (cat.Key != 0)
                                typeList[cat.Key] = new Dictionary<string, System.Drawing.Color> { { cat.Value, catColor } };
                        }
                    }
                }
                else
                {
                    // The legend name is the cached text of the series name, or empty when it is
                    // absent.
                    string serName = ser.GetFirstChild<SeriesText>()?.Descendants<NumericValue>().FirstOrDefault()?.Text ?? "";
                    typeList[serIdx] = new Dictionary<string, System.Drawing.Color> { { serName, serColor } };
                }
                //每个分类的值
                var dicVal = dicAllData.ContainsKey(serIdx) && dicAllData[serIdx].ContainsKey("val") ? dicAllData[serIdx]["val"] : new Dictionary<int, object>();
                int i = 0;
                foreach (var cat in dicCat)
                {
                    // A category with no cached value counts as 0.
                    double valNow = dicVal.ContainsKey(cat.Key) ? Func.TransStr2Dou(dicVal[cat.Key]?.ToString()) : 0;
                    // The first series finds valList empty and passes null, creating each entry;
                    // later series pass the entry at the same position. With 3 categories and 2
                    // series, i runs 0..2 twice and only the first pass adds.
                    var valueInfo = GetSerVal(valList, cat.Value, valNow, i < valList.Count ? valList[i] : null);
                    if (i == valList.Count)
                        valList.Add(valueInfo);
                    i++;
                }
            }
            // Labels and legend for the whole chart ride on the first category's entry only.
            var first = valList.FirstOrDefault();
            if (first != null)
            {
                first.ViewLable = viewLable;
                first.NameType = "type";
                first.TypeList = typeList;
            }
            return valList;
        }

        /// <summary>
        /// 读取dLbl或dLbls的显示设置
        /// </summary>
        private static DicFormat.DataLabelSettings GetLabel(OpenXmlElement ele, int idx)
        {
            var label = new DicFormat.DataLabelSettings { Idx = idx, LableVal = "" };
            foreach (var item in ele.Elements())
            {
                // A flag element with no val attribute counts as true.
                bool val = (item as BooleanType)?.Val?.Value ?? true;
                switch (item.LocalName)
                {
                    case "showVal":
                        //序列级(-1)由调用处以!IsShow判断显示
                        label.IsShow = idx == -1 ? !val : val;
                        break;
                    case "delete":
                        label.IsDetele = val;
                        break;
                    case "showPercent":
                        label.IsShowPercent = val;
                        break;
                    case "tx":
                        label.LableVal = item.InnerText;
                        break;
                }
            }
            return label;
        }
    }
}
