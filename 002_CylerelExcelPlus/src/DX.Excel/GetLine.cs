/*
 * Converts a worksheet's default row height from points, or 15 points when unset, to pixels at 96
 * dpi; 15 points becomes 20 pixels.
 */
using DocumentFormat.OpenXml.Spreadsheet;

namespace DX.Excel
{
    public class GetLine
    {
        /// <summary>
        /// 一行的高度（像素）：sheetFormatPr的默认行高（磅，没有则15磅），按96dpi换算
        /// </summary>
        /// <param name="sheet"></param>
        /// <returns></returns>
        public static double GetSpace(Worksheet sheet)
        {
            double points = sheet?.SheetFormatProperties?.DefaultRowHeight?.Value ?? 15;
            return points * 96 / 72;
        }
    }
}
