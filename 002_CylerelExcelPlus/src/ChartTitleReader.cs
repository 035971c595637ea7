/*
 * Reads the first chart title's formatting from a chart part into caller-supplied ModBody and
 * ModRunProp objects. Both methods find the first chart and its first title, walk the title's tx
 * element, and copy only the attributes present in the markup. They return the same object they
 * were given, so values already set on it survive wherever the markup is silent.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Drawing.Charts;
using DocumentFormat.OpenXml.Packaging;
using static Cylerel.Excel.Plus.xChart.ExcelStyle;
using System.Linq;
using Chart = DocumentFormat.OpenXml.Drawing.Charts.Chart;

internal class ChartTitleReader
{
	/// <summary>
	/// Looks at every bodyPr anywhere below tx, not just direct children; if several exist, later
	/// ones overwrite earlier values. Returns modBody unchanged when the chart has no title.
	/// </summary>
	internal static ModBody ReadTitleBodyProperties(ModBody modBody, ChartPart chartPart)
	{
		Chart chart = chartPart.RootElement.Elements<Chart>().FirstOrDefault();
		if (chart.Elements<Title>().FirstOrDefault() != null)
		{
			foreach (OpenXmlElement item in chart.Elements<Title>().FirstOrDefault())
			{
				if (item.LocalName != "tx")
				{
					continue;
				}
				foreach (OpenXmlElement item2 in item.Descendants())
				{
					if (item2.LocalName != "bodyPr")
					{
						continue;
					}
					BodyProperties bodyProperties = item2 as BodyProperties;
					foreach (OpenXmlAttribute attribute in bodyProperties.GetAttributes())
					{
						string localName = attribute.LocalName;
						switch (localName)
						{
						case "wrap":
							modBody.Wrap = bodyProperties.Wrap;
							break;
						case "vert":
							modBody.Vert = bodyProperties.Vertical;
							break;
						case "rot":
							modBody.Rot = bodyProperties.Rotation;
							break;
						case "anchor":
							modBody.Anchor = bodyProperties.Anchor;
							break;
						case "spcFirstLastPara":
							modBody.SpcFirstLastPara = bodyProperties.ColumnSpacing;
							break;
						case "vertOverflow":
							modBody.VertOverflow = bodyProperties.VerticalOverflow;
							break;
						case "anchorCtr":
							modBody.AnchorCtr = bodyProperties.AnchorCenter;
							break;
						}
					}
				}
			}
		}
		return modBody;
	}

	/// <summary>
	/// Unlike the body reader, this follows the exact path tx, rich, p, pPr, defRPr through direct
	/// children only, so a defRPr nested elsewhere is not read; with several paragraphs the last
	/// one's values win.
	/// </summary>
	internal static ModRunProp ReadTitleRunProperties(ModRunProp modRunProp, ChartPart chartPart)
	{
		Chart chart = chartPart.RootElement.Elements<Chart>().FirstOrDefault();
		if (chart.Elements<Title>().FirstOrDefault() != null)
		{
			foreach (OpenXmlElement item in chart.Elements<Title>().FirstOrDefault())
			{
				if (item.LocalName != "tx")
				{
					continue;
				}
				foreach (OpenXmlElement item2 in item)
				{
					if (item2.LocalName != "rich")
					{
						continue;
					}
					foreach (OpenXmlElement item3 in item2)
					{
						if (item3.LocalName != "p")
						{
							continue;
						}
						foreach (OpenXmlElement item4 in item3)
						{
							if (item4.LocalName != "pPr")
							{
								continue;
							}
							foreach (OpenXmlElement item5 in item4)
							{
								if (item5.LocalName != "defRPr")
								{
									continue;
								}
								DefaultRunProperties defaultRunProperties = item5 as DefaultRunProperties;
								foreach (OpenXmlAttribute attribute in defaultRunProperties.GetAttributes())
								{
									string localName = attribute.LocalName;
									switch (localName)
									{
									case "b":
										modRunProp.Bold = defaultRunProperties.Bold;
										// continue moves on to the next attribute; attribute names
										// not listed fall through the switch and are ignored.
										continue;
									case "i":
										modRunProp.Itali = defaultRunProperties.Italic;
										continue;
									case "sz":
										// Size here is plain points: sz="1800" gives 1800 / 100 =
										// 18, unlike the scaling used in ChartTextHelper.
										modRunProp.Size = (float)defaultRunProperties.FontSize / 100f;
										continue;
									case "spc":
										modRunProp.SpcFirstLastPara = defaultRunProperties.Spacing;
										continue;
									case "u":
										modRunProp.Underlin = defaultRunProperties.Underline;
										continue;
									case "kern":
										modRunProp.Kern = defaultRunProperties.Kerning;
										continue;
									case "strike":
										modRunProp.Strike = defaultRunProperties.Strike;
										continue;
									case "baseline":
										modRunProp.Baseline = defaultRunProperties.Baseline;
										continue;
									}
								}
							}
						}
					}
				}
			}
		}
		return modRunProp;
	}
}
