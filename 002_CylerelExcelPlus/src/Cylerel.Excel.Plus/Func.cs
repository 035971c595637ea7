using System.Globalization;
using System.Linq;

namespace Cylerel.Excel.Plus
{
    /// <summary>
    /// Shared helpers for chart reading: series labels, number parsing from chart XML, and EMU to
    /// pixel conversion.
    /// </summary>
    public class Func
    {
        /// <summary>
        /// 序列编号文本：ser[0] = "1"（一个图表最多255个序列）
        /// </summary>
        public static readonly string[] ser = Enumerable.Range(1, 255).Select(m => m.ToString()).ToArray();

        /// <summary>
        /// xml中的数字文本转double，空或无效为0
        /// </summary>
        public static double TransStr2Dou(string str)
        {
            // Invariant culture makes "1.5" parse the same under every machine locale. On failure
            // TryParse leaves val at 0, so null, "" and non-numeric text all give 0.
            double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out double val);
            return val;
        }

        public static float TransStr2Float(string str)
        {
            // Narrowed from double, so digits beyond float precision are dropped. Unparsable text
            // still yields 0f.
            return (float)TransStr2Dou(str);
        }

        /// <summary>
        /// EMU偏移量转像素（9525 EMU一个像素）
        /// </summary>
        public static double EmuToPixel(int emu)
        {
            // Floating division keeps fractions: 952500 EMU gives 100.0 and 4762 gives about 0.5.
            return emu / 9525d;
        }

        public class Area
        {
            /// <summary>
            /// 绘图区位置及大小
            /// </summary>
            public class ChartPos
            {
                /// <summary>
                /// With this constructor Width and Height stay 0.
                /// </summary>
                public ChartPos(float x, float y)
                {
                    PosX = x;
                    PosY = y;
                }

                public ChartPos(float x, float y, float width, float height) : this(x, y)
                {
                    Width = width;
                    Height = height;
                }

                public float PosX { get; set; }

                public float PosY { get; set; }

                public float Width { get; set; }

                public float Height { get; set; }
            }
        }
    }
}
