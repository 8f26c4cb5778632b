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
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.WpfClient.Controls;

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
        /// Copies the rows of the selected cells (each row once, in the order selected) as
        /// SetExpressions does; a description whose mode is Auto is made again where it is pasted,
        /// so it is not copied. The grid's own copy is cancelled.
        /// </summary>
        public static void SetExpressions<T>(CustomCopyEventArgs args, IErrorSink errorSink, Func<T, string> description, Func<T, string> expression, Func<T, ExpressionDescriptionMode>? mode = null)
        {
            args.Cancel = true;
            var rows = args.Selection.Select(c => c.Item).OfType<T>().Distinct()
                .Select(r => Tuple.Create(mode == null || mode(r) != ExpressionDescriptionMode.Auto ? description(r) : null, expression(r)))
                .ToList();
            if (rows.Count > 0)
                SetExpressions(rows, errorSink);
        }

        public static void SetExpressions(IEnumerable<ExpressionDescription> expressions, IErrorSink errorSink)
        {
            SetExpressions(expressions.Select(e => Tuple.Create(e.Description, e.Expression)).ToList(), errorSink);
        }

        /// <summary>
        /// True when every selected cell is in the column of that name.
        /// </summary>
        public static bool IsOnlyDescriptionColumnSelected(CustomCopyEventArgs args, string descriptionColumn)
        {
            return args.Selection.Count > 0 && args.Selection.All(c => c.Column?.UniqueName == descriptionColumn);
        }

        /// <summary>
        /// The clipboard's rows as expressions with their descriptions: a row of the expression
        /// format or of one column is an expression, a row of two a description and an
        /// expression. With onlyDescription each row's first column is a description and no
        /// expression is read. With descriptionLast a two-column row is an expression and then its
        /// description.
        /// </summary>
        public static IReadOnlyList<ExpressionDescription> GetExpressions(IClipboardAccessor clipboardAccessor, bool descriptionLast, bool onlyDescription)
        {
            return GetExpressions(clipboardAccessor, out var isExpression).Select(parts =>
                onlyDescription ? new ExpressionDescription(null, parts[0], isExpression)
                : parts.Length < 2 ? new ExpressionDescription(parts[0], null, isExpression)
                : descriptionLast ? new ExpressionDescription(parts[0], parts[1], isExpression)
                : new ExpressionDescription(parts[1], parts[0], isExpression)).ToList();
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
