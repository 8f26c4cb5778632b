using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using ZallaRen;
using ZallaRen.Browse;
using ZallaRen.Common;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.Common;
using ZallaRen.Common.Utilities;
using ZallaRen.Common.Extensions;

namespace Belnetor.MainApp.Documents
{
    public static class ExpressionCopyHelper
    {
        /// <summary>
        /// Puts rows on the clipboard in two forms: the private ExpressionCopyData holding each
        /// row's Item1, and tab-separated text.
        /// </summary>
        public static void SetExpressions(ICollection<Tuple<string, string>> rows, IErrorSink errorSink)
        {
            var dataObject = new DataObject();
            var names = rows.Select(r => r.Item1).ToArray();
            dataObject.SetData(new ExpressionCopyData(names));
            // The name column is written only if at least one name is non-blank, and then for
            // every row, so columns stay aligned. For example ("GDP","a+b"),(null,"c") gives
            // "GDP\ta+b", then "\tc".
            var showNames = names.Any(r => !string.IsNullOrWhiteSpace(r));
            var sb = new StringBuilder();
            foreach (var row in rows)
            {
                var expression = row.Item2;
                if (showNames)
                {
                    var name = row.Item1 ?? string.Empty;
                    // Line breaks inside a name become spaces so each row stays on one text line.
                    name = name.Replace("\r\n", " ").Replace("\n", " ");

                    sb.Append(name).Append("\t");
                }

                sb.Append(expression);
                sb.AppendLine();
            }

            dataObject.SetText(sb.ToString());
            ClipboardUtilities.SetClipboardDataObject(dataObject, errorSink);
        }

        /// <summary>
        /// isExpression is true only when the private format is present, and then each row holds
        /// exactly one string. A missing or empty clipboard gives an empty collection.
        /// </summary>
        public static IReadOnlyCollection<string[]> GetExpressions(IClipboardAccessor clipboardAccessor, out bool isExpression)
        {
            isExpression = false;

            var data = clipboardAccessor.GetClipboardDataObject();
            if (data == null)
            {
                return Array.Empty<string[]>();
            }

            if (data.GetDataPresent(typeof(ExpressionCopyData)))
            {
                isExpression = true;
                var expressionData = data.GetData<ExpressionCopyData>();
                if (expressionData == null)
                {
                    return Array.Empty<string[]>();
                }

                return expressionData.Expressions.Select(x => new[] { x }).ToList();
            }

            var isSeriesListContainingDates = false;
            string contents;
            // In this format, column 1 is dropped and columns 0 and 2 are kept. For example
            // "a\tb\tc\td" gives ["a","c"]. Rows with two or fewer columns are kept whole.
            if (data.GetDataPresent("Garderen.CopyFromSeriesListFormat"))
            {
                contents = (string)data.GetData("Garderen.CopyFromSeriesListFormat");
                isSeriesListContainingDates = true;
            }
            else
            {
                contents = (string)data.GetData(DataFormats.UnicodeText);
            }

            if (contents == null)
            {
                return Array.Empty<string[]>();
            }

            var result = new List<string[]>();
            foreach (var line in contents.SplitAtNewLines())
            {
                if (string.IsNullOrEmpty(line))
                {
                    continue;
                }

                // Trim also strips leading and trailing tabs, so "\tx" yields ["x"], not ["",
                // "x"].
                var parts = line.Trim().Split(StringConstants.TabSeparator);
                if (isSeriesListContainingDates && parts.Length > 2)
                {
                    result.Add(new[] { parts[0], parts[2] });
                }
                else
                {
                    result.Add(parts);
                }
            }

            return result;
        }

        /// <summary>
        /// Must stay serializable so the data object can place it on the clipboard.
        /// </summary>
        [Serializable]
        private sealed class ExpressionCopyData
        {
            private readonly string[] m_expressions;

            public ExpressionCopyData(string[] expressions)
            {
                m_expressions = expressions;
            }

            public ICollection<string> Expressions => m_expressions;
        }
    }
}
