/*
 * Renders a chart title string into a PNG sized from the title's font size, drawn at the origin in
 * black with the fixed font name, bold, italic and underlined. It writes the image as title.png
 * under Excel\img in the application base directory, creating that folder when needed.
 */
using DocumentFormat.OpenXml.Packaging;
using static Cylerel.Excel.Plus.xChart.ExcelStyle;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Cylerel.Excel.Plus.xChart
{
	public class ToChart
	{
		public static Brush brush = new SolidBrush(Color.Black);

		public static Graphics graphics;

		public string DrawChart(string title, ChartPart cpChart)
		{
			ModRunProp modRunProp = ChartTitleReader.ReadTitleRunProperties(new ModRunProp(), cpChart);
			// Size 12 and a 5-character title give 12 * 5 * 1.4 = 84 by Convert.ToInt32(12 * 1.46
			// = 17.52) = 18 pixels; a size of 0 falls back to 14.
			using (Bitmap bitmap = new Bitmap(Convert.ToInt32((modRunProp.Size * title.Length == 0f ? 14 * title.Length * 1.4 : modRunProp.Size * title.Length) * 1.4), Convert.ToInt32(modRunProp.Size == 0f ? 14 * 1.4 : modRunProp.Size * 1.46)))
			using (graphics = Graphics.FromImage(bitmap))
			{
				FontStyle fontStyle = FontStyle.Bold | FontStyle.Italic | FontStyle.Underline;
				using (Font font = new Font("宋体", (modRunProp.Size == 0f) ? 14f : modRunProp.Size, fontStyle))
				{
					graphics.DrawString(title, font, brush, new PointF(0f, 0f));
				}
				string imgDir = AppDomain.CurrentDomain.BaseDirectory + "\\Excel\\img\\";
				if (!Directory.Exists(imgDir))
				{
					Directory.CreateDirectory(imgDir);
				}
				bitmap.Save(imgDir + "title.png", ImageFormat.Png);
			}
			return "";
		}
	}
}
