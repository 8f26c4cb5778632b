/*
 * Converts an attribute object into key/value string pairs. Resolve rejects null and handles only
 * a two-dimensional string array. Such an array with fewer than two cells gives an empty array,
 * and any other type gives null. The private Resolve walks the rows, upper-casing the key in
 * column 0 and pairing it with column 1.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using ZallaRen.Collections;
using ZallaRen.Common.Logging;

namespace Belnetor.EViews.Infrastructure
{
    // ReSharper disable once UnusedMember.Global
    public sealed class EViewsAttributeResolver : IEViewsAttributeResolver
    {
        private readonly ILogger m_logger;

        public EViewsAttributeResolver(ILogger logger)
        {
            m_logger = logger;
        }

        Pair<string, string>[] IEViewsAttributeResolver.Resolve(object attributes)
        {
            if (attributes is null)
            {
                throw new ArgumentNullException(nameof(attributes));
            }

            m_logger.LogDebug($"Attempting to resolve attribute object '{attributes}' of type {attributes.GetType()}");

            if (attributes is string[,] pairs)
            {
                if (pairs.Length < 2)
                {
                    return Array.Empty<Pair<string, string>>();
                }

                return Resolve(pairs);
            }

            // Not supported yet...
            return null;
        }

        private static Pair<string, string>[] Resolve(string[,] values)
        {
            // The row count is half the total cell count: a 3-by-2 array has 6 cells, which gives
            // 3 pairs.
            int length = values.Length / 2;
            Pair<string, string>[] pairs = new Pair<string, string>[length];

            for (int i = 0; i < length; i++)
            {
                string left = values[i, 0];

                // A row with a null or empty key leaves its slot in the result at its default
                // value.
                if (!string.IsNullOrEmpty(left))
                {
                    string right = values[i, 1];
                    pairs[i] = Pair.Create(left.ToUpperInvariant(), right);
                }
            }

            return pairs;
        }
    }
}
