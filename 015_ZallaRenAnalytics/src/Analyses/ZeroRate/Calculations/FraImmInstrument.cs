#region

using ZallaRen.Common.Entities;

#endregion

namespace ZallaRen.Analytics.Analyses.ZeroRate.Calculations
{
    /// <summary>Represents a FRA or IMM instrument</summary>
    public sealed class FraImmInstrument
    {
        /// <summary>Creates a new FraImmInstrument</summary>
        /// <param name="values">The values of the instrument</param>
        /// <param name="position">
        ///     The position of the instrument relative to the first imm date from the current position of a
        ///     collection
        /// </param>
        /// <param name="tradeDayOffset">Trade day offset for the underlying security.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">The value of <paramref name="position" /> is less than 1</exception>
        public FraImmInstrument(ObservationValueCollection values, int position, int tradeDayOffset)
        {
            // Position 1 is the first IMM period; zero or negative values would make
            // NextImmDate(Position - 1) step backward or not at all.
            if (position < 1)
                throw new System.ArgumentOutOfRangeException(nameof(position), position,
                    "The position of an FRA instrument must be 1 or larger");

            Values = values;
            Position = position;
            TradeDayOffset = tradeDayOffset;
        }

        /// <summary>The values of the instrument</summary>
        public ObservationValueCollection Values { get; }

        /// <summary>
        ///     The position of the instrument relative to the first imm date from the current position of a
        ///     collection
        /// </summary>
        public int Position { get; }

        /// <summary>
        ///     Trade day offset for the underlying security.
        /// </summary>
        public int TradeDayOffset { get; }
    }
}
