namespace ZallaRen.Analytics.Providers.Excel
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;

    /// <summary>
    /// This class reads Lotus 1-2-3 DIF format file.
    /// </summary>
    public sealed class DifReader : IDisposable
    {
        /// <summary>
        /// The text reader.
        /// </summary>
        private readonly Stream m_stream;

        /// <summary>
        /// Initializes a new instance of the <see cref="DifReader"/> class for a given text reader.
        /// </summary>
        /// <param name="stream">The text reader.</param>
        public DifReader(Stream stream)
        {
            this.m_stream = stream ?? throw new ArgumentNullException("stream");
        }

        /// <summary>
        /// Gets the first row of data.
        /// </summary>
        public IList<string> FirstRow
        {
            get; 
            private set;
        }

        /// <summary>
        /// Gets the number of fields.
        /// </summary>
        public int FieldCount
        {
            get; 
            private set;
        }

        /// <summary>
        /// Reads the first row of the data.
        /// </summary>
        /// <returns>True if read successfully, false otherwise.</returns>
        public bool ReadFirstRow()
        {
            // Disposing the StreamReader also closes the wrapped stream, so this method can only
            // be called once per reader.
            using (var reader = new StreamReader(this.m_stream))
            {
                string text;
                do
                {
                    text = reader.ReadLine();
                    if (text == null)
                    {
                        // reach the end of stream, but stil no valid DIF format found.
                        return false;
                    }

                    // The TUPLES header is followed by a line whose second comma-separated part is
                    // the field count; it must come before BOT or FieldCount stays 0.
                    if (string.Equals(text, "TUPLES", StringComparison.Ordinal))
                    {
                        var rows = reader.ReadLine();

                        if (rows == null)
                        {
                            // reach the end of stream, but stil no valid DIF format found.
                            return false;
                        }

                        // This throws if the line has no comma or the value is not an integer.
                        this.FieldCount = int.Parse(rows.Split(',')[1], CultureInfo.InvariantCulture);
                    }
                }
                while (!string.Equals(text, "BOT", StringComparison.Ordinal));

                // The first data row is read as FieldCount pairs of lines; the field text is the
                // second line of a string value (type 1), else the second part of the first line.
                this.FirstRow = new string[this.FieldCount];
                for (var i = 0; i < this.FieldCount; i++)
                {
                    var fieldName = reader.ReadLine();
                    if (fieldName == null)
                    {
                        // On a short file the remaining entries are left null and the method still
                        // returns true.
                        break;
                    }

                    var fields = fieldName.Split(',');
                    var second = reader.ReadLine();  // read the second string
                    this.FirstRow[i] = string.Equals(fields[0], "1", StringComparison.Ordinal) ? second?.Trim('"') : fields[1];
                }
            }

            return true;
        }

        /// <summary>
        /// Performs Dispose action.
        /// </summary>
        public void Dispose()
        {
            this.m_stream.Close();
            this.m_stream.Dispose();
        }
    }
}
