/*
 * Holds chart value data: a named entry with a list of numbers, colour maps keyed by int and
 * string, and per-index label settings.
 */
namespace Cylerel.Excel.Plus.xChart
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;

    public class DicFormat
    {
        public class DataLabelSettings
        {
            public int Idx { get; set; }

            public bool IsShow { get; set; }

            public bool IsDetele { get; set; }

            public string LableVal { get; set; }

            public bool IsShowPercent { get; set; }
        }

        public class ValueInfo
        {
            /// <summary>
            /// The constructor fills the collections so a new instance has empty lists and maps
            /// rather than nulls.
            /// </summary>
            public ValueInfo()
            {
                this.ValueList = new List<double>();
                this.TypeList = new Dictionary<int, Dictionary<string, Color>>();
                this.ViewLable = new Dictionary<int, Dictionary<int, DicFormat.DataLabelSettings>>();
            }

            public Dictionary<int, Dictionary<int, DicFormat.DataLabelSettings>> ViewLable { get; set; }

            public string Name { get; set; }

            public string NameType { get; set; }

            public List<double> ValueList { get; set; }

            public DicFormat.DataLabelSettings DicChice { get; set; }

            public Dictionary<int, Dictionary<string, Color>> TypeList { get; set; }

            /// <summary>
            /// Returns 0 for an empty list.
            /// </summary>
            public double Value =>
                this.ValueList.FirstOrDefault<double>();

            /// <summary>
            /// Indexes the list directly, so an index outside 0..Count-1 throws
            /// ArgumentOutOfRangeException.
            /// </summary>
            public double GetValue(int index) => 
                this.ValueList[index];
        }
    }
}
