/*
 * Supplies two groups of helpers: one reads a worksheet's column widths, and one works out chart
 * axis sizes. GetColsProp turns a sheet's default and per-column widths into a ModAllCols lookup
 * keyed by zero-based column index. The lookup's getters fall back to the default width for any
 * column with no entry. GetMaxPoint, GetStep and GetToVal pad a series maximum by dividing by
 * 0.95, split it into a power of ten and a mantissa, and snap it up by a 2, 5 or 10 based step.
 * GetInterval compares these snapped maxima across a list. GetStartPoint and GetMinPoint test how
 * wide a value range is and compute a lowered minimum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using D = DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using DX.Excel;

using DocumentFormat.OpenXml;
using Cylerel.Excel.Plus;
using A = DocumentFormat.OpenXml.Drawing;

namespace Cylerel.Excel.Plus
{
    public class CommMethod
    {
        /// <summary>
        /// 获取列宽
        /// </summary>
        /// <param name="sheet"></param>
        /// <returns></returns>
        public static ModAllCols GetColsProp(Worksheet sheet)
        {
            ModAllCols maCols = new ModAllCols();
            // Widths are the sheet's values multiplied by 9.6 and rounded to one decimal; with no
            // sheet format properties at all the default is 80.
            if (sheet.SheetFormatProperties == null)
            {
                maCols.DefaultWidth = 80;
            }
            else
            {
                if (sheet.SheetFormatProperties.DefaultColumnWidth == null)
                {
                    if (sheet.SheetFormatProperties.BaseColumnWidth == null)
                    {
                        maCols.DefaultWidth = 80;
                    }
                    else
                    {
                        // A base width adds 8 after scaling, e.g. base 8 gives 8 × 9.6 = 76.8,
                        // plus 8 = 84.8.
                        maCols.DefaultWidth = Math.Round(sheet.SheetFormatProperties.BaseColumnWidth.Value * 9.6, 1) + 8;
                    }
                }
                else
                {
                    // E.g. a default column width of 8.43 gives 80.928, rounded to 80.9.
                    maCols.DefaultWidth = Math.Round(sheet.SheetFormatProperties.DefaultColumnWidth.Value * 9.6, 1);
                }
                // A zero result from either branch above falls back to 80.
                if (maCols.DefaultWidth == 0)
                {
                    //没有默认宽度就默认80。
                    maCols.DefaultWidth = 80;
                }
            }
            //有col元素
            var cols = sheet.Elements<Columns>().FirstOrDefault();
            if (cols != null)
            {
                foreach (var item in cols)
                {
                    var col = (Column)item;
                    double width = 0;
                    // The column's own Width is used only when CustomWidth is true, otherwise the
                    // default applies; e.g. Width 10 with CustomWidth gives 96.
                    if (col.CustomWidth != null && col.CustomWidth == true)
                    {
                        width = Math.Round((double)col.Width * 9.6, 1);
                    }
                    else
                    {
                        width = maCols.DefaultWidth;
                    }
                    bool hidden = false;
                    // A zero width marks the column hidden whatever its Hidden attribute says.
                    if (width == 0)
                    {
                        hidden = true;
                    }
                    else
                    {
                        if (col.Hidden != null)
                        {
                            hidden = col.Hidden;

                        }
                    }

                    // Min and Max are one-based and inclusive, so Min 1, Max 3 fills keys 0, 1 and
                    // 2; Dictionary.Add throws if two col elements cover the same column.
                    for (uint i = col.Min; i <= col.Max; i++)
                    {
                        var m = new ModCol();
                        m.Width = width;
                        m.IsHidden = hidden;

                        maCols.DicCols.Add(Convert.ToInt32(i - 1), m);
                    }
                }
            }
            return maCols;
        }

        /// <summary>
        /// Column lookup filled by GetColsProp; an index with no entry counts as default width and
        /// not hidden.
        /// </summary>
        public class ModAllCols
        {
            public ModAllCols()
            {
                DicCols = new Dictionary<int, ModCol>();
            }

            public double DefaultWidth { get; set; }
            public Dictionary<int, ModCol> DicCols { get; set; }


            public ModCol GetCol(int colIndex)
            {
                if (DicCols.ContainsKey(colIndex))
                {
                    return DicCols[colIndex];
                }
                else
                {
                    // The fallback object is not stored in DicCols, so changes made to it are not
                    // kept.
                    return new ModCol()
                    {
                        Width = DefaultWidth
                    };
                }
            }
            public bool ColIsHidden(int colIndex)
            {
                var col = DicCols.ContainsKey(colIndex);
                if (col)
                {
                    if (DicCols[colIndex].IsHidden)
                    {
                        return true;
                    }
                }
                return false;
            }
            public double GetColWidth(int colIndex)
            {
                if (DicCols.ContainsKey(colIndex))
                {
                    return DicCols[colIndex].Width;
                }
                else
                {
                    return DefaultWidth;
                }
            }
        }
        public class ModCol
        {
            public ModCol()
            {

            }
            public double Width { get; set; }
            public bool IsHidden { get; set; }
            public bool IsHiddenButPlaceHold { get; set; }
        }
        #region 获取主次柱子最大值和间隔
        /// <summary>
        /// 获取主次柱子最大值整数数值
        /// </summary>
        /// <param name="maxNume"></param>
        /// <returns></returns>
        public static double GetMaxPoint(double maxNume)
        {
            // Values below 1 are scaled by 100 first, so the result belongs to the scaled number,
            // e.g. 0.5 becomes 50, pads to 52.6 and ends at 60.
            if (maxNume < 1)
            {
                maxNume = maxNume * 100;
            }
            // Trace for 76: 76 / 0.95 = 80, exponent 1, mantissa 8, step 10, val and trucVal both
            // 80, and GetToVal returns 90.
            double maxNumber = maxNume / 0.95;//加余量后的最大数值
            double exponent = Math.Truncate(Math.Log10(maxNumber));
            double pow10 = Math.Pow(10, exponent);

            double mantissa = maxNumber / pow10;//尾数
            double step = 0d;//主次柱子的间隔
            // A mantissa of exactly 1 or below 1 leaves step 0, and GetToVal then returns the
            // padded value without snapping.
            if (mantissa > 1 && mantissa < 2)
            {
                step = 2 * Math.Pow(10, exponent - 1);
            }
            else if (mantissa >= 2 && mantissa < 5)
            {
                step = 5 * Math.Pow(10, exponent - 1);
            }
            else if (mantissa >= 5 && mantissa < 10)
            {
                step = 10 * Math.Pow(10, exponent - 1);
            }
            else
            {
                step = 0;
            }
            var val = mantissa * Math.Pow(10, exponent);//最大的数字
            // val is the padded maximum again, while trucVal keeps only the whole part of the
            // mantissa, giving the start point for stepping.
            var trucVal = Math.Truncate(mantissa) * Math.Pow(10, exponent);//最大值取整
            return GetToVal(val, trucVal, step);
        }
        /// <summary>
        /// 获取主次柱子最大值数值间隔
        /// </summary>
        /// <param name="maxNume"></param>
        /// <returns></returns>
        public static double GetStep(double maxNume)
        {

            // Unlike GetMaxPoint, values below 1 are not scaled. E.g. 150 pads to 157.9 with
            // mantissa 1.579 and step 20; 10 pads to 10.53 with mantissa 1.053, and because 10 is
            // at most 10 the step is 1.
            double maxNumber = maxNume / 0.95;//加余量后的最大数值
            double exponent = Math.Truncate(Math.Log10(maxNumber));
            double pow10 = Math.Pow(10, exponent);
            double mantissa = maxNumber / pow10;//尾数
            double step = 0d;//主次柱子的间隔
            if (mantissa > 1 && mantissa < 2)
            {
                if (maxNume <= 10)
                {
                    step = 1 * Math.Pow(10, exponent - 1);
                }
                else
                {
                    step = 2 * Math.Pow(10, exponent - 1);
                }
            }
            else if (mantissa >= 2 && mantissa < 5)
            {
                step = 5 * Math.Pow(10, exponent - 1);
            }
            else if (mantissa >= 5 && mantissa < 10)
            {
                step = 10 * Math.Pow(10, exponent - 1);
            }
            else
            {
                step = 0;
            }

            return step;
        }
        /// <summary>
        /// 获取最大值
        /// </summary>
        /// <param name="val"></param>
        /// <param name="trucVal"></param>
        /// <param name="step"></param>
        /// <returns></returns>
        public static double GetToVal(double val, double trucVal, double step)
        {
            // Adds step to trucVal repeatedly until the sum is strictly greater than val, e.g. val
            // 52.6, trucVal 50, step 10 gives 60; a zero step returns val at once, since adding
            // zero could never pass it.
            if (step == 0)
            {
                return val;
            }
            var trucValStep = trucVal + step;
            if (trucValStep > val)
            {
                return trucValStep;
            }
            return GetToVal(val, trucValStep, step);
        }

        /// <summary>
        /// Sorts the caller's list in place. Walking down from the largest value, returns the first
        /// non-zero gap between the snapped maximum of the largest value and that of a smaller one,
        /// truncated to int; e.g. {20, 76} snaps to 90 and 25 and returns 65. An empty list, or one
        /// whose values all snap alike, returns 0.
        /// </summary>
        public static int GetInterval(List<double> listNume)
        {
            //对数值进行排序
            listNume.Sort();
            //将最大值取整后分别与各个数字的取整值比较，若不相等则返回差值。
            for (int i = listNume.Count - 1; i >= 0; i--)
            {
                var max = GetMaxPoint(listNume[listNume.Count - 1]);
                var current = GetMaxPoint(listNume[i]);
                var padding = (max - current);
                if (max != current)
                {
                    return (int)padding;
                }
            }
            //若前面都没有跳出，那说明不需要进行间隔展示。
            return 0;
        }
        #endregion
        /// <summary>
        /// 是否要将最小值设置为0
        /// </summary>
        /// <param name="maxData"></param>
        /// <param name="minData"></param>
        /// <returns></returns>
        public bool GetStartPoint(double maxData, double minData)
        {
            // True when the range is more than about a sixth of the maximum, e.g. max 100 and min
            // 80 give 0.2.
            if ((maxData - minData) / maxData > 0.1666)
            {
                return true;
            }
            return false;
        }
        public double GetMinPoint(double maxData, double minData)
        {
            // Lowers the minimum by half the range, e.g. max 100 and min 80 give 70.
            double minDataShow = minData - ((maxData - minData) / 2);
            return minDataShow;
        }
    }
}
