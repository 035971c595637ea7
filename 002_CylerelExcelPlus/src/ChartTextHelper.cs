/*
 * Extracts chart text formatting from Open XML chart markup into ModRunProp objects, using the
 * workbook theme to turn theme font references into concrete font names. ReadRunProperties is the
 * entry point: it calls ReadThemeFonts once, then walks the given element's children. For each
 * legend entry or text-properties block it reads the default run properties, sending every latin
 * and ea typeface through ResolveFontName and every solid fill through xColorFromDraw. Only
 * attributes present in the markup are copied, so anything absent keeps the value of a fresh
 * ModRunProp.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Drawing.Charts;
using DocumentFormat.OpenXml.Packaging;
using static Cylerel.Excel.Plus.xChart.ExcelStyle;
using Cylerel.Excel.xColor;
using System;
using System.Collections.Generic;
using System.Linq;

internal class ChartTextHelper
{
	/// <summary>
	/// Concrete typefaces taken from the theme's major and minor font sets; any of the four stays
	/// null when the theme does not supply it, and ResolveFontName then treats it as missing.
	/// </summary>
	internal class ThemeFontNames
	{
		public string MajorLatin { get; set; }

		public string MajorEastAsian { get; set; }

		public string MinorLatin { get; set; }

		public string MinorEastAsian { get; set; }
	}

	/// <summary>
	/// The constructor starts Bodies as an empty list so callers can add to it without a null
	/// check.
	/// </summary>
	public class ModBodyList
	{
		public ModBodyList()
		{
			this.Bodies = new List<ModBody>();
		}

		public List<ModBody> Bodies { get; set; }
	}

	/// <summary>
	/// Always returns an instance, even when nothing can be read: with no theme part, or when
	/// either the major or the minor font is missing, all four names stay null.
	/// </summary>
	public static ThemeFontNames ReadThemeFonts(ThemePart themePart)
	{
		ThemeFontNames fontNames = new ThemeFontNames();
		if (themePart == null)
		{
			return fontNames;
		}
		MajorFont majorFont = themePart.Theme?.ThemeElements?.FontScheme?.MajorFont;
		MinorFont minorFont = themePart.Theme?.ThemeElements?.FontScheme?.MinorFont;
		SupplementalFont supplementalFont;
		// Both font sets must exist before any name is read; a theme with only one of them yields
		// no names at all.
		if (majorFont != null && minorFont != null)
		{
			if (majorFont.LatinFont?.Typeface != null)
			{
				fontNames.MajorLatin = majorFont.LatinFont.Typeface.Value.Trim();
			}
			if (minorFont.LatinFont?.Typeface != null)
			{
				fontNames.MinorLatin = minorFont.LatinFont.Typeface.Value.Trim();
			}
			// For the East Asian slot a supplemental font with script "Hans" takes precedence over
			// the plain ea typeface; only the supplemental and Latin names are trimmed.
			supplementalFont = majorFont.Descendants<SupplementalFont>().FirstOrDefault(font => font.Script.Value == "Hans");
			if (supplementalFont?.Typeface != null)
			{
				fontNames.MajorEastAsian = supplementalFont.Typeface.Value.Trim();
			}
			else if (majorFont.EastAsianFont?.Typeface != null)
			{
				fontNames.MajorEastAsian = majorFont.EastAsianFont.Typeface.Value;
			}
			supplementalFont = minorFont.Descendants<SupplementalFont>().FirstOrDefault(font => font.Script.Value == "Hans");
			if (supplementalFont?.Typeface != null)
			{
				fontNames.MinorEastAsian = supplementalFont.Typeface.Value.Trim();
			}
			else if (minorFont.EastAsianFont?.Typeface != null)
			{
				fontNames.MinorEastAsian = minorFont.EastAsianFont.Typeface.Value;
			}
			return fontNames;
		}
		return fontNames;
	}

	/// <summary>
	/// Maps the four theme references (+mj major, +mn minor, -lt Latin, -ea East Asian) to names
	/// from ReadThemeFonts and passes any other name through unchanged. For example "+mn-lt"
	/// returns MinorLatin; if that is null or empty, or fontName itself is null or empty, the fixed
	/// fallback name on the last line is returned, so the result is never empty.
	/// </summary>
	public static string ResolveFontName(ThemeFontNames fontNames, string fontName)
	{
		string text = string.Empty;
		switch (fontName)
		{
		case "+mj-ea":
			text = fontNames.MajorEastAsian;
			break;
		case "+mj-lt":
			text = fontNames.MajorLatin;
			break;
		case "+mn-ea":
			text = fontNames.MinorEastAsian;
			break;
		case "+mn-lt":
			text = fontNames.MinorLatin;
			break;
		default:
			text = fontName;
			break;
		}
		if (!string.IsNullOrEmpty(text))
		{
			return text;
		}
		return "宋体";
	}

	/// <summary>
	/// Returns one ModRunProp per legendEntry child, carrying its Idx, and one per txPr child, in
	/// document order; legendPos, layout, overlay, spPr and any other children are skipped, and a
	/// null element gives an empty list. Theme fonts are read once up front and shared by every
	/// entry.
	/// </summary>
	public static List<ModRunProp> ReadRunProperties(OpenXmlElement element, ThemePart themePart)
	{
		List<ModRunProp> list = new List<ModRunProp>();
		ThemeFontNames fontNames = ReadThemeFonts(themePart);
		if (element != null)
		{
			foreach (OpenXmlElement childElement in element.ChildElements)
			{
				switch (childElement.LocalName)
				{
				case "legendPos":
					break;
				case "legendEntry":
				{
					ModRunProp modRunProp2 = new ModRunProp();
					foreach (OpenXmlElement childElement2 in childElement.ChildElements)
					{
						switch (childElement2.LocalName)
						{
						case "idx":
						{
							Index index = childElement2 as Index;
							// The idx value is unsigned in the markup; Convert.ToInt32 narrows it
							// to the int Idx field and throws on values above int.MaxValue.
							modRunProp2.Idx = Convert.ToInt32(index.Val.Value);
							break;
						}
						case "txPr":
							foreach (OpenXmlElement childElement3 in childElement2.ChildElements)
							{
								switch (childElement3.LocalName)
								{
								case "bodyPr":
								case "lstStyle":
									break;
								case "p":
									foreach (OpenXmlElement childElement4 in childElement3.ChildElements)
									{
										if (childElement4.LocalName == "pPr")
										{
											foreach (OpenXmlElement childElement5 in childElement4.ChildElements)
											{
												// If a paragraph holds several defRPr elements, or
												// the txPr several paragraphs, each later one
												// overwrites fields set by earlier ones, so the last
												// occurrence wins per property.
												if (childElement5.LocalName != "defRPr")
												{
													continue;
												}
												DefaultRunProperties defaultRunProperties = childElement5 as DefaultRunProperties;
												// Switching on attribute names means only attributes
												// written in the markup are copied; an absent b, for
												// instance, leaves Bold at its default.
												foreach (OpenXmlAttribute attribute in childElement5.GetAttributes())
												{
													switch (attribute.LocalName)
													{
													case "sz":
														// sz is in hundredths of a point and is divided by
														// 10000 and scaled by 124 here, so sz="1400" gives
														// 1400 / 10000 * 124 = 17.36.
														modRunProp2.Size = (float)defaultRunProperties.FontSize / 10000f * 124f;
														break;
													case "strike":
														modRunProp2.Strike = defaultRunProperties.Strike;
														break;
													case "baseline":
														modRunProp2.Baseline = defaultRunProperties.Baseline;
														break;
													case "b":
														modRunProp2.Bold = defaultRunProperties.Bold;
														break;
													case "i":
														modRunProp2.Itali = defaultRunProperties.Italic;
														break;
													case "kern":
														modRunProp2.Kern = defaultRunProperties.Kerning;
														break;
													case "u":
														modRunProp2.Underlin = defaultRunProperties.Underline;
														break;
													}
												}
												// Colour and fonts come from child elements:
												// solidFill is resolved against the theme by
												// xColorFromDraw and stored as its DrawColor string,
												// while latin and ea typefaces may be theme
												// references and go through ResolveFontName; other
												// children are ignored.
												foreach (OpenXmlElement childElement6 in childElement5.ChildElements)
												{
													string propName = childElement6.LocalName;
													if (propName != "solidFill")
													{
														if (propName != "latin")
														{
															if (propName == "ea")
															{
																EastAsianFont eastAsianFont2 = childElement6 as EastAsianFont;
																string typeface2 = ResolveFontName(fontNames, eastAsianFont2.Typeface.Value);
																modRunProp2.EastAsianFont = typeface2;
															}
														}
														else
														{
															LatinFont latinFont2 = childElement6 as LatinFont;
															string typeface2 = ResolveFontName(fontNames, latinFont2.Typeface.Value);
															modRunProp2.Latin = typeface2;
														}
													}
													else
													{
														SolidFill solidFill2 = childElement6 as SolidFill;
														xColorFromDraw xColorFromDraw2 = new xColorFromDraw();
														xColorFromDraw2.SetColor(solidFill2, themePart);
														modRunProp2.ColorStr = xColorFromDraw2.DrawColor;
													}
												}
											}
										}
									}
									break;
								}
							}
							break;
						}
					}
					list.Add(modRunProp2);
					break;
				}
				case "layout":
				case "overlay":
				case "spPr":
					break;
				// Chart-wide text properties, parsed the same way as the txPr inside a legendEntry
				// but without setting Idx.
				case "txPr":
				{
					ModRunProp modRunProp = new ModRunProp();
					foreach (OpenXmlElement childElement7 in childElement.ChildElements)
					{
						switch (childElement7.LocalName)
						{
						case "bodyPr":
						case "lstStyle":
							break;
						case "p":
							foreach (OpenXmlElement childElement8 in childElement7.ChildElements)
							{
								if (childElement8.LocalName == "pPr")
								{
									foreach (OpenXmlElement childElement9 in childElement8.ChildElements)
									{
										if (childElement9.LocalName != "defRPr")
										{
											continue;
										}
										DefaultRunProperties defaultRunProperties2 = childElement9 as DefaultRunProperties;
										foreach (OpenXmlAttribute attribute2 in childElement9.GetAttributes())
										{
											switch (attribute2.LocalName)
											{
											case "sz":
												// Same scaling as for legend entries: sz="1000"
												// becomes 1000 / 10000 * 124 = 12.4.
												modRunProp.Size = (float)defaultRunProperties2.FontSize / 10000f * 124f;
												break;
											case "strike":
												modRunProp.Strike = defaultRunProperties2.Strike;
												break;
											case "baseline":
												modRunProp.Baseline = defaultRunProperties2.Baseline;
												break;
											case "b":
												modRunProp.Bold = defaultRunProperties2.Bold;
												break;
											case "i":
												modRunProp.Itali = defaultRunProperties2.Italic;
												break;
											case "kern":
												modRunProp.Kern = defaultRunProperties2.Kerning;
												break;
											case "u":
												modRunProp.Underlin = defaultRunProperties2.Underline;
												break;
											}
										}
										foreach (OpenXmlElement childElement10 in childElement9.ChildElements)
										{
											string propName = childElement10.LocalName;
											if (propName != "solidFill")
											{
												if (propName != "latin")
												{
													if (propName == "ea")
													{
														EastAsianFont eastAsianFont = childElement10 as EastAsianFont;
														string typeface = ResolveFontName(fontNames, eastAsianFont.Typeface.Value);
														modRunProp.EastAsianFont = typeface;
													}
												}
												else
												{
													LatinFont latinFont = childElement10 as LatinFont;
													string typeface = ResolveFontName(fontNames, latinFont.Typeface.Value);
													modRunProp.Latin = typeface;
												}
											}
											else
											{
												SolidFill solidFill = childElement10 as SolidFill;
												xColorFromDraw xColorFromDraw = new xColorFromDraw();
												xColorFromDraw.SetColor(solidFill, themePart);
												modRunProp.ColorStr = xColorFromDraw.DrawColor;
											}
										}
									}
								}
							}
							break;
						}
					}
					// Added even when the txPr held no defRPr, in which case every field keeps its
					// default.
					list.Add(modRunProp);
					break;
				}
				}
			}
		}
		return list;
	}
}
