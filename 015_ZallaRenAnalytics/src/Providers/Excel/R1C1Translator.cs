/*
 * Converts spreadsheet cell references between number and letter forms. Translate builds a regex
 * from the caller's row and column markers, reads the numbers after them, and derives the column
 * letters. TranslateFromR1C1 splits a trailing digit run (the row) from the characters before it
 * (the column) and turns those characters into a 1-based column number. Two private helpers run
 * bijective base-26 conversions with no zero digit, in opposite directions. Results come back as a
 * TranslationResult whose Success rule depends on the constructor used.
 */
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

using ZallaRen.Common.Logging;

namespace ZallaRen.Analytics.Providers.Excel
{
    /// <summary>
    /// Translates symbolic letters into R1C1 notations
    /// </summary>
    public sealed class R1C1Translator : IR1C1Translator
    {
        #region Fields
        private readonly ILogger m_logger;
        #endregion // Fields


        private sealed class TranslationResult : IR1C1TranslationResult
        {
            public TranslationResult(string column, int row, int columnNumber)
            {
                Row = row;
                // On failure Column stays null and ColumnNumber keeps its default of 0, while Row
                // is still set.
                Success = !String.IsNullOrEmpty(column);
                if (Success)
                {
                    Column = column;
                    ColumnNumber = columnNumber;
                }
            }

            public TranslationResult(int row, int columnNumber)
            {
                Row = row;
                ColumnNumber = columnNumber;
                // -1 is the failure marker used by callers, so both parts must be non-negative for
                // success.
                Success = row > -1 && columnNumber > -1;
            }

            /// <summary>
            /// Gets the column's symbolic letter(s)
            /// </summary>
            public string Column { get; }

            /// <summary>
            /// Gets the column's number as a positioned column
            /// </summary>
            public int ColumnNumber { get; }

            /// <summary>
            /// Gets the row number where 1 is the first row
            /// </summary>
            public int Row { get; }

            /// <summary>
            /// Gets a value indicating if the translation succeeded
            /// </summary>
            public bool Success { get; }
        }

        #region Public Constructors
        /// <summary>
        /// Creates a new instance of <see cref="R1C1Translator"/>
        /// </summary>
        /// <param name="logger">The <see cref="ILogger"/> to use in this translator</param>
        public R1C1Translator(ILogger logger)
        {
            m_logger = logger;
        }
        #endregion // Public Constructors

        #region IR1C1Translator Members
        IR1C1TranslationResult IR1C1Translator.Translate(string value, string rowLetter, string columnLetter)
        {
            rowLetter.ThrowIfNull(nameof(rowLetter));
            columnLetter.ThrowIfNull(nameof(columnLetter));
            value.ThrowIfNull(nameof(value));

            if (m_logger.IsDebugEnabled)
            {
                m_logger.LogDebug($"Translating value='{value}' with recommended rowLetter={rowLetter} and columnLetter={columnLetter}");
            }

            // The markers are inserted without escaping, so they act as regex syntax. Both parts
            // are optional, so the pattern can match an empty string. With markers "R" and "C",
            // "R3C28" gives row 3 and column 28. "xR3C28" matches empty at index 0, which leaves
            // both values at -1.
            var regexp = "(" + rowLetter + @"(?<Row>\d+)){0,1}(" + columnLetter + @"(?<Column>\d+)){0,1}";

            string column = null;

            int columnNumber = -1,
                row = -1;

            var result = Regex.Match(value, regexp, RegexOptions.ExplicitCapture | RegexOptions.Singleline | RegexOptions.CultureInvariant);
            if (result.Success)
            {
                row = GetValue(result.Groups["Row"]);
                columnNumber = GetValue(result.Groups["Column"]);
                // A missing column gives -1, which maps to an empty string, so the result reports
                // Success false.
                column = GetColumnLettersFromColumnPosition(columnNumber);
            }

            return new TranslationResult(column, row, columnNumber);
        }
        #endregion // IR1C1Translator Members


        /// <summary>
        /// Gets the base26 letter mapping of a column
        /// </summary>
        public static string GetColumnLettersFromColumnPosition(int columnPosition)
        {
            // 65 is the code of 'A'.
            const char AStart = (char)(65);

            string result = string.Empty;
            if (columnPosition > 0)
            {
                // The remainder 0 stands for 'Z'. Decrementing before dividing removes that
                // digit's carry. For 28: 28%26=2 gives 'B', 28/26=1 gives 'A', so the result is
                // "AB". For 52: the remainder is 0, so 'Z' and 51/26=1 give "AZ". Zero or a
                // negative number gives an empty string.
                while (columnPosition > 26)
                {
                    int part = columnPosition % 26;
                    if (part == 0)
                    {
                        part = 26;
                        columnPosition--;
                    }

                    result = ((char)(AStart + part - 1)).ToString() + result;
                    columnPosition /= 26;
                }

                result = ((char)(AStart + columnPosition - 1)).ToString() + result;
            }

            return result;
        }

        /// <summary>
        /// Translates a quasi R1C1 notation into the column/row format used in <see cref="R1C1Translator"/>.<br/>
        /// </summary>
        /// <param name="input">The quasi R1C1 notation to translate. For example R1C1 would be translated to column==1,row==1</param>
        /// <returns>The translated result as an <see cref="IR1C1TranslationResult">translation result</see></returns>
        public static IR1C1TranslationResult TranslateFromR1C1(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return new TranslationResult(-1, -1);
            }

            // Trimming makes whitespace-only input fail the same way as empty input.
            input = input.Trim();

            if (input.Length == 0)
            {
                return new TranslationResult(-1, -1);
            }

            var rowInput = new StringBuilder();
            var columnInput = new StringBuilder();

            var value = input.ToUpperInvariant();
            bool beginsAsLetter = false;
            // The scan runs right to left. Digits go to the row until the first non-digit, and
            // everything before that goes to the column, digits included. For example, "A1B2"
            // gives row "2" and column "A1B".
            for (int i = value.Length - 1; i > -1; i--)
            {
                char c = value[i];
                if (!beginsAsLetter && char.IsNumber(c))
                {
                    rowInput.Insert(0, c);
                    continue;
                }

                beginsAsLetter = true;
                columnInput.Insert(0, c);
            }

            // With no trailing digits the row text is empty and parsing fails, so both parts come
            // back as -1.
            if (!int.TryParse(rowInput.ToString(), NumberStyles.Integer, CultureInfo.CurrentCulture, out int row))
            {
                return new TranslationResult(-1, -1);
            }

            // Input with only digits gives column -1 while the row is kept, so Success is false.
            var columnNumber = GetColumnNumber(columnInput.ToString());
            return new TranslationResult(row, columnNumber);
        }

        private static int GetColumnNumber(string columnLetters)
        {
            if (string.IsNullOrEmpty(columnLetters))
            {
                return -1;
            }

            int number = 0;
            int multi = 1;
            for (int i = columnLetters.Length - 1; i > -1; i--)
            {
                // Each character counts its offset from 'A' plus one. For "AB": B gives 2×1 and A
                // gives 1×26, so the total is 28. Characters are not checked to be letters.
                number += ((columnLetters[i] - 65) + 1) * multi;
                multi *= 26;
            }
            return number;
        }

        private static int GetValue(Group group)
        {
            // A missing group or a value that does not parse as an int, for example too many
            // digits, gives -1.
            if (group.Success && int.TryParse(@group.Value, out int value))
            {
                return value;
            }
            return -1;
        }
    }
}
