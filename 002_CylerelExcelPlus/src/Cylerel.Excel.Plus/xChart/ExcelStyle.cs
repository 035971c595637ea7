using DocumentFormat.OpenXml;
using System.Drawing;

namespace Cylerel.Excel.Plus.xChart
{
    /// <summary>
    /// Only a container for the nested style types; it has no state of its own.
    /// </summary>
    public class ExcelStyle
    {
        /// <summary>
        /// Text-box body settings, kept as raw strings with no validation here.
        /// </summary>
        public class ModBody
        {
            /// <summary>
            /// 文字连续时溢出方式，适合中英文字符
            /// 短文本 收缩字体 缩小文字 reHineOutBox:shrinkText⽂本框中的⽂字可以转出⽂本框边界（保留）
            ///长文本 溢出  分布式 distributed
            /// </summary>
            public string Anchor { get; set; }
            /// <summary>
            /// 是否居中
            /// </summary>
            public string AnchorCtr { get; set; }
            /// <summary>
            /// 文本旋转角度
            /// 45°=45*60000
            /// </summary>
            public int Rot { get; set; }
            public string SpcFirstLastPara { get; set; }
            /// <summary>
            /// 文字 横排 vert or vert270
            /// </summary>
            public string Vert { get; set; }
            /// <summary>
            /// 文字连续时溢出方式，适合西文字符
            /// 短文本：provert:clipText 剪切边界 本⽂本⻚⾯显示或打印时，超过⽂本框边界的⽂字将被⾃动屏蔽
            /// 长文本： ellipsis:...⽂本框中的⽂字可以转出⽂本框边界，在⽂本结尾处显⽰省略号
            /// </summary>
            public string VertOverflow;
            /// <summary>
            /// 是否自动换行
            /// </summary>
            public string Wrap { get; set; }

            /// <summary>
            /// Copies member by member, including the VertOverflow field. A new member must be
            /// listed here, or copies fall back to its default.
            /// </summary>
            public ModBody GetCopy()
            {
                return new ExcelStyle.ModBody()
                {
                    Anchor = this.Anchor,
                    AnchorCtr = this.AnchorCtr,
                    Rot = this.Rot,
                    SpcFirstLastPara = this.SpcFirstLastPara,
                    Vert = this.Vert,
                    VertOverflow = this.VertOverflow,
                    Wrap = this.Wrap,
                };
            }
        }
        /// <summary>
        ///  文本属性
        /// </summary>
        public class ModRunProp
        {
            public int Idx { get; set; } = 0;
            /// <summary>
            /// The font size of the run properties.
            /// 字号
            /// </summary>
            public float Size { get; set; }
            /// <summary>
            /// 粗体
            /// </summary>
            public bool Bold { get; set; }
            /// <summary>
            /// 斜体
            /// </summary>
            public bool Itali { get; set; }
            /// <summary>
            /// 下划线（一般不用）
            /// </summary>
            public string Underlin { get; set; }
            /// <summary>
            /// 删除线
            /// </summary>
            public string Strike { get; set; }
            /// <summary>
            /// 字符间距 kern*0.01
            /// </summary>
            public int Kern { get; set; } = 0;
            /// <summary>
            /// 上下标 1000 30000% -25000 -25%
            /// </summary>
            public int Baseline { get; set; } = 0;
            /// <summary>
            /// 0 small 小写 1all 全部大写
            /// </summary>
            public int Cap { get; set; } = 0;
            public int AltLang { get; set; } = 0;
            /// <summary>
            /// 文字连续时溢出方式，适合中英文字符
            /// 短文本 收缩字体 缩小文字 reHineOutBox:shrinkText⽂本框中的⽂字可以转出⽂本框边界（保留）
            ///长文本 溢出  分布式 distributed
            /// </summary>
            public string Anchor { get; set; }
            /// <summary>
            /// 文本旋转角度
            /// 45°=45*60000
            /// </summary>
            public int Rot { get; set; }
            /// <summary>
            /// Unlike ModBody.SpcFirstLastPara this is an int, so the value cannot be assigned
            /// across the two classes without conversion.
            /// </summary>
            public int SpcFirstLastPara { get; set; }
            /// <summary>
            /// 文字横排 
            /// </summary>
            public string Vert { get; set; }
            /// <summary>
            /// 文字连续时溢出方式，适合西文字符
            /// 短文本：provert:clipText 剪切边界 本⽂本⻚⾯显示或打印时，超过⽂本框边界的⽂字将被⾃动屏蔽
            /// 长文本： ellipsis:...⽂本框中的⽂字可以转出⽂本框边界，在⽂本结尾处显⽰省略号
            /// </summary>
            public string VertOverflow { get; set; }
            /// <summary>
            /// 是否自动换行
            /// </summary>
            public string Wrap { get; set; }
            /// <summary>
            /// 是否居中
            /// </summary>
            public string AnchorCtr { get; set; }
            /// <summary>
            /// 文字颜色
            /// </summary>
            public Color SolidFil { get; set; }
            /// <summary>
            /// 字体的名称
            /// </summary>
            public string Latin { get; set; }
            public string EastAsianFont { get; set; }
            public Color ColorStr { get; set; }

            /// <summary>
            /// Copies every property one by one into a new instance. A property added to this class
            /// must be added here too, or copies silently get its default. Strings are immutable
            /// and Color is a struct, so the copy shares no mutable state with the source.
            /// </summary>
            public ModRunProp GetCopy()
            {
                // Starts from defaults, so Idx, Kern, Baseline, Cap and AltLang are 0 until
                // overwritten below.
                ModRunProp w = new ModRunProp();
                w.AltLang = this.AltLang;
                w.Anchor = this.Anchor;
                w.AnchorCtr = this.AnchorCtr;
                w.Baseline = this.Baseline;
                w.Bold = this.Bold;
                w.Cap = this.Cap;
                w.Itali = this.Itali;
                w.Kern = this.Kern;
                w.Rot = this.Rot;
                w.Size = this.Size;
                w.SpcFirstLastPara = this.SpcFirstLastPara;
                w.Strike = this.Strike;
                w.Underlin = this.Underlin;
                w.Vert = this.Vert;
                w.VertOverflow = this.VertOverflow;
                w.Wrap = this.Wrap;
                w.SolidFil = this.SolidFil;
                w.Latin = this.Latin;
                w.EastAsianFont = this.EastAsianFont;
                w.Idx = this.Idx;
                w.ColorStr = this.ColorStr;
                return w;
            }
        }
        /// <summary>
        /// 段落
        /// </summary>
        public class ModRun
        {
            /// <summary>
            /// Nothing initializes this, so it may be null. One ModRunProp applies to the whole of
            /// AllText.
            /// </summary>
            public ModRunProp ModRunProps { get; set; }
            public string AllText { get; set; }
        }

    }
}
