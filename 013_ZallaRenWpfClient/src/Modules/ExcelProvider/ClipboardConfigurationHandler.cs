using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZallaRen.Analytics.Providers.Excel;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Modules.ExcelProvider
{
	/// <summary>
	/// Reads the range that Excel put on the clipboard (its "Link" format: application, workbook
	/// and sheet, then the cells in R1C1 form with the letters of the Excel language, set through
	/// <see cref="RowLetter"/> and <see cref="ColumnLetter"/>).
	/// </summary>
	public sealed class ClipboardConfigurationHandler : IClipboardConfigurationHandler
	{
		private const string LinkFormat = "Link";

		private readonly IClipboardAccessor m_clipboardAccessor;
		private readonly IR1C1Translator m_translator;

		public ClipboardConfigurationHandler(IClipboardAccessor clipboardAccessor, IR1C1Translator translator)
		{
			m_clipboardAccessor = clipboardAccessor;
			m_translator = translator;
		}

		public string ColumnLetter { get; set; } = "C";

		public string RowLetter { get; set; } = "R";

		public bool GetExcelConfiguration(ExcelSeriesDefinition definition)
		{
			var link = ReadLink();
			var range = link == null ? null : CreateRange(link.Value.Sheet, link.Value.Item, true);
			if (range == null)
				return false;

			definition.Path = link!.Value.Workbook;
			definition.DataRange = range;
			return true;
		}

		public IReadOnlyCollection<ExcelDataRange> GetExcelCopyRanges(bool includeGlobalRanges = true)
		{
			var link = ReadLink();
			var range = link == null ? null : CreateRange(link.Value.Sheet, link.Value.Item, includeGlobalRanges);
			return range == null ? Array.Empty<ExcelDataRange>() : new[] { range };
		}

		/// <summary>
		/// The cells as an area ("R1C1:R5C2"), as whole columns ("C1:C2"), or else a name.
		/// </summary>
		private ExcelDataRange? CreateRange(string sheet, string item, bool includeGlobalRanges)
		{
			string[] corners = item.Split(':');
			var from = m_translator.Translate(corners[0], RowLetter, ColumnLetter);
			var to = m_translator.Translate(corners[corners.Length - 1], RowLetter, ColumnLetter);

			if (from.Success && to.Success)
			{
				if (from.Row > 0 && to.Row > 0)
					return new ExcelAreaRange(sheet, from.Column, from.Row, to.Column, to.Row);

				return new ExcelColumnRange(sheet, from.Column, to.Column);
			}

			if (from.Row > 0 || corners.Length > 1)
				return null; // whole rows

			return includeGlobalRanges ? new ExcelGlobalNamedRange(item) : null;
		}

		/// <summary>
		/// "Excel\0C:\dir\[Book.xlsx]Sheet1\0R1C1:R5C2\0\0"; null when Excel put no range there.
		/// </summary>
		private (string Workbook, string Sheet, string Item)? ReadLink()
		{
			var dataObject = m_clipboardAccessor.GetClipboardDataObject(true);
			if (dataObject == null || !dataObject.GetDataPresent(LinkFormat))
				return null;

			string? text = dataObject.GetData(LinkFormat) switch
			{
				MemoryStream stream => Encoding.Latin1.GetString(stream.ToArray()),
				string value => value,
				_ => null,
			};

			return text == null ? null : ParseLink(text);
		}

		private static (string Workbook, string Sheet, string Item)? ParseLink(string text)
		{
			string[] parts = text.Split('\0');
			if (parts.Length < 3 || string.IsNullOrEmpty(parts[1]) || string.IsNullOrEmpty(parts[2]))
				return null;

			string topic = parts[1];
			int open = topic.IndexOf('[');
			int close = topic.IndexOf(']');
			if (open < 0 || close < open)
				return (topic, string.Empty, parts[2]);

			string workbook = topic.Substring(0, open) + topic.Substring(open + 1, close - open - 1);
			return (workbook, topic.Substring(close + 1), parts[2]);
		}
	}
}
