using System.Collections.Generic;

namespace Cylerel.Office.Extention.WordReplace
{
    /// <summary>
    /// 替换规则（由json反序列化）
    /// </summary>
    public class ModReplace
    {
        /// <summary>
        /// 文本替换规则
        /// </summary>
        public ModText Text { get; set; }

        /// <summary>
        /// 图片替换规则
        /// </summary>
        public ModImage Image { get; set; }

        /// <summary>
        /// 替换规则文档有效性验证
        /// </summary>
        /// <returns></returns>
        public ModMsg ConfirmJson()
        {
            // Order matters: each later check dereferences Text or Image, so null members must be
            // rejected first.
            if (Text == null)
            {
                return new ModMsg { Msg = "替换规则缺少Text" };
            }
            if (Image == null)
            {
                return new ModMsg { Msg = "替换规则缺少Image" };
            }
            if (Text.Replace == null || Image.Replace == null)
            {
                return new ModMsg { Msg = "替换规则缺少Replace" };
            }
            // The scanner in WordRep indexes [0] and [1] of both markers, so anything other than
            // exactly two characters is rejected here.
            if (Text.StartSymbol == null || Text.StartSymbol.Length != 2)
            {
                return new ModMsg { Msg = "StartSymbol必须是两个字符" };
            }
            if (Text.EndSymbol == null || Text.EndSymbol.Length != 2)
            {
                return new ModMsg { Msg = "EndSymbol必须是两个字符" };
            }
            return new ModMsg { IsOk = true, Msg = "ok" };
        }

        public class ModText
        {
            /// <summary>
            /// 开始标记，两个字符
            /// </summary>
            public string StartSymbol { get; set; }

            /// <summary>
            /// 结束标记，两个字符
            /// </summary>
            public string EndSymbol { get; set; }

            /// <summary>
            /// Throws when EndSymbol has fewer than two characters; ConfirmJson ensures exactly
            /// two.
            /// </summary>
            public string End0 => EndSymbol[0].ToString();

            public string End1 => EndSymbol[1].ToString();

            /// <summary>
            /// 标签文字 → 替换文字
            /// </summary>
            public Dictionary<string, string> Replace { get; set; }
        }

        public class ModImage
        {
            /// <summary>
            /// 图片名称 → 图片base64
            /// </summary>
            public Dictionary<string, string> Replace { get; set; }
        }

        /// <summary>
        /// IsOk defaults to false, so failure results only set Msg.
        /// </summary>
        public class ModMsg
        {
            public bool IsOk { get; set; }

            public string Msg { get; set; }
        }
    }
}
