/*
 * Reads value-axis settings from an Open XML chart. AxAttr is given one child element, walks that
 * element's parent's children, and for each valAx it finds, reads the delete child into a
 * ValAxAttr. Category axes and axis position are matched but ignored. ChoiceAttr groups data-label
 * display flags with a value-axis record, and its constructor sets both so neither starts null.
 */
using System.Collections.Generic;
using DocumentFormat.OpenXml;

namespace Cylerel.Excel.Plus.xChart
{
    public class Mods
    {
        public static Mods.ChoiceAttr.ValAxAttr AxAttr(OpenXmlElement ploatChile)
        {
            ChoiceAttr.ValAxAttr w = new ChoiceAttr.ValAxAttr();
            // The loop covers the given element and all its siblings, so a parent is needed. If
            // several valAx elements carry delete, the last one read sets the result.
            foreach (OpenXmlElement info in ploatChile.Parent.ChildElements)
            {
               
                switch (info.LocalName)
                {
                    case "catAx":
                        break;
                    case "valAx":
                        foreach (OpenXmlElement info1 in info.ChildElements)
                        {
                            switch (info1.LocalName)
                            {
                                case "delete":
                                    DocumentFormat.OpenXml.Drawing.Charts.Delete delete1 = info1 as DocumentFormat.OpenXml.Drawing.Charts.Delete;
                                    // A delete element with no val attribute counts as deleted: an
                                    // empty delete gives true, while val="0" gives false.
                                    w.Delete = delete1.Val == null || delete1.Val.Value;
                                    break;
                                case "axPos":
                                    break;
                                default:
                                    break;
                            }
                        }
                        break;
                    default:
                        break;
                }

            }
            // When no valAx with a delete child is found, Delete keeps its default of false.
            return w;

        }
        /// <summary>
        /// choice属性
        /// </summary>
        public class ChoiceAttr
        {
            public class DisPlay
            {
                public bool DLblPos { get; set; }
                public bool ShowLegendKey { get; set; }
                public bool ShowPercent { get; set; }
                public bool ShowVal { get; set; }
                public bool ShowCatName { get; set; }
                public bool ShowBubbleSize { get; set; }
                public bool ShowLeaderLines { get; set; }


            }
            public class CatAxAttr
            {
                public bool Delete { get; set; }
            }
            public class ValAxAttr
            {
                public bool Delete { get; set; }
            }
            public ChoiceAttr()
            {
                this.DisAttr = new List<DisPlay>();
                this.valAxAttr = new ValAxAttr();
            }
            public List<DisPlay> DisAttr { get; set; }
            public ValAxAttr valAxAttr { get; set; }
        }

    }
}
