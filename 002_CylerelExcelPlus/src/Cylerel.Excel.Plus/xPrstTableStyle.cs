/*
 * Turns the name of a built-in spreadsheet table style into a set of CSS declaration strings, one
 * for each region of a table, coloured from a theme-colour dictionary. GetTbStyle resolves theme
 * colours through GetThemeColor and picks the region strings in one big switch on the style name.
 * It derives lighter or darker variants through GetLighterDark, which wraps a tint or shade
 * element and hands it to ChangeColorByEle for the blending math. The result is a new ModCss per
 * call, and any region the chosen case does not set stays null. No state is kept between calls, so
 * the methods can be called in any order.
 */
using DocumentFormat.OpenXml.Drawing;
using System.Collections.Generic;
using System.Linq;

namespace Cylerel.Excel.Plus
{
    /// <summary>
    /// Static helper holding the style-name table and the colour math. It has no fields, so every
    /// call works only on its arguments.
    /// </summary>
    public class xPrstTableStyle
    {

        /// <summary>
        /// Finds a theme colour string by key, or falls back to a fixed position in the dictionary,
        /// and then to "#FFF". For example, "accent3" with fallback 6 returns the value under
        /// "accent3" if that key exists. Otherwise it returns the seventh entry if the dictionary
        /// has at least seven. A dictionary with fewer entries yields "#FFF".
        /// </summary>
        private static string GetThemeColor(string color, int def_idx, Dictionary<string, string> dicThemeColors)
        {
            // A direct key match always wins over the positional fallback, so a dictionary keyed
            // by theme slot name never reaches ElementAt.
            if (dicThemeColors.ContainsKey(color))
                return dicThemeColors[color];

            // The count check keeps ElementAt inside range; with def_idx 9 the dictionary needs at
            // least ten entries. The entry taken is the one at that position in the dictionary's
            // enumeration, not one chosen by key.
            if (dicThemeColors.Count > def_idx)
            {
                return dicThemeColors.ElementAt(def_idx).Value;
            }
            // The same fallback applies to every slot. With an empty dictionary, light, dark and
            // all accents resolve to "#FFF", and every derived tint or shade starts from white.
            return "#FFF";
        }
        /// <summary>
        /// Builds the CSS for one table style name. Each case fills some of seventeen local
        /// strings, and the object initializer at the end copies them into a ModCss. The theme
        /// dictionary is only read, never changed. A name that matches no case still returns a
        /// ModCss, but every property in it is null, so callers must treat null as "no rule for
        /// this region".
        /// </summary>
        public static ModCss GetTbStyle(string tbStyName, Dictionary<string, string> dicThemeColors)
        {
            // Every region string starts null. A case that does not assign a region leaves it null
            // in the returned ModCss, and callers see that as no styling for that part.
            string strHeader = null;
            string strOddRow = null;
            string strOddCol = null;
            string strCellStyle = null;
            string strHeaderFirstCol = null;
            string strHeaderLastCol = null;
            string strFirstCol = null;
            string strLastCol = null;
            string strTotalRow = null;
            string strTotalFirstCol = null;
            string strTotalLastCol = null;
            string strFirstRow = null;
            string strLastRow = null;
            string strEvenRow = null;
            string strEvenCol = null;
            string strTableLeftColor = null;
            string strTableRightColor = null;
            // Light and dark base colours are resolved before the switch for every style name,
            // even for cases that never use them. This costs two lookups per call. It also means
            // "lt1" and "dk1" always use fallback positions 1 and 0.
            string bgLight = GetThemeColor("lt1", 1, dicThemeColors);
            string bgDark = GetThemeColor("dk1", 0, dicThemeColors);
            // Dispatch is exact and case-sensitive string matching. Any other spelling falls
            // through with no default branch, and the result then has all-null properties.
            switch (tbStyName)
            {
                #region Dark
                // Dark2 through Dark7 share one layout and differ only in the accent. Accent1 is
                // used for Dark2 and accent6 for Dark7. In each, the header has a dark fill, the
                // bands are the accent shaded, the plain cells are the accent lightly tinted with
                // light text, and the total row is the accent shaded deeply.
                case "TableStyleDark7":
                    // Accent6 falls back to dictionary position 9 when the key is missing,
                    // following the same pattern as accent1 at position 4 through accent5 at
                    // position 8.
                    var strAccent6 = GetThemeColor("accent6", 9, dicThemeColors);
                    //*************Dark*************  
                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-left-color:{0};border-bottom:2px solid {1};"
                    , bgDark, bgLight);
                    // Shade 60000 scales each linear channel by 0.6. Traced from #808080, linear
                    // about 0.216 becomes about 0.130, which converts back to about 101, so the
                    // band reads about #656565. The column band copies this same string.
                    strOddRow = string.Format("background:{0};border-bottom:1px solid {0};border-left-color:{0};", GetLighterDark(strAccent6, 60000, false));
                    strOddCol = strOddRow;
                    // Tint 90000 keeps ninety percent of the accent in linear terms: #808080
                    // becomes about #949494. Plain cells therefore sit slightly lighter than the
                    // bands, which use a shade of the same accent, and their text uses the light
                    // theme colour.
                    strCellStyle = string.Format("background:{0};border-left-color:{0};border-top-color:{0};color:{1}", GetLighterDark(strAccent6, 90000, true), bgLight);
                    // The header corners get a two-pixel light border on their inner side only.
                    // The first column has it on the right and the last column has it on the left,
                    // which separates the corner cells from the rest of the header.
                    strHeaderFirstCol = string.Format("border-right:2px solid {0};", bgLight);
                    strHeaderLastCol = string.Format("border-left:2px solid {0};", bgLight);
                    strFirstCol = string.Format("font-weight:bold;background:{0};border-bottom:1px solid {0};border-right:2px solid {1};",
                        GetLighterDark(strAccent6, 60000, false), bgLight);
                    strLastCol = string.Format("font-weight:bold;background:{0};border-bottom:1px solid {0};border-left:2px solid {1};",
                        GetLighterDark(strAccent6, 60000, false), bgLight);
                    // Shade 22000 keeps only 22 percent of each linear channel. From #808080 that
                    // is about 0.048 linear, or about #3E3E3E, so the total row is the darkest
                    // fill in this family.
                    strTotalRow = string.Format("border-top:2px solid {1};background:{0};font-weight:bold;border-left-color:{0};color:{1};"
                    , GetLighterDark(strAccent6, 22000, false), bgLight);

                    // The total row corners reuse the header corner strings, so both ends of the
                    // table get the same light inner border.
                    strTotalFirstCol = strHeaderFirstCol;
                    strTotalLastCol = strHeaderLastCol;

                    break;
                
                // Same layout as the case above, built on accent5 with fallback position 8.
                case "TableStyleDark6":
                    var strAccent5d6 = GetThemeColor("accent5", 8, dicThemeColors);
                    

                    //*************Dark*************  
                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-left-color:{0};border-bottom:2px solid {1};"
                        , bgDark, bgLight);
                    strOddRow = string.Format("background:{0};border-bottom:1px solid {0};border-left-color:{0};", GetLighterDark(strAccent5d6, 60000, false));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("background:{0};border-left-color:{0};border-top-color:{0};color:{1}", GetLighterDark(strAccent5d6, 90000, true), bgLight);
                    strHeaderFirstCol = string.Format("border-right:2px solid {0};", bgLight);
                    strHeaderLastCol = string.Format("border-left:2px solid {0};", bgLight);
                    strFirstCol = string.Format("font-weight:bold;background:{0};border-bottom:1px solid {0};border-right:2px solid {1};",
                        GetLighterDark(strAccent5d6, 60000, false), bgLight);
                    strLastCol = string.Format("font-weight:bold;background:{0};border-bottom:1px solid {0};border-left:2px solid {1};",
                        GetLighterDark(strAccent5d6, 60000, false), bgLight);
                    strTotalRow = string.Format("border-top:2px solid {1};background:{0};font-weight:bold;border-left-color:{0};color:{1};"
                    , GetLighterDark(strAccent5d6, 22000, false), bgLight);

                    strTotalFirstCol = strHeaderFirstCol;
                    strTotalLastCol = strHeaderLastCol;

                    break;
                // Same layout again, built on accent4 with fallback position 7.
                case "TableStyleDark5":
                    var strAccent4d5 = GetThemeColor("accent4", 7, dicThemeColors);

                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-left-color:{0};border-bottom:2px solid {1};"
                    , bgDark, bgLight);
                    strOddRow = string.Format("background:{0};border-bottom:1px solid {0};border-left-color:{0};", GetLighterDark(strAccent4d5, 60000, false));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("background:{0};border-left-color:{0};border-top-color:{0};color:{1}", GetLighterDark(strAccent4d5, 90000, true), bgLight);
                    strHeaderFirstCol = string.Format("border-right:2px solid {0};", bgLight);
                    strHeaderLastCol = string.Format("border-left:2px solid {0};", bgLight);
                    strFirstCol = string.Format("font-weight:bold;background:{0};border-bottom:1px solid {0};border-right:2px solid {1};",
                        GetLighterDark(strAccent4d5, 60000, false), bgLight);
                    strLastCol = string.Format("font-weight:bold;background:{0};border-bottom:1px solid {0};border-left:2px solid {1};",
                        GetLighterDark(strAccent4d5, 60000, false), bgLight);
                    strTotalRow = string.Format("border-top:2px solid {1};background:{0};font-weight:bold;border-left-color:{0};color:{1};"
                    , GetLighterDark(strAccent4d5, 22000, false), bgLight);

                    strTotalFirstCol = strHeaderFirstCol;
                    strTotalLastCol = strHeaderLastCol;

                    break;
                // Same layout, built on accent3 with fallback position 6.
                case "TableStyleDark4":
                    var strAccent3 = GetThemeColor("accent3", 6, dicThemeColors);

                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-left-color:{0};border-bottom:2px solid {1};"
                    , bgDark, bgLight);
                    strOddRow = string.Format("background:{0};border-bottom:1px solid {0};border-left-color:{0};", GetLighterDark(strAccent3, 60000, false));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("background:{0};border-left-color:{0};border-top-color:{0};color:{1}", GetLighterDark(strAccent3, 90000, true), bgLight);
                    strHeaderFirstCol = string.Format("border-right:2px solid {0};", bgLight);
                    strHeaderLastCol = string.Format("border-left:2px solid {0};", bgLight);
                    strFirstCol = string.Format("font-weight:bold;background:{0};border-bottom:1px solid {0};border-right:2px solid {1};",
                        GetLighterDark(strAccent3, 60000, false), bgLight);
                    strLastCol = string.Format("font-weight:bold;background:{0};border-bottom:1px solid {0};border-left:2px solid {1};",
                        GetLighterDark(strAccent3, 60000, false), bgLight);
                    strTotalRow = string.Format("border-top:2px solid {1};background:{0};font-weight:bold;border-left-color:{0};color:{1};"
                    , GetLighterDark(strAccent3, 22000, false), bgLight);

                    strTotalFirstCol = strHeaderFirstCol;
                    strTotalLastCol = strHeaderLastCol;

                    break;
                // Same layout, built on accent2 with fallback position 5.
                case "TableStyleDark3":
                    var strAccent2d3 = GetThemeColor("accent2", 5, dicThemeColors);

                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-left-color:{0};border-bottom:2px solid {1};"
                    , bgDark, bgLight);
                    strOddRow = string.Format("background:{0};border-bottom:1px solid {0};border-left-color:{0};", GetLighterDark(strAccent2d3, 60000, false));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("background:{0};border-left-color:{0};border-top-color:{0};color:{1}", GetLighterDark(strAccent2d3, 90000, true), bgLight);
                    strHeaderFirstCol = string.Format("border-right:2px solid {0};", bgLight);
                    strHeaderLastCol = string.Format("border-left:2px solid {0};", bgLight);
                    strFirstCol = string.Format("font-weight:bold;background:{0};border-bottom:1px solid {0};border-right:2px solid {1};",
                        GetLighterDark(strAccent2d3, 60000, false), bgLight);
                    strLastCol = string.Format("font-weight:bold;background:{0};border-bottom:1px solid {0};border-left:2px solid {1};",
                        GetLighterDark(strAccent2d3, 60000, false), bgLight);
                    strTotalRow = string.Format("border-top:2px solid {1};background:{0};font-weight:bold;border-left-color:{0};color:{1};"
                    , GetLighterDark(strAccent2d3, 22000, false), bgLight);

                    strTotalFirstCol = strHeaderFirstCol;
                    strTotalLastCol = strHeaderLastCol;

                    break;
                // Same layout, built on accent1 with fallback position 4.
                case "TableStyleDark2":
                    var strAccent1d2 = GetThemeColor("accent1", 4, dicThemeColors);

                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-left-color:{0};border-bottom:2px solid {1};"
                    , bgDark, bgLight);
                    strOddRow = string.Format("background:{0};border-bottom:1px solid {0};border-left-color:{0};", GetLighterDark(strAccent1d2, 60000, false));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("background:{0};border-left-color:{0};border-top-color:{0};color:{1}", GetLighterDark(strAccent1d2, 90000, true), bgLight);
                    strHeaderFirstCol = string.Format("border-right:2px solid {0};", bgLight);
                    strHeaderLastCol = string.Format("border-left:2px solid {0};", bgLight);
                    strFirstCol = string.Format("font-weight:bold;background:{0};border-bottom:1px solid {0};border-right:2px solid {1};",
                        GetLighterDark(strAccent1d2, 60000, false), bgLight);
                    strLastCol = string.Format("font-weight:bold;background:{0};border-bottom:1px solid {0};border-left:2px solid {1};",
                        GetLighterDark(strAccent1d2, 60000, false), bgLight);
                    strTotalRow = string.Format("border-top:2px solid {1};background:{0};font-weight:bold;border-left-color:{0};color:{1};"
                    , GetLighterDark(strAccent1d2, 22000, false), bgLight);

                    strTotalFirstCol = strHeaderFirstCol;
                    strTotalLastCol = strHeaderLastCol;

                    break;
                // Dark1 uses the same region layout but has no accent. Every fill is a strong tint
                // of the dark theme colour instead of a shade of an accent.
                case "TableStyleDark1":
                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-left-color:{0};border-bottom:2px solid {1};"
                    , bgDark, bgLight);
                    // Tint 95000 on a pure black dark colour gives a linear value of 0.05, about
                    // #3F3F3F. This lifts the bands only a little above the header's dark fill.
                    strOddRow = string.Format("background:{0};border-bottom:1px solid {0};border-left-color:{0};", GetLighterDark(bgDark, 95000, true));
                    strOddCol = strOddRow;
                    // Tint 83000 on black gives linear 0.17, about #727272. Here the plain cells
                    // are lighter than the bands, the reverse of the accent cases, where cells are
                    // tinted and bands are shaded.
                    strCellStyle = string.Format("background:{0};border-left-color:{0};border-top-color:{0};color:{1}", GetLighterDark(bgDark, 83000, true), bgLight);
                    strHeaderFirstCol = string.Format("border-right:2px solid {0};", bgLight);
                    strHeaderLastCol = string.Format("border-left:2px solid {0};", bgLight);
                    strFirstCol = string.Format("font-weight:bold;background:{0};border-bottom:1px solid {0};border-right:2px solid {1};",
                        GetLighterDark(bgDark, 95000, true), bgLight);
                    strLastCol = string.Format("font-weight:bold;background:{0};border-bottom:1px solid {0};border-left:2px solid {1};",
                        GetLighterDark(bgDark, 95000, true), bgLight);
                    // Tint 98000 on black gives linear 0.02, about #272727. The total row stays
                    // close to the header's dark fill.
                    strTotalRow = string.Format("border-top:2px solid {1};background:{0};font-weight:bold;border-left-color:{0};color:{1};"
                    , GetLighterDark(bgDark, 98000, true), bgLight);

                    strTotalFirstCol = strHeaderFirstCol;
                    strTotalLastCol = strHeaderLastCol;

                    break;
                // Dark8 through Dark11 use a different layout. The header has a solid fill and the
                // bands are tinted more heavily than the cells. There is no header corner rule,
                // the first and last columns are only bold, and the total row has a double top
                // border in the dark colour. Dark9, Dark10 and Dark11 take two accents, one for
                // the header and the next lower one for the body.
                case "TableStyleDark11":
                    var strAccent6_11 = GetThemeColor("accent6", 9, dicThemeColors);
                    var strAccent5_11 = GetThemeColor("accent5", 8, dicThemeColors);

                    // The header fill and its bottom border share one colour, so no visible line
                    // separates the header from the first data row.
                    strHeader = string.Format("font-weight:bold;background:{0};border-left-color:{0};color:{1};border-bottom:1px solid {0}", strAccent6_11, bgLight);
                    // Tint 62000 from #808080 gives linear about 0.514, about #BEBEBE. The bands
                    // are darker than the plain cells below, which use tint 30000.
                    strOddRow = string.Format("background:{0};border-bottom:1px solid {0};border-left-color:{0};", GetLighterDark(strAccent5_11, 62000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("background:{0};border-left-color:{0};border-top-color:{0};", GetLighterDark(strAccent5_11, 30000, true));
                    strFirstCol = "font-weight:bold;";
                    strLastCol = strFirstCol;
                    // The total row fill matches the plain cell fill, tint 30000. Only the
                    // three-pixel double top border in the dark colour and the bold weight set it
                    // apart.
                    strTotalRow = string.Format("border-top:3px double {0};border-left-color:{1};font-weight:bold;background:{1};", bgDark, GetLighterDark(strAccent5_11, 30000, true));

                    break;

                // Same two-accent layout: accent4 for the header and accent3 for the body.
                case "TableStyleDark10":
                    var strAccent4_10 = GetThemeColor("accent4", 7, dicThemeColors);
                    var strAccent3_10 = GetThemeColor("accent3", 6, dicThemeColors);

                    strHeader = string.Format("font-weight:bold;background:{0};border-left-color:{0};color:{1};border-bottom:1px solid {0}", strAccent4_10, bgLight);
                    strOddRow = string.Format("background:{0};border-bottom:1px solid {0};border-left-color:{0};", GetLighterDark(strAccent3_10, 62000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("background:{0};border-left-color:{0};border-top-color:{0};", GetLighterDark(strAccent3_10, 30000, true));
                    strFirstCol = "font-weight:bold;";
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("border-top:3px double {0};border-left-color:{1};font-weight:bold;background:{1};", bgDark, GetLighterDark(strAccent3_10, 30000, true));

                    break;

                // Same two-accent layout: accent2 for the header and accent1 for the body.
                case "TableStyleDark9":
                    var strAccent2_9 = GetThemeColor("accent2", 5, dicThemeColors);
                    var strAccent1_9 = GetThemeColor("accent1", 4, dicThemeColors);

                    strHeader = string.Format("font-weight:bold;background:{0};border-left-color:{0};color:{1};border-bottom:1px solid {0}", strAccent2_9, bgLight);
                    strOddRow = string.Format("background:{0};border-bottom:1px solid {0};border-left-color:{0};", GetLighterDark(strAccent1_9, 62000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("background:{0};border-left-color:{0};border-top-color:{0};", GetLighterDark(strAccent1_9, 30000, true));
                    strFirstCol = "font-weight:bold;";
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("border-top:3px double {0};border-left-color:{1};font-weight:bold;background:{1};", bgDark, GetLighterDark(strAccent1_9, 30000, true));

                    break;

                // Single-accent variant of this layout. The header uses the dark base colour, and
                // accent3 drives both the bands and the cells.
                case "TableStyleDark8":
                    var strAccent3_8 = GetThemeColor("accent3", 6, dicThemeColors);

                    strHeader = string.Format("font-weight:bold;background:{0};border-left-color:{0};color:{1};border-bottom:1px solid {0}", bgDark, bgLight);
                    strOddRow = string.Format("background:{0};border-bottom:1px solid {0};border-left-color:{0};", GetLighterDark(strAccent3_8, 62000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("background:{0};border-left-color:{0};border-top-color:{0};", GetLighterDark(strAccent3_8, 30000, true));
                    strFirstCol = "font-weight:bold;";
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("border-top:3px double {0};border-left-color:{1};font-weight:bold;background:{1};", bgDark, GetLighterDark(strAccent3_8, 30000, true));

                    break;
                #endregion
                #region Light


                // Light1 through Light7 use a minimal layout. Text and header borders take the
                // base colour, the bands get a light tint of it, plain cells only change text
                // colour, and the total row has a bottom border. Light1 uses the dark theme
                // colour, and Light2 to Light7 use accent1 to accent6.
                case "TableStyleLight1":
                    //*************Light*************  
                    strHeader = string.Format("font-weight:bold;border-top-color:{0};color:{0};", bgDark);
                    // The first and last row strings frame the table top and bottom in the base
                    // colour. The top only changes a border colour, while the bottom declares a
                    // full one-pixel border.
                    strFirstRow = string.Format("border-top-color:{0};", bgDark);
                    strLastRow = string.Format("border-bottom:1px solid {0};", bgDark);
                    // Tint 30000 keeps thirty percent of the colour in linear terms. Traced from
                    // #808080: 0.216 × 0.3 + 0.7 = 0.765 linear, about #E3E3E3. The band's top and
                    // left border colours match its fill so no grid line shows inside a band.
                    strOddRow = string.Format("background:{0};border-top-color:{0};border-left-color:{0};", GetLighterDark(bgDark, 30000, true));
                    strOddCol = strOddRow;
                    // Plain cells get no fill here, only text in the base colour, so unbanded rows
                    // show whatever background the caller renders.
                    strCellStyle = string.Format("color:{0};", bgDark);
                    strFirstCol = "font-weight:bold;";
                    strLastCol = strFirstCol;
                    // The total row uses the same base colour for its bottom border and its text,
                    // and adds bold weight.
                    strTotalRow = string.Format("border-bottom:1px solid {0};font-weight:bold;color:{0};",
                        bgDark);

                    break;
                case "TableStyleLight2":
                    //*************Accent1*************  
                    var strAccent1 = GetThemeColor("accent1", 4, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;border-top-color:{0};color:{0};", strAccent1);
                    strFirstRow = string.Format("border-top-color:{0};", strAccent1);
                    strLastRow = string.Format("border-bottom:1px solid {0};", strAccent1);
                    strOddRow = string.Format("background:{0};border-top-color:{0};border-left-color:{0};", GetLighterDark(strAccent1, 30000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("color:{0};", strAccent1);
                    strFirstCol = "font-weight:bold;";
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("border-bottom:1px solid {0};font-weight:bold;color:{0};",
                        strAccent1);

                    break;
                case "TableStyleLight3":
                    //*************Accent2*************  
                    var strAccent2 = GetThemeColor("accent2", 5, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;border-top-color:{0};color:{0};", strAccent2);
                    strFirstRow = string.Format("border-top-color:{0};", strAccent2);
                    strLastRow = string.Format("border-bottom:1px solid {0};", strAccent2);
                    // This case tints its bands with 32000, not 30000, so they come out slightly
                    // darker than those of its neighbours. Light5 does the same.
                    strOddRow = string.Format("background:{0};border-top-color:{0};border-left-color:{0};", GetLighterDark(strAccent2, 32000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("color:{0};", strAccent2);
                    strFirstCol = "font-weight:bold;";
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("border-bottom:1px solid {0};font-weight:bold;color:{0};",
                        strAccent2);

                    break;
                case "TableStyleLight4":
                    //*************Accent3*************  
                    var strAccent3lt = GetThemeColor("accent3", 6, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;border-top-color:{0};color:{0};", strAccent3lt);
                    strFirstRow = string.Format("border-top-color:{0};", strAccent3lt);
                    strLastRow = string.Format("border-bottom:1px solid {0};", strAccent3lt);
                    strOddRow = string.Format("background:{0};border-top-color:{0};border-left-color:{0};", GetLighterDark(strAccent3lt, 30000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("color:{0};", strAccent3lt);
                    strFirstCol = "font-weight:bold;";
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("border-bottom:1px solid {0};font-weight:bold;color:{0};",
                        strAccent3lt);
                    break;
                case "TableStyleLight5":
                    //*************Accent4*************  
                    var strAccent4 = GetThemeColor("accent4", 7, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;border-top-color:{0};color:{0};", strAccent4);
                    strFirstRow = string.Format("border-top-color:{0};", strAccent4);
                    strLastRow = string.Format("border-bottom:1px solid {0};", strAccent4);
                    strOddRow = string.Format("background:{0};border-top-color:{0};border-left-color:{0};", GetLighterDark(strAccent4, 32000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("color:{0};", strAccent4);
                    strFirstCol = "font-weight:bold;";
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("border-bottom:1px solid {0};font-weight:bold;color:{0};",
                        strAccent4);

                    break;
                case "TableStyleLight6":
                    //*************Accent5*************  
                    var strAccent5 = GetThemeColor("accent5", 8, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;border-top-color:{0};color:{0};", strAccent5);
                    strFirstRow = string.Format("border-top-color:{0};", strAccent5);
                    strLastRow = string.Format("border-bottom:1px solid {0};", strAccent5);
                    strOddRow = string.Format("background:{0};border-top-color:{0};border-left-color:{0};", GetLighterDark(strAccent5, 30000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("color:{0};", strAccent5);
                    strFirstCol = "font-weight:bold;";
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("border-bottom:1px solid {0};font-weight:bold;color:{0};",
                        strAccent5);

                    break;


                case "TableStyleLight7":
                    //*************Accent6*************  
                    var strAccent6lt = GetThemeColor("accent6", 9, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;border-top-color:{0};color:{0};", strAccent6lt);
                    strFirstRow = string.Format("border-top-color:{0};", strAccent6lt);
                    strLastRow = string.Format("border-bottom:1px solid {0};", strAccent6lt);
                    strOddRow = string.Format("background:{0};border-top-color:{0};border-left-color:{0};", GetLighterDark(strAccent6lt, 30000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("color:{0};", strAccent6lt);
                    strFirstCol = "font-weight:bold;";
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("border-bottom:1px solid {0};font-weight:bold;color:{0};",
                        strAccent6lt);

                    break;
                // Light8 through Light14 draw no banding fills. Odd and even rows and columns all
                // carry only border colours, the header is filled with light text, and the outer
                // table edges get their own strings. Light8 uses the dark colour and Light9 to
                // Light14 use accent1 to accent6. CellStyle stays null in this family.
                case "TableStyleLight8":
                    //*************Normal*************  
                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-left-color:{0};border-top-color:{0};border-right:1px solid {0};"
                        , bgDark, bgLight);
                    strFirstRow = string.Format("border-top-color:{0};", bgDark);
                    strLastRow = string.Format("border-bottom:1px solid {0};", bgDark);
                    // Odd and even rows share the first row string, and odd and even columns share
                    // one left border colour, so banding here shows only as lines, never as
                    // alternating fills.
                    strOddRow = strFirstRow;
                    strEvenRow = strFirstRow;
                    strOddCol = string.Format("border-left-color:{0};", bgDark);
                    strEvenCol = strOddCol;
                    // The first and last columns get bold weight only, with no colour. The extra
                    // format argument has no placeholder in the template, so it does not change
                    // the output.
                    strFirstCol = string.Format("font-weight:bold;",
                        bgDark);
                    strLastCol = strFirstCol;
                    // These two strings set a left border colour and a full right border for the
                    // outer table edges. Only Light8–14 and Medium1–7 set them; every other style
                    // leaves them null.
                    strTableLeftColor = string.Format("border-left-color:{0};", bgDark);
                    strTableRightColor = string.Format("border-right:1px solid {0};", bgDark);
                    // The total row has a three-pixel double top border and a one-pixel bottom
                    // border, both in the base colour, and no fill.
                    strTotalRow = string.Format("border-top:3px double {0};border-bottom:1px solid {0};font-weight:bold;",
                        bgDark);

                    break;
                case "TableStyleLight9":
                    //*************Accent1*************  
                    var strAccent1lt = GetThemeColor("accent1", 4, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-left-color:{0};border-top-color:{0};border-right:1px solid {0};",
                        strAccent1lt, bgLight);
                    strFirstRow = string.Format("border-top-color:{0};", strAccent1lt);
                    strLastRow = string.Format("border-bottom:1px solid {0};", strAccent1lt);
                    strOddRow = strFirstRow;
                    strEvenRow = strFirstRow;
                    strOddCol = string.Format("border-left-color:{0};", strAccent1lt);
                    strEvenCol = strOddCol;
                    strFirstCol = string.Format("font-weight:bold;",
                        strAccent1lt);
                    strLastCol = strFirstCol;
                    strTableLeftColor = string.Format("border-left-color:{0};", strAccent1lt);
                    strTableRightColor = string.Format("border-right:1px solid {0};", strAccent1lt);
                    strTotalRow = string.Format("border-top:3px double {0};border-bottom:1px solid {0};font-weight:bold;",
                        strAccent1lt);

                    break;
                case "TableStyleLight10":
                    //*************Accent2*************  
                    var strAccent2lt10 = GetThemeColor("accent2", 5, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-left-color:{0};border-top-color:{0};border-right:1px solid {0};",
                        strAccent2lt10, bgLight);
                    strFirstRow = string.Format("border-top-color:{0};", strAccent2lt10);
                    strLastRow = string.Format("border-bottom:1px solid {0};", strAccent2lt10);
                    strOddRow = strFirstRow;
                    strEvenRow = strFirstRow;
                    strOddCol = string.Format("border-left-color:{0};", strAccent2lt10);
                    strEvenCol = strOddCol;
                    strFirstCol = string.Format("font-weight:bold;",
                        strAccent2lt10);
                    strLastCol = strFirstCol;
                    strTableLeftColor = string.Format("border-left-color:{0};", strAccent2lt10);
                    strTableRightColor = string.Format("border-right:1px solid {0};", strAccent2lt10);
                    strTotalRow = string.Format("border-top:3px double {0};border-bottom:1px solid {0};font-weight:bold;",
                        strAccent2lt10);

                    break;
                case "TableStyleLight11":
                    //*************Accent3*************  
                    var strAccent3lt11 = GetThemeColor("accent3", 6, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-left-color:{0};border-top-color:{0};border-right:1px solid {0};",
                        strAccent3lt11, bgLight);
                    strFirstRow = string.Format("border-top-color:{0};", strAccent3lt11);
                    strLastRow = string.Format("border-bottom:1px solid {0};", strAccent3lt11);
                    strOddRow = strFirstRow;
                    strEvenRow = strFirstRow;
                    strOddCol = string.Format("border-left-color:{0};", strAccent3lt11);
                    strEvenCol = strOddCol;
                    strFirstCol = string.Format("font-weight:bold;",
                        strAccent3lt11);
                    strLastCol = strFirstCol;
                    strTableLeftColor = string.Format("border-left-color:{0};", strAccent3lt11);
                    strTableRightColor = string.Format("border-right:1px solid {0};", strAccent3lt11);
                    strTotalRow = string.Format("border-top:3px double {0};border-bottom:1px solid {0};font-weight:bold;",
                        strAccent3lt11);

                    break;
                case "TableStyleLight12":
                    //*************Accent4*************  
                    var strAccent4lt12 = GetThemeColor("accent4", 7, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-left-color:{0};border-top-color:{0};border-right:1px solid {0};",
                        strAccent4lt12, bgLight);
                    strFirstRow = string.Format("border-top-color:{0};", strAccent4lt12);
                    strLastRow = string.Format("border-bottom:1px solid {0};", strAccent4lt12);
                    strOddRow = strFirstRow;
                    strEvenRow = strFirstRow;
                    strOddCol = string.Format("border-left-color:{0};", strAccent4lt12);
                    strEvenCol = strOddCol;
                    strFirstCol = string.Format("font-weight:bold;",
                        strAccent4lt12);
                    strLastCol = strFirstCol;
                    strTableLeftColor = string.Format("border-left-color:{0};", strAccent4lt12);
                    strTableRightColor = string.Format("border-right:1px solid {0};", strAccent4lt12);
                    strTotalRow = string.Format("border-top:3px double {0};border-bottom:1px solid {0};font-weight:bold;",
                        strAccent4lt12);

                    break;
                case "TableStyleLight13":
                    //*************Accent5*************  
                    var strAccent5t13 = GetThemeColor("accent5", 8, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-left-color:{0};border-top-color:{0};border-right:1px solid {0};",
                        strAccent5t13, bgLight);
                    strFirstRow = string.Format("border-top-color:{0};", strAccent5t13);
                    strLastRow = string.Format("border-bottom:1px solid {0};", strAccent5t13);
                    strOddRow = strFirstRow;
                    strEvenRow = strFirstRow;
                    strOddCol = string.Format("border-left-color:{0};", strAccent5t13);
                    strEvenCol = strOddCol;
                    strFirstCol = string.Format("font-weight:bold;",
                        strAccent5t13);
                    strLastCol = strFirstCol;
                    strTableLeftColor = string.Format("border-left-color:{0};", strAccent5t13);
                    strTableRightColor = string.Format("border-right:1px solid {0};", strAccent5t13);
                    strTotalRow = string.Format("border-top:3px double {0};border-bottom:1px solid {0};font-weight:bold;",
                        strAccent5t13);

                    break;
                case "TableStyleLight14":
                    //*************Accent6*************  
                    var strAccent6lt14 = GetThemeColor("accent6", 9, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-left-color:{0};border-top-color:{0};border-right:1px solid {0};"
                        , strAccent6lt14, bgLight);
                    strFirstRow = string.Format("border-top-color:{0};", strAccent6lt14);
                    strLastRow = string.Format("border-bottom:1px solid {0};", strAccent6lt14);
                    strOddRow = strFirstRow;
                    strEvenRow = strFirstRow;
                    strOddCol = string.Format("border-left-color:{0};", strAccent6lt14);
                    strEvenCol = strOddCol;
                    strFirstCol = string.Format("font-weight:bold;",
                        strAccent6lt14);
                    strLastCol = strFirstCol;
                    strTableLeftColor = string.Format("border-left-color:{0};", strAccent6lt14);
                    strTableRightColor = string.Format("border-right:1px solid {0};", strAccent6lt14);
                    strTotalRow = string.Format("border-top:3px double {0};border-bottom:1px solid {0};font-weight:bold;",
                        strAccent6lt14);

                    break;
                // Light15 through Light21 draw a full grid: every plain cell has borders on all
                // four sides in the base colour. The header has a two-pixel bottom rule, and the
                // bands are filled with a light tint. Light15 uses the dark colour and Light16 to
                // Light21 use accent1 to accent6.
                case "TableStyleLight15":
                   

                    //*************Normal*************  
                    strHeader = string.Format("font-weight:bold;border-left-color:{0};border-top-color:{0};border-bottom:2px solid {0};border-right:1px solid {0};", bgDark);
                    // The band strings carry only a fill. Their borders come from the cell style,
                    // which declares borders on all four sides.
                    strOddRow = string.Format("background:{0};", GetLighterDark(bgDark, 30000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("border-top-color:{0};border-left-color:{0};border-bottom:1px solid {0};border-right:1px solid {0};", bgDark);
                    strFirstCol = "font-weight:bold;";
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("font-weight:bold;border-top:3px double {0};border-bottom:1px solid {0};border-left-color:{0};border-right:1px solid {0};", bgDark);

                    break;
                case "TableStyleLight16":
                    //*************Accent1*************  
                    var s1_16 = GetThemeColor("accent1", 4, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;border-left-color:{0};border-top-color:{0};border-bottom:2px solid {0};border-right:1px solid {0};", s1_16);
                    strOddRow = string.Format("background:{0};", GetLighterDark(s1_16, 30000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("border-top-color:{0};border-left-color:{0};border-bottom:1px solid {0};border-right:1px solid {0};", s1_16);
                    strFirstCol = "font-weight:bold;";
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("font-weight:bold;border-top:3px double {0};border-bottom:1px solid {0};border-left-color:{0};border-right:1px solid {0};", s1_16);

                    break;
                case "TableStyleLight17":
                    //*************Accent2*************  
                    var s2_17 = GetThemeColor("accent2", 5, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;border-left-color:{0};border-top-color:{0};border-bottom:2px solid {0};border-right:1px solid {0};", s2_17);
                    // This case tints with 38000, darker than the usual 30000. From #808080 that
                    // is 0.216 × 0.38 + 0.62 = about 0.702 linear, about #DADADA.
                    strOddRow = string.Format("background:{0};", GetLighterDark(s2_17, 38000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("border-top-color:{0};border-left-color:{0};border-bottom:1px solid {0};border-right:1px solid {0};", s2_17);
                    strFirstCol = "font-weight:bold;";
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("font-weight:bold;border-top:3px double {0};border-bottom:1px solid {0};border-left-color:{0};border-right:1px solid {0};", s2_17);

                    break;
                case "TableStyleLight18":
                    //*************Accent3*************  
                    var s3_18 = GetThemeColor("accent3", 6, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;border-left-color:{0};border-top-color:{0};border-bottom:2px solid {0};border-right:1px solid {0};", s3_18);
                    strOddRow = string.Format("background:{0};", GetLighterDark(s3_18, 30000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("border-top-color:{0};border-left-color:{0};border-bottom:1px solid {0};border-right:1px solid {0};", s3_18);
                    strFirstCol = "font-weight:bold;";
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("font-weight:bold;border-top:3px double {0};border-bottom:1px solid {0};border-left-color:{0};border-right:1px solid {0};", s3_18);

                    break;
                case "TableStyleLight19":
                    //*************Accent4*************  
                    var s4_19 = GetThemeColor("accent4", 7, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;border-left-color:{0};border-top-color:{0};border-bottom:2px solid {0};border-right:1px solid {0};", s4_19);
                    // This case tints with 24000, lighter than the usual 30000. From #808080 that
                    // is 0.216 × 0.24 + 0.76 = about 0.812 linear, about #E7E7E7.
                    strOddRow = string.Format("background:{0};", GetLighterDark(s4_19, 24000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("border-top-color:{0};border-left-color:{0};border-bottom:1px solid {0};border-right:1px solid {0};", s4_19);
                    strFirstCol = "font-weight:bold;";
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("font-weight:bold;border-top:3px double {0};border-bottom:1px solid {0};border-left-color:{0};border-right:1px solid {0};", s4_19);

                    break;
                case "TableStyleLight20":
                    //*************Accent5*************  
                    var s5_19 = GetThemeColor("accent5", 8, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;border-left-color:{0};border-top-color:{0};border-bottom:2px solid {0};border-right:1px solid {0};", s5_19);
                    strOddRow = string.Format("background:{0};", GetLighterDark(s5_19, 30000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("border-top-color:{0};border-left-color:{0};border-bottom:1px solid {0};border-right:1px solid {0};", s5_19);
                    strFirstCol = "font-weight:bold;";
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("font-weight:bold;border-top:3px double {0};border-bottom:1px solid {0};border-left-color:{0};border-right:1px solid {0};", s5_19);

                    break;
                case "TableStyleLight21":
                    //*************Accent6*************  
                    var s6_19 = GetThemeColor("accent6", 9, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;border-left-color:{0};border-top-color:{0};border-bottom:2px solid {0};border-right:1px solid {0};", s6_19);
                    strOddRow = string.Format("background:{0};", GetLighterDark(s6_19, 30000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("border-top-color:{0};border-left-color:{0};border-bottom:1px solid {0};border-right:1px solid {0};", s6_19);
                    strFirstCol = "font-weight:bold;";
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("font-weight:bold;border-top:3px double {0};border-bottom:1px solid {0};border-left-color:{0};border-right:1px solid {0};", s6_19);

                    break;
                #endregion
                #region Medium
                // Medium1 through Medium7 have a filled header with light text and tinted bands.
                // Plain cells carry only a bottom border, and the table edges and first row are
                // framed in the base colour. Medium1 uses the dark colour and Medium2 to Medium7
                // use accent1 to accent6. LastRow is not set in this family.
                case "TableStyleMedium1":
                    //*************Dark*************  
                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-left-color:{0};border-top-color:{0};border-bottom:1px solid {0};border-right:1px solid {0};"
                    , bgDark, bgLight);
                    strFirstRow = string.Format("border-top-color:{0};", bgDark);
                    // The band's left border colour equals its fill, which hides vertical lines
                    // between banded cells while keeping the fill at tint 30000.
                    strOddRow = string.Format("border-left-color:{0};background:{0};", GetLighterDark(bgDark, 30000, true));
                    strOddCol = strOddRow;
                    // Each plain cell contributes only a one-pixel bottom border, so rows are
                    // separated by horizontal lines only.
                    strCellStyle = string.Format("border-bottom:1px solid {0};", bgDark);
                    strTableLeftColor = string.Format("border-left-color:{0};", bgDark);
                    strTableRightColor = string.Format("border-right:1px solid {0};", bgDark);
                    strFirstCol = "font-weight:bold;";
                    strLastCol = strFirstCol;
                    // The total row has a three-pixel double top border and a single bottom border
                    // in the base colour, and no fill.
                    strTotalRow = string.Format("font-weight:bold;border-top:3px double {0};border-bottom:1px solid {0};"
                    , bgDark);

                    break;
                case "TableStyleMedium2":
                    //*************Accent1*************  
                    var strAccent1mdm2 = GetThemeColor("accent1", 4, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-left-color:{0};border-top-color:{0};border-bottom:1px solid {0};border-right:1px solid {0};",
                        strAccent1mdm2, bgLight);
                    strFirstRow = string.Format("border-top-color:{0};", strAccent1mdm2);
                    strOddRow = string.Format("border-left-color:{0};background:{0};", GetLighterDark(strAccent1mdm2, 30000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("border-bottom:1px solid {0};", strAccent1mdm2);
                    strTableLeftColor = string.Format("border-left-color:{0};", strAccent1mdm2);
                    strTableRightColor = string.Format("border-right:1px solid {0};", strAccent1mdm2);
                    strFirstCol = "font-weight:bold;";
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("font-weight:bold;border-top:3px double {0};border-bottom:1px solid {0};",
                        strAccent1mdm2);

                    break;
                case "TableStyleMedium3":
                    //*************Accent2*************  
                    var strAccent2md3 = GetThemeColor("accent2", 5, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-left-color:{0};border-top-color:{0};border-bottom:1px solid {0};border-right:1px solid {0};",
                        strAccent2md3, bgLight);
                    strFirstRow = string.Format("border-top-color:{0};", strAccent2md3);
                    strOddRow = string.Format("border-left-color:{0};background:{0};", GetLighterDark(strAccent2md3, 30000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("border-bottom:1px solid {0};", strAccent2md3);
                    strTableLeftColor = string.Format("border-left-color:{0};", strAccent2md3);
                    strTableRightColor = string.Format("border-right:1px solid {0};", strAccent2md3);
                    strFirstCol = "font-weight:bold;";
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("font-weight:bold;border-top:3px double {0};border-bottom:1px solid {0};",
                        strAccent2md3);

                    break;
                case "TableStyleMedium4":
                    //*************Accent3*************  
                    var strAccent3md4 = GetThemeColor("accent3", 6, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-left-color:{0};border-top-color:{0};border-bottom:1px solid {0};border-right:1px solid {0};",
                        strAccent3md4, bgLight);
                    strFirstRow = string.Format("border-top-color:{0};", strAccent3md4);
                    strOddRow = string.Format("border-left-color:{0};background:{0};", GetLighterDark(strAccent3md4, 30000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("border-bottom:1px solid {0};", strAccent3md4);
                    strTableLeftColor = string.Format("border-left-color:{0};", strAccent3md4);
                    strTableRightColor = string.Format("border-right:1px solid {0};", strAccent3md4);
                    strFirstCol = "font-weight:bold;";
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("font-weight:bold;border-top:3px double {0};border-bottom:1px solid {0};",
                        strAccent3md4);
                    break;
                case "TableStyleMedium5":
                    //*************Accent4*************  
                    var strAccent4mdm5 = GetThemeColor("accent4", 7, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-left-color:{0};border-top-color:{0};border-bottom:1px solid {0};border-right:1px solid {0};",
                        strAccent4mdm5, bgLight);
                    strFirstRow = string.Format("border-top-color:{0};", strAccent4mdm5);
                    strOddRow = string.Format("border-left-color:{0};background:{0};", GetLighterDark(strAccent4mdm5, 30000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("border-bottom:1px solid {0};", strAccent4mdm5);
                    strTableLeftColor = string.Format("border-left-color:{0};", strAccent4mdm5);
                    strTableRightColor = string.Format("border-right:1px solid {0};", strAccent4mdm5);
                    strFirstCol = "font-weight:bold;";
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("font-weight:bold;border-top:3px double {0};border-bottom:1px solid {0};",
                        strAccent4mdm5);
                    break;
                case "TableStyleMedium6":
                    //*************Accent5*************  
                    var strAccent5mdm6 = GetThemeColor("accent5", 8, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-left-color:{0};border-top-color:{0};border-bottom:1px solid {0};border-right:1px solid {0};",
                        strAccent5mdm6, bgLight);
                    strFirstRow = string.Format("border-top-color:{0};", strAccent5mdm6);
                    strOddRow = string.Format("border-left-color:{0};background:{0};", GetLighterDark(strAccent5mdm6, 30000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("border-bottom:1px solid {0};", strAccent5mdm6);
                    strTableLeftColor = string.Format("border-left-color:{0};", strAccent5mdm6);
                    strTableRightColor = string.Format("border-right:1px solid {0};", strAccent5mdm6);
                    strFirstCol = "font-weight:bold;";
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("font-weight:bold;border-top:3px double {0};border-bottom:1px solid {0};",
                        strAccent5mdm6);

                    break;


                case "TableStyleMedium7":
                    //*************Accent6*************  
                    var strAccent6md7 = GetThemeColor("accent6", 9, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-left-color:{0};border-top-color:{0};border-bottom:1px solid {0};border-right:1px solid {0};",
                        strAccent6md7, bgLight);
                    strFirstRow = string.Format("border-top-color:{0};", strAccent6md7);
                    strOddRow = string.Format("border-left-color:{0};background:{0};", GetLighterDark(strAccent6md7, 30000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("border-bottom:1px solid {0};", strAccent6md7);
                    strTableLeftColor = string.Format("border-left-color:{0};", strAccent6md7);
                    strTableRightColor = string.Format("border-right:1px solid {0};", strAccent6md7);
                    strFirstCol = "font-weight:bold;";
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("font-weight:bold;border-top:3px double {0};border-bottom:1px solid {0};",
                        strAccent6md7);

                    break;
                // Medium8 through Medium14 form a solid-fill family. The header, first and last
                // columns and total row are all filled with the base colour and use light text.
                // The bands and plain cells are two tints of that base. Medium8 uses the dark
                // colour and Medium9 to Medium14 use accent1 to accent6.
                case "TableStyleMedium8":
                    //*************Normal*************  
                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-bottom:2px solid {1};",
                        bgDark, bgLight);
                    // Bands use tint 62000 and plain cells use tint 30000. From #808080 this gives
                    // about #BEBEBE against about #E3E3E3, so the band is the darker of the two.
                    strOddRow = string.Format("background:{0};", GetLighterDark(bgDark, 62000, true));
                    strOddCol = strOddRow;
                    // Plain cells set their top and left border colours to the light colour, which
                    // draws light grid lines between the tinted fills.
                    strCellStyle = string.Format("background:{0};border-top-color:{1};border-left-color:{1};", GetLighterDark(bgDark, 30000, true), bgLight);
                    // The first and last columns get the full base colour as fill with light, bold
                    // text, matching the header and total row.
                    strFirstCol = string.Format("color:{1};font-weight:bold;background:{0} ;", bgDark, bgLight);
                    strLastCol = strFirstCol;
                    // The total row has a two-pixel top border in the light colour over the base
                    // fill, which mirrors the header's two-pixel light bottom border.
                    strTotalRow = string.Format("border-top:2px solid {1};background:{0};font-weight:bold;color:{1};"
                        , bgDark, bgLight);

                    break;
                case "TableStyleMedium9":
                    //*************Accent1*************  
                    var strAccent1md9 = GetThemeColor("accent1", 4, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-bottom:2px solid {1};",
                        strAccent1md9, bgLight);
                    strOddRow = string.Format("background:{0};", GetLighterDark(strAccent1md9, 62000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("background:{0};border-top-color:{1};border-left-color:{1};", GetLighterDark(strAccent1md9, 30000, true), bgLight);
                    strFirstCol = string.Format("color:{1};font-weight:bold;background:{0} ;", strAccent1md9, bgLight);
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("border-top:2px solid {1};background:{0};font-weight:bold;color:{1};"
                        , strAccent1md9, bgLight);

                    break;
                case "TableStyleMedium10":
                    //*************Accent2*************  
                    var strAccent2md10 = GetThemeColor("accent2", 5, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-bottom:2px solid {1};",
                        strAccent2md10, bgLight);
                    strOddRow = string.Format("background:{0};", GetLighterDark(strAccent2md10, 62000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("background:{0};border-top-color:{1};border-left-color:{1};", GetLighterDark(strAccent2md10, 30000, true), bgLight);
                    strFirstCol = string.Format("color:{1};font-weight:bold;background:{0} ;", strAccent2md10, bgLight);
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("border-top:2px solid {1};background:{0};font-weight:bold;color:{1};"
                        , strAccent2md10, bgLight);
                    break;
                case "TableStyleMedium11":
                    //*************Accent3*************  
                    var strAccent3md11 = GetThemeColor("accent3", 6, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-bottom:2px solid {1};",
                        strAccent3md11, bgLight);
                    strOddRow = string.Format("background:{0};", GetLighterDark(strAccent3md11, 62000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("background:{0};border-top-color:{1};border-left-color:{1};", GetLighterDark(strAccent3md11, 30000, true), bgLight);
                    strFirstCol = string.Format("color:{1};font-weight:bold;background:{0} ;", strAccent3md11, bgLight);
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("border-top:2px solid {1};background:{0};font-weight:bold;color:{1};"
                        , strAccent3md11, bgLight);

                    break;
                case "TableStyleMedium12":
                    //*************Accent4*************  
                    var strAccent4md12 = GetThemeColor("accent4", 7, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-bottom:2px solid {1};",
                        strAccent4md12, bgLight);
                    strOddRow = string.Format("background:{0};", GetLighterDark(strAccent4md12, 62000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("background:{0};border-top-color:{1};border-left-color:{1};", GetLighterDark(strAccent4md12, 30000, true), bgLight);
                    strFirstCol = string.Format("color:{1};font-weight:bold;background:{0} ;", strAccent4md12, bgLight);
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("border-top:2px solid {1};background:{0};font-weight:bold;color:{1};"
                        , strAccent4md12, bgLight);

                    break;
                case "TableStyleMedium13":
                    //*************Accent5*************  
                    var strAccent5md13 = GetThemeColor("accent5", 8, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-bottom:2px solid {1};",
                        strAccent5md13, bgLight);
                    strOddRow = string.Format("background:{0};", GetLighterDark(strAccent5md13, 62000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("background:{0};border-top-color:{1};border-left-color:{1};", GetLighterDark(strAccent5md13, 30000, true), bgLight);
                    strFirstCol = string.Format("color:{1};font-weight:bold;background:{0} ;", strAccent5md13, bgLight);
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("border-top:2px solid {1};background:{0};font-weight:bold;color:{1};",
                        strAccent5md13, bgLight);

                    break;


                case "TableStyleMedium14":
                    //*************Accent6*************  
                    var strAccent6md14 = GetThemeColor("accent6", 9, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-bottom:2px solid {1};",
                        strAccent6md14, bgLight);
                    strOddRow = string.Format("background:{0};", GetLighterDark(strAccent6md14, 62000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("background:{0};border-top-color:{1};border-left-color:{1};", GetLighterDark(strAccent6md14, 30000, true), bgLight);
                    strFirstCol = string.Format("color:{1};font-weight:bold;background:{0} ;", strAccent6md14, bgLight);
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("border-top:2px solid {1};background:{0};font-weight:bold;color:{1};",
                        strAccent6md14, bgLight);

                    break;

                // Medium15 uses the dark colour for a full grid with a filled header and filled
                // first and last columns. Its two-pixel first and last row rules frame the top and
                // bottom, and its total row corners are also filled dark.
                case "TableStyleMedium15":
                    //*************Normal*************  
                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-left-color:{0};border-top:1px solid {0};border-right:1px solid {0};",
                        bgDark, bgLight);
                    strFirstRow = string.Format("border-top:2px solid {0};", bgDark);
                    strLastRow = string.Format("border-bottom:2px solid {0};", bgDark);
                    strOddRow = string.Format("background:{0};", GetLighterDark(bgDark, 30000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("border-top-color:{0};border-left-color:{0};border-bottom:1px solid {0};border-right:1px solid {0};", bgDark);
                    strFirstCol = string.Format("font-weight:bold;background:{0};color:{1};", bgDark, bgLight);
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("border-top:3px double {0};border-bottom:2px solid {0};", bgDark);
                    // Only Medium15 through Medium21 and the Dark1–7 family set the total row
                    // corners. Here they carry just a fill, and the total row string supplies the
                    // borders.
                    strTotalFirstCol = string.Format("background:{0};", bgDark);
                    strTotalLastCol = strTotalFirstCol;

                    break;

                // Medium16 through Medium21 mix colours. The header and first and last columns use
                // the accent, while the bands, row frames and total row borders use the dark
                // colour. Accent1 goes with Medium16, through to accent6 with Medium21. CellStyle
                // stays null in this family.
                case "TableStyleMedium16":
                    //*************Accent1*************  
                    var s2_mdm16 = GetThemeColor("accent1", 4, dicThemeColors);
                    // The format uses three arguments: {0} is the accent fill, {1} the light text
                    // and {2} the dark colour for the two-pixel top border.
                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-left-color:{0};border-top:2px solid {2};border-right:1px solid {0};"
                        , s2_mdm16, bgLight, bgDark);
                    strFirstRow = string.Format("border-top:2px solid {0};", bgDark);
                    strLastRow = string.Format("border-bottom:2px solid {0};", bgDark);
                    // The bands are tinted from the dark colour, not from the accent, so every
                    // case in this family has the same band fill whatever the accent.
                    strOddRow = string.Format("background:{0};border-left-color:{0};", GetLighterDark(bgDark, 30000, true));
                    strOddCol = strOddRow;
                    strFirstCol = string.Format("font-weight:bold;color:{1};background:{0};border-bottom:1px solid{0};", s2_mdm16, bgLight);
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("border-top:3px double {0};border-bottom:2px solid {0};color:{1};",
                        bgDark, bgLight);
                    // The total row corners take the accent fill, while the total row itself
                    // declares only borders and light text over the dark colour.
                    strTotalFirstCol = string.Format("background:{0};", s2_mdm16);
                    strTotalLastCol = strTotalFirstCol;

                    break;
                case "TableStyleMedium17":
                    //*************Accent2*************  
                    var s2_17md = GetThemeColor("accent2", 5, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-left-color:{0};border-top:2px solid {2};border-right:1px solid {0};",
                        s2_17md, bgLight, bgDark);
                    strFirstRow = string.Format("border-top:2px solid {0};", bgDark);
                    strLastRow = string.Format("border-bottom:2px solid {0};", bgDark);
                    strOddRow = string.Format("background:{0};border-left-color:{0};", GetLighterDark(bgDark, 30000, true));
                    strOddCol = strOddRow;
                    strFirstCol = string.Format("font-weight:bold;color:{1};background:{0};border-bottom:1px solid{0};",
                        s2_17md, bgLight);
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("border-top:3px double {0};border-bottom:2px solid {0};color:{1};",
                        bgDark, bgLight);
                    strTotalFirstCol = string.Format("background:{0};", s2_17md);
                    strTotalLastCol = strTotalFirstCol;

                    break;
                case "TableStyleMedium18":
                    //*************Accent3*************  
                    var s3_18md = GetThemeColor("accent3", 6, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-left-color:{0};border-top:2px solid {2};border-right:1px solid {0};",
                        s3_18md, bgLight, bgDark);
                    strFirstRow = string.Format("border-top:2px solid {0};", bgDark);
                    strLastRow = string.Format("border-bottom:2px solid {0};", bgDark);
                    strOddRow = string.Format("background:{0};border-left-color:{0};", GetLighterDark(bgDark, 30000, true));
                    strOddCol = strOddRow;
                    strFirstCol = string.Format("font-weight:bold;color:{1};background:{0};border-bottom:1px solid{0};",
                        s3_18md, bgLight);
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("border-top:3px double {0};border-bottom:2px solid {0};color:{1};",
                        bgDark, bgLight);
                    strTotalFirstCol = string.Format("background:{0};", s3_18md);
                    strTotalLastCol = strTotalFirstCol;

                    break;
                case "TableStyleMedium19":
                    //*************Accent4*************  
                    var s4_19md = GetThemeColor("accent4", 7, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-left-color:{0};border-top:2px solid {2};border-right:1px solid {0};",
                        s4_19md, bgLight, bgDark);
                    strFirstRow = string.Format("border-top:2px solid {0};", bgDark);
                    strLastRow = string.Format("border-bottom:2px solid {0};", bgDark);
                    strOddRow = string.Format("background:{0};border-left-color:{0};", GetLighterDark(bgDark, 30000, true));
                    strOddCol = strOddRow;
                    strFirstCol = string.Format("font-weight:bold;color:{1};background:{0};border-bottom:1px solid{0};",
                        s4_19md, bgLight);
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("border-top:3px double {0};border-bottom:2px solid {0};color:{1};",
                        bgDark, bgLight);
                    strTotalFirstCol = string.Format("background:{0};", s4_19md);
                    strTotalLastCol = strTotalFirstCol;

                    break;
                case "TableStyleMedium20":
                    //*************Accent5*************  
                    var s5_19md = GetThemeColor("accent5", 8, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-left-color:{0};border-top:2px solid {2};border-right:1px solid {0};",
                       s5_19md, bgLight, bgDark);
                    strFirstRow = string.Format("border-top:2px solid {0};", bgDark);
                    strLastRow = string.Format("border-bottom:2px solid {0};", bgDark);
                    strOddRow = string.Format("background:{0};border-left-color:{0};", GetLighterDark(bgDark, 30000, true));
                    strOddCol = strOddRow;
                    strFirstCol = string.Format("font-weight:bold;color:{1};background:{0};border-bottom:1px solid{0};",
                        s5_19md, bgLight);
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("border-top:3px double {0};border-bottom:2px solid {0};color:{1};",
                        bgDark, bgLight);
                    strTotalFirstCol = string.Format("background:{0};", s5_19md);
                    strTotalLastCol = strTotalFirstCol;

                    break;
                case "TableStyleMedium21":
                    //*************Accent6*************  
                    var s6_19md = GetThemeColor("accent6", 9, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;background:{0};color:{1};border-left-color:{0};border-top:2px solid {2};border-right:1px solid {0};",
                        s6_19md, bgLight, bgDark);
                    strFirstRow = string.Format("border-top:2px solid {0};", bgDark);
                    strLastRow = string.Format("border-bottom:2px solid {0};", bgDark);
                    strOddRow = string.Format("background:{0};border-left-color:{0};", GetLighterDark(bgDark, 30000, true));
                    strOddCol = strOddRow;
                    strFirstCol = string.Format("font-weight:bold;color:{1};background:{0};border-bottom:1px solid{0};",
                        s6_19md, bgLight);
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("border-top:3px double {0};border-bottom:2px solid {0};color:{1};",
                        bgDark, bgLight);
                    strTotalFirstCol = string.Format("background:{0};", s6_19md);
                    strTotalLastCol = strTotalFirstCol;

                    break;
                // Medium22 and Medium23 use a full grid drawn in the base colour. The header,
                // plain cells and total row are filled with tint 30000, and the bands with the
                // darker tint 62000. Medium22 uses the dark colour and Medium23 uses accent1.
                case "TableStyleMedium22":
                    //*************Normal*************  
                    var dk22 = GetThemeColor("dk1", 0, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;border-top-color:{0};border-left-color:{0};border-bottom:1px solid {0};border-right:1px solid {0};background:{1}",
                        dk22, GetLighterDark(dk22, 30000, true));

                    strOddRow = string.Format("background:{0};", GetLighterDark(dk22, 62000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("border-top-color:{0};border-left-color:{0};border-bottom:1px solid {0};border-right:1px solid {0};background:{1};",
                        dk22, GetLighterDark(dk22, 30000, true));
                    strFirstCol = string.Format("font-weight:bold;");
                    strLastCol = strFirstCol;
                    // The total row gets a two-pixel top border and single borders on its other
                    // three sides, all in the base colour, over the same tinted fill as the header
                    // and cells.
                    strTotalRow = string.Format("border-top:2px solid {0};border-bottom:1px solid {0};border-left:1px solid {0};border-right:1px solid {0};background:{1}",
                        dk22, GetLighterDark(dk22, 30000, true));

                    break;
                case "TableStyleMedium23":
                    //*************Accent1*************  
                    var strAccent1md23 = GetThemeColor("accent1", 4, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;border-top-color:{0};border-left-color:{0};border-bottom:1px solid {0};border-right:1px solid {0};background:{1}",
                        strAccent1md23, GetLighterDark(strAccent1md23, 30000, true));

                    strOddRow = string.Format("background:{0};", GetLighterDark(strAccent1md23, 62000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("border-top-color:{0};border-left-color:{0};border-bottom:1px solid {0};border-right:1px solid {0};background:{1};",
                        strAccent1md23, GetLighterDark(strAccent1md23, 30000, true));
                    strFirstCol = string.Format("font-weight:bold;");
                    strLastCol = strFirstCol;
                    strTotalRow = string.Format("border-top:2px solid {0};border-bottom:1px solid {0};border-left:1px solid {0};border-right:1px solid {0};background:{1}",
                        strAccent1md23, GetLighterDark(strAccent1md23, 30000, true));

                    break;

                // Medium24 through Medium28 derive three tints from one accent: 58000 for grid
                // borders, 20000 for header, cell and total fills, and 46000 for the bands. The
                // total row's top border is the only place the accent is used untinted. Medium24
                // uses accent2 and Medium28 uses accent6.
                case "TableStyleMedium24":
                    //*************Accent2*************  
                    var strAccent2md24 = GetThemeColor("accent2", 5, dicThemeColors);
                    // Tint 58000 from #808080 gives linear 0.216 × 0.58 + 0.42 = about 0.545,
                    // about #C3C3C3. Tint 20000 gives about 0.843, about #EEEEEE, so the grid
                    // lines are darker than the fill.
                    strHeader = string.Format("font-weight:bold;border-top-color:{0};border-left-color:{0};border-bottom:1px solid {0};border-right:1px solid {0};background:{1}",
                        GetLighterDark(strAccent2md24, 58000, true), GetLighterDark(strAccent2md24, 20000, true));

                    // Tint 46000 from #808080 gives about 0.639, about #D1D1D1. The bands fall
                    // between the fill and the border shades.
                    strOddRow = string.Format("background:{0};", GetLighterDark(strAccent2md24, 46000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("border-top-color:{0};border-left-color:{0};border-bottom:1px solid {0};border-right:1px solid {0};background:{1};",
                        GetLighterDark(strAccent2md24, 58000, true), GetLighterDark(strAccent2md24, 20000, true));
                    strFirstCol = string.Format("font-weight:bold;");
                    strLastCol = strFirstCol;
                    // {2} is the untinted accent, so the total row's two-pixel top border is the
                    // strongest line in the table. {0} and {1} repeat the border and fill tints.
                    strTotalRow = string.Format("border-top:2px solid {2};border-bottom:1px solid {0};border-left:1px solid {0};border-right:1px solid {0};background:{1}",
                        GetLighterDark(strAccent2md24, 58000, true), GetLighterDark(strAccent2md24, 20000, true), strAccent2md24);

                    break;
                case "TableStyleMedium25":
                    //*************Accent3*************  
                    var s3_25 = GetThemeColor("accent3", 6, dicThemeColors);
                    strHeader = string.Format("font-weight:bold;border-top-color:{0};border-left-color:{0};border-bottom:1px solid {0};border-right:1px solid {0};background:{1}",
                        GetLighterDark(s3_25, 58000, true), GetLighterDark(s3_25, 20000, true));

                    strOddRow = string.Format("background:{0};", GetLighterDark(s3_25, 46000, true));
                    strOddCol = strOddRow;

                    strCellStyle = string.Format("border-top-color:{0};border-left-color:{0};border-bottom:1px solid {0};border-right:1px solid {0};background:{1};",
                        GetLighterDark(s3_25, 58000, true), GetLighterDark(s3_25, 20000, true));
                    strFirstCol = string.Format("font-weight:bold;");
                    strLastCol = strFirstCol;

                    strTotalRow = string.Format("border-top:2px solid {2};border-bottom:1px solid {0};border-left:1px solid {0};border-right:1px solid {0};background:{1}",
                        GetLighterDark(s3_25, 58000, true), GetLighterDark(s3_25, 20000, true), s3_25);

                    break;

                // Same three-tint layout, built on accent4 with fallback position 7.
                case "TableStyleMedium26":
                    var s4_26 = GetThemeColor("accent4", 7, dicThemeColors);

                    strHeader = string.Format("font-weight:bold;border-top-color:{0};border-left-color:{0};border-bottom:1px solid {0};border-right:1px solid {0};background:{1}",
                        GetLighterDark(s4_26, 58000, true), GetLighterDark(s4_26, 20000, true));

                    strOddRow = string.Format("background:{0};", GetLighterDark(s4_26, 46000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("border-top-color:{0};border-left-color:{0};border-bottom:1px solid {0};border-right:1px solid {0};background:{1};",
                       GetLighterDark(s4_26, 58000, true), GetLighterDark(s4_26, 20000, true));
                    strFirstCol = string.Format("font-weight:bold;");
                    strLastCol = strFirstCol;

                    strTotalRow = string.Format("border-top:2px solid {2};border-bottom:1px solid {0};border-left:1px solid {0};border-right:1px solid {0};background:{1}",
                        GetLighterDark(s4_26, 58000, true), GetLighterDark(s4_26, 20000, true), s4_26);

                    break;
                // Same three-tint layout, built on accent5 with fallback position 8.
                case "TableStyleMedium27":
                    //*************Accent5*************  
                    var s5_27 = GetThemeColor("accent5", 8, dicThemeColors);

                    strHeader = string.Format("font-weight:bold;border-top-color:{0};border-left-color:{0};border-bottom:1px solid {0};border-right:1px solid {0};background:{1}",
                        GetLighterDark(s5_27, 58000, true), GetLighterDark(s5_27, 20000, true));

                    strOddRow = string.Format("background:{0};", GetLighterDark(s5_27, 46000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("border-top-color:{0};border-left-color:{0};border-bottom:1px solid {0};border-right:1px solid {0};background:{1};",
                       GetLighterDark(s5_27, 58000, true), GetLighterDark(s5_27, 20000, true));
                    strFirstCol = string.Format("font-weight:bold;");
                    strLastCol = strFirstCol;

                    strTotalRow = string.Format("border-top:2px solid {2};border-bottom:1px solid {0};border-left:1px solid {0};border-right:1px solid {0};background:{1}",
                        GetLighterDark(s5_27, 58000, true), GetLighterDark(s5_27, 20000, true), s5_27);

                    break;
                // Same three-tint layout, built on accent6 with fallback position 9.
                case "TableStyleMedium28":
                    //*************Accent6*************  
                    var s6_28 = GetThemeColor("accent6", 9, dicThemeColors);

                    strHeader = string.Format("font-weight:bold;border-top-color:{0};border-left-color:{0};border-bottom:1px solid {0};border-right:1px solid {0};background:{1}",
                        GetLighterDark(s6_28, 58000, true), GetLighterDark(s6_28, 20000, true));

                    strOddRow = string.Format("background:{0};", GetLighterDark(s6_28, 46000, true));
                    strOddCol = strOddRow;
                    strCellStyle = string.Format("border-top-color:{0};border-left-color:{0};border-bottom:1px solid {0};border-right:1px solid {0};background:{1};",
                       GetLighterDark(s6_28, 58000, true), GetLighterDark(s6_28, 20000, true));
                    strFirstCol = string.Format("font-weight:bold;");
                    strLastCol = strFirstCol;

                    strTotalRow = string.Format("border-top:2px solid {2};border-bottom:1px solid {0};border-left:1px solid {0};border-right:1px solid {0};background:{1}",
                        GetLighterDark(s6_28, 58000, true), GetLighterDark(s6_28, 20000, true), s6_28);

                    break;
                    #endregion



            }

            // Every region string is copied into the result whether or not the chosen case set it.
            // Unset regions arrive as null, and an unknown style name produces an instance with
            // all seventeen properties null.
            ModCss mcs = new ModCss()
            {
                Header = strHeader,
                OddRow = strOddRow,
                OddCol = strOddCol,
                CellStyle = strCellStyle,
                HeaderFirstCol = strHeaderFirstCol,
                HeaderLastCol = strHeaderLastCol,
                FirstCol = strFirstCol,
                LastCol = strLastCol,
                TotalRow = strTotalRow,
                TotalFirstCol = strTotalFirstCol,
                TotalLastCol = strTotalLastCol,
                FirstRow = strFirstRow,
                LastRow = strLastRow,
                EvenCol = strEvenCol,
                EvenRow = strEvenRow,
                TableLeftColor = strTableLeftColor,
                TableRightColor = strTableRightColor
            };


            // A new ModCss is built on every call. Callers may change the returned instance
            // without affecting later calls.
            return mcs;
        }
        /// <summary>
        /// Converts an HTML colour string to a lighter or darker HTML colour. When bLighter is
        /// true, val is a tint amount; otherwise it is a shade amount. Both are in thousandths of a
        /// percent, so 100000 means the colour unchanged. A smaller tint gives a lighter colour,
        /// and a smaller shade gives a darker one.
        /// </summary>
        private static string GetLighterDark(string htmlColor, int val, bool bLighter)
        {
            // This parses the input with the System.Drawing HTML colour parser, which accepts both
            // the six-digit form and the three-digit "#FFF" fallback used by GetThemeColor.
            var backgroundColor = System.Drawing.ColorTranslator.FromHtml(htmlColor);
            System.Drawing.Color lightColor;
            DocumentFormat.OpenXml.Drawing.Tint tint;
            DocumentFormat.OpenXml.Drawing.Shade shade;
            // Only one of the two elements is built, and its Val carries the amount straight
            // through. ChangeColorByEle later tells the two apart by the element's local name.
            if (bLighter)
            {
                tint = new DocumentFormat.OpenXml.Drawing.Tint() { Val = val };
                lightColor = ChangeColorByEle(backgroundColor, tint);
            }
            else
            {
                shade = new DocumentFormat.OpenXml.Drawing.Shade() { Val = val };
                lightColor = ChangeColorByEle(backgroundColor, shade);
            }

            // The result is written back as an HTML colour string, which is the form the CSS
            // templates in GetTbStyle insert.
            return System.Drawing.ColorTranslator.ToHtml(lightColor);

        }
        /// <summary>
        /// Applies a tint or shade element to a colour. The blending is done in linear scRGB
        /// through System.Windows.Media.Color, so the tint and shade steps are even in linear
        /// light. Alpha is kept in every blended result. An element that is neither a tint nor a
        /// shade, or one with no Val, yields Transparent.
        /// </summary>
        public static System.Drawing.Color ChangeColorByEle(System.Drawing.Color clr, DocumentFormat.OpenXml.OpenXmlElement ele)
        {
            // Dispatch uses the element's local name, so the method works on any element object
            // whose name is "tint" or "shade".
            switch (ele.LocalName)
            {
                case "tint":
                    {
                        DocumentFormat.OpenXml.Drawing.Tint t = ele as DocumentFormat.OpenXml.Drawing.Tint;
                        if (t.Val != null)
                        {
                            // Val is divided by 100000 to get a fraction. For example, 30000 gives
                            // 0.3 and 100000 gives 1.0.
                            float fT = t.Val.Value / 100000.0f;
                            // A fraction of zero or less, or above one, returns white with the
                            // original alpha instead of blending.
                            if (0 >= fT || fT > 1.0)
                            {
                                return System.Drawing.Color.FromArgb(clr.A, System.Drawing.Color.White);
                            }
                            // A fraction of exactly one leaves the colour as it is and skips the
                            // round trip through scRGB.
                            if (fT == 1)
                            {
                                return clr;
                            }
                            // A WPF colour is built from the same channels because its ScR, ScG
                            // and ScB properties expose linear values. Assigning them updates the
                            // byte channels that are read back below.
                            var mc = System.Windows.Media.Color.FromArgb(clr.A, clr.R, clr.G, clr.B);
                            // Linear blend toward white: channel × t + (1 − t). White (1.0) stays
                            // white for any t. Black (0.0) at t = 0.3 becomes 0.7 linear, which is
                            // about 218 per channel.
                            mc.ScR = mc.ScR * fT + (1.0f - fT);
                            mc.ScG = mc.ScG * fT + (1.0f - fT);
                            mc.ScB = mc.ScB * fT + (1.0f - fT);

                            // A new System.Drawing colour is built from the updated byte channels.
                            // Alpha passes through unchanged.
                            return System.Drawing.Color.FromArgb(mc.A, mc.R, mc.G, mc.B);
                        }
                        // A tint with no Val leaves the switch and ends up as Transparent, not as
                        // the input colour.
                        break;
                    }
                case "shade":
                    {
                        DocumentFormat.OpenXml.Drawing.Shade s = ele as DocumentFormat.OpenXml.Drawing.Shade;
                        if (s.Val != null)
                        {
                            // Same scaling as the tint case: 60000 becomes 0.6.
                            float fS = s.Val.Value / 100000.0f;
                            // A fraction of zero or less, or above one, returns black with the
                            // original alpha.
                            if (0 >= fS || fS > 1.0)
                            {
                                return System.Drawing.Color.FromArgb(clr.A, System.Drawing.Color.Black);
                            }
                            if (fS == 1)
                            {
                                return clr;
                            }
                            var mc = System.Windows.Media.Color.FromArgb(clr.A, clr.R, clr.G, clr.B);
                            // Shading multiplies each linear channel toward black. For #808080 at
                            // 0.6, linear 0.216 becomes about 0.130, which is about 101 per
                            // channel. Black stays black for any fraction.
                            mc.ScR = mc.ScR * fS;
                            mc.ScG = mc.ScG * fS;
                            mc.ScB = mc.ScB * fS;
                            return System.Drawing.Color.FromArgb(mc.A, mc.R, mc.G, mc.B);
                        }
                        break;
                    }
            }
            // This is reached for an unrecognised element name or a missing Val. GetLighterDark
            // then converts Transparent to its HTML form.
            return System.Drawing.Color.Transparent;
        }

        /// <summary>
        /// Holds one CSS declaration string per table region, or null where the chosen style sets
        /// no rule. Each value is a run of semicolon-separated declarations that callers can use as
        /// a style attribute value.
        /// </summary>
        public class ModCss
        {
            /// <summary>
            /// The header row rule. Every recognised style sets it.
            /// </summary>
            public string Header { get; set; }
            /// <summary>
            /// The header corner rules. Only Dark1 through Dark7 set these two; every other style
            /// leaves them null.
            /// </summary>
            public string HeaderFirstCol { get; set; }
            public string HeaderLastCol { get; set; }
            /// <summary>
            /// The banded row and column fills. Most cases give OddCol the same string as OddRow.
            /// </summary>
            public string OddRow { get; set; }
            public string OddCol { get; set; }
            /// <summary>
            /// The even row and column rules. Only Light8 through Light14 set them, and there they
            /// hold the same border strings as the odd bands.
            /// </summary>
            public string EvenRow { get; set; }
            public string EvenCol { get; set; }

            /// <summary>
            /// Rules for the table's first and last rows. The Dark families and Light15–21 leave
            /// both null, and Medium1–7 sets only FirstRow.
            /// </summary>
            public string FirstRow { get; set; }
            public string LastRow { get; set; }
            /// <summary>
            /// The total row rule, with optional corner rules for its first and last cells. The
            /// corners are set only by Dark1–7 and Medium15–21.
            /// </summary>
            public string TotalRow { get; set; }
            public string TotalFirstCol { get; set; }
            public string TotalLastCol { get; set; }

            /// <summary>
            /// The first and last column rules. Every recognised case sets both, and in each case
            /// they hold the same declarations apart from which side carries a border.
            /// </summary>
            public string FirstCol { get; set; }
            public string LastCol { get; set; }

            /// <summary>
            /// The rule for plain data cells. It is null for Light8–14 and Medium16–21, where
            /// styling comes only from bands and frames.
            /// </summary>
            public string CellStyle { get; set; }

            /// <summary>
            /// The outer edge rules of the table: a left border colour and a full right border.
            /// Only Light8–14 and Medium1–7 set them.
            /// </summary>
            public string TableLeftColor { get; set; }
            public string TableRightColor { get; set; }
        }
    }
}
