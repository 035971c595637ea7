using System;

namespace Cylerel.Office.Extention.WordReplace
{
    public class Funs
    {
        /// <summary>
        /// 图片base64转二进制流
        /// </summary>
        /// <param name="base64">图片base64</param>
        /// <returns></returns>
        public static byte[] BaseTobytes(string base64)
        {
            // Malformed base64 throws FormatException, which propagates out of DocRead.
            return Convert.FromBase64String(base64);
        }
    }
}
