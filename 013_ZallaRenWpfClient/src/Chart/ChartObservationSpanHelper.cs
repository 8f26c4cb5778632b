/*
 * Reads an inclusive range of observations, slicing the collection's contiguous span when it
 * covers the whole range, or else falling back to the collection's indexer for each value.
 */
using ZallaRen.Common.Entities;
using System;

namespace ZallaRen.WpfClient.Chart
{
    internal static class ChartObservationSpanHelper
    {
        public static bool TryGetWindow(
            ObservationValueCollection observations,
            int startIndex,
            int endIndex,
            out ReadOnlySpan<ObservationValue> window)
        {
            // Both ends are inclusive, so start 10 and end 14 give 5.
            int count = endIndex - startIndex + 1;
            if (count <= 0)
            {
                window = default;
                return false;
            }

            if (observations.TryGetSpan(out ReadOnlySpan<ObservationValue> span))
            {
                // Span position 0 holds the observation at the collection's StartIndex.
                int relStart = startIndex - observations.StartIndex;
                // With StartIndex 8 and start 10, relStart is 2; a 6-long span leaves 4, so a
                // count of 5 fails.
                if (relStart >= 0 && count <= span.Length - relStart)
                {
                    window = span.Slice(relStart, count);
                    return true;
                }
            }

            window = default;
            return false;
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static ObservationValue GetValue(
            bool hasWindow,
            ReadOnlySpan<ObservationValue> window,
            ObservationValueCollection observations,
            int index,
            int startIndex)
        {
            // The startIndex passed here must match the one given to TryGetWindow.
            return hasWindow ? window[index - startIndex] : observations[index];
        }
    }
}
