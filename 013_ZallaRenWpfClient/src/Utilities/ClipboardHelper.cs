using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;

namespace ZallaRen.WpfClient.Utilities
{
	/// <summary>
	/// Reads the text that a spreadsheet puts on the clipboard: rows end with a line break, cells
	/// are split by tabs, and a cell in double quotes may hold tabs, line breaks and doubled
	/// quotes.
	/// </summary>
	public static class ClipboardHelper
	{
		/// <summary>
		/// Returns the non-empty rows of the clipboard's text, or null when it holds no text.
		/// </summary>
		public static IList<IList<string>>? ParseClipboardData(IClipboardAccessor clipboardAccessor)
		{
			var dataObject = clipboardAccessor.GetClipboardDataObject(true);
			if (dataObject?.GetData(DataFormats.UnicodeText) is not string text)
			{
				return null;
			}

			var rows = new List<IList<string>>();
			ParseTextFormat(text, row =>
			{
				if (row.Exists(cell => cell.Length > 0))
				{
					rows.Add(row);
				}
			});
			return rows;
		}

		/// <summary>
		/// Hands each row, empty ones included, to <paramref name="onRow"/>; the line break after
		/// the last row starts no further row.
		/// </summary>
		public static void ParseTextFormat(string text, Action<List<string>> onRow)
		{
			var row = new List<string>();
			var cell = new StringBuilder();
			var i = 0;
			while (i < text.Length)
			{
				var c = text[i];
				if (c == '"' && cell.Length == 0)
				{
					// A quoted cell runs to the quote that is not doubled.
					i++;
					while (i < text.Length)
					{
						if (text[i] == '"')
						{
							if (i + 1 < text.Length && text[i + 1] == '"')
							{
								cell.Append('"');
								i += 2;
								continue;
							}
							i++;
							break;
						}
						cell.Append(text[i++]);
					}
					continue;
				}

				if (c == '\t')
				{
					row.Add(cell.ToString());
					cell.Clear();
				}
				else if (c == '\r' || c == '\n')
				{
					if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
					{
						i++;
					}
					row.Add(cell.ToString());
					cell.Clear();
					onRow(row);
					row = new List<string>();
				}
				else
				{
					cell.Append(c);
				}
				i++;
			}

			if (cell.Length > 0 || row.Count > 0)
			{
				row.Add(cell.ToString());
				onRow(row);
			}
		}
	}
}
