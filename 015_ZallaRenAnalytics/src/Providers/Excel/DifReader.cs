using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace ZallaRen.Analytics.Providers.Excel
{
    /// <summary>
    ///   Provides read access to a DIF (Data Interchange Format) format stream.
    /// </summary>
    /// <remarks>
    ///   See the specification http://www.cs.sfu.ca/cs/undergrad/CourseMaterials/CMPT106/source/The%20DIF%20File%20200.PDF.
    /// </remarks>
    public sealed class DifReader : IDisposable
    {
        private readonly Stream m_stream;

        /// <summary>
        ///   Initializes a new instance of the <see cref="DifReader" /> class with the specified stream.
        /// </summary>
        public DifReader(Stream stream)
        {
            m_stream = stream ?? throw new ArgumentNullException(nameof(stream));
        }

        /// <summary>
        ///   Gets the value of the first row when <see cref="ReadFirstRow"/> has been called.
        /// </summary>
        public IList<string> FirstRow { get; private set; }

        /// <summary>
        ///   Gets the number of fields in the first row when <see cref="ReadFirstRow"/> has been called.
        /// </summary>
        public int FieldCount { get; private set; }

        /// <summary>
        ///   Reads the first row and its <see cref="FieldCount"/>.
        /// </summary>
        public bool ReadFirstRow()
        {
            // Disposing the reader also closes m_stream, so the first row can be read only once
            // per instance.
            using (var reader = new StreamReader(m_stream))
            {
                string line;
                // Header lines are skipped up to "BOT"; if the stream ends first, the result is
                // false. Without a TUPLES entry FieldCount stays 0, so FirstRow comes out empty
                // but the result is true.
                do
                {
                    line = reader.ReadLine();
                    if (line == null)
                    {
                        return false;
                    }

                    if (line.Equals("TUPLES", StringComparison.Ordinal))
                    {
                        line = reader.ReadLine();
                        if (line == null)
                        {
                            return false;
                        }

                        var keyIfo = line.Split(',');
                        // The line after TUPLES holds the count as its second comma field, e.g.
                        // "0,5" gives 5. A line without a comma or a non-integer count throws.
                        FieldCount = int.Parse(keyIfo[1], CultureInfo.InvariantCulture);
                    }
                }
                while (!line.Equals("BOT", StringComparison.Ordinal));

                FirstRow = new string[FieldCount];

                // Each value takes two lines: "type,value", then a line that holds the text of a
                // string value (type 1) and is otherwise skipped. If the
                // stream ends early, the remaining entries stay null and the result is still true.
                for (var i = 0; i < FieldCount; i++)
                {
                    line = reader.ReadLine();
                    if (line == null)
                        break;

                    var keyAndType = line.Split(',');

                    FirstRow[i] = keyAndType[1];  // Value.

                    var valueLine = reader.ReadLine(); // Text of string values.
                    if (keyAndType[0] == "1" && valueLine != null)
                        FirstRow[i] = valueLine.Trim('"');
                }

                return true;
            }
        }

        #region IDisposable Members

        /// <summary>
        ///   Closes and disposes of any resources managed by this instance.
        /// </summary>
        public void Dispose()
        {
            // The reader owns the stream and closes it here.
            m_stream.Close();
            m_stream.Dispose();
        }

        #endregion
    }
}
