/*
 * Computes the size of a drawing anchored between two cells. It adds up column widths from the
 * ModAllCols lookup built by CommMethod.GetColsProp, and one GetLine.GetSpace value per row.
 */
using System;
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
    public class ExcelChart
    {
        /// <summary>
        /// Width sums the columns from the start index up to, but not including, the end index,
        /// e.g. column 1 to column 3 adds columns 1 and 2. It then subtracts the start offset and
        /// adds the end offset, both passed through Func.EmuToPixel. Height is built the same way
        /// over rows.
        /// </summary>
        public static ImageSize ReturnSize(D.Spreadsheet.TwoCellAnchor twoCellAnchor, CommMethod.ModAllCols maCols, Worksheet sheet)
        {
            ImageSize max = new ImageSize();
            // A null anchor gives a size of 0 by 0.
            if (twoCellAnchor == null)
            {
                return max;
            }
            // Any exception while reading the markers is caught and ignored, and the size built so
            // far is returned, e.g. width set but height still 0.
            try
            {
                var from = twoCellAnchor.FromMarker;
                var to = twoCellAnchor.ToMarker;


                double colIdFrom = Func.TransStr2Dou(from.ColumnId?.InnerText);

                double colOffsFrom = Func.TransStr2Dou(from.ColumnOffset.InnerText);
                double colIdTo = Func.TransStr2Dou(to.ColumnId.InnerText);
                double colOffsTo = Func.TransStr2Dou(to.ColumnOffset.InnerText);
                double rowIdFrom = Func.TransStr2Dou(from.RowId.InnerText);
                double rowOffsFrom = Func.TransStr2Dou(from.RowOffset.InnerText);
                double rowIdTo = Func.TransStr2Dou(to.RowId.InnerText);
                double rowOffsTo = Func.TransStr2Dou(to.RowOffset.InnerText);
                double width = 0;
                double height = 0;
                // Marker column indexes are zero-based, like the DicCols keys.
                for (int iCol = Convert.ToInt32(colIdFrom); iCol < Convert.ToInt32(colIdTo); iCol++)
                {
                    width += maCols.GetColWidth(iCol);
                }
                var ow = Func.EmuToPixel(Convert.ToInt32(colOffsFrom));
                var tw = Func.EmuToPixel(Convert.ToInt32(colOffsTo));
                width = width - ow + tw;
                max.Width = (float)width;
                for (int iRow = Convert.ToInt32(rowIdFrom); iRow < Convert.ToInt32(rowIdTo); iRow++)
                {
                    // Every row adds the same sheet-wide GetSpace value, whatever its index.
                    height += GetLine.GetSpace(sheet);
                }
                var oh = Func.EmuToPixel(Convert.ToInt32(rowOffsFrom));
                var th = Func.EmuToPixel(Convert.ToInt32(rowOffsTo));
                height = height - oh + th;
                max.Height = (float)height;
                return max;
            }
            catch { }
            return max;
        }
        public class ImageSize
        {
            public ImageSize()
            {
            }
            public ImageSize(float width, float height)
            {
                this.Width = width;
                this.Height = height;
            }
            public float Width { get; set; }
            public float Height { get; set; }
        }
    }
}
