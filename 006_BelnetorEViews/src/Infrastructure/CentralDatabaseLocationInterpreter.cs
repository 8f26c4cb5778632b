/*
 * Maps a requested central database location onto a known location that can be written to.
 * TryInterpretLocation trims the request. It then compares it, ignoring case, with "mb:" plus each
 * definition's name from the injected definition source, in collection order. The first match
 * decides the outcome: a read-only definition gives false, and any other gives back the prefixed
 * form. For example, " MB:Sales " matches a definition named "Sales" and returns "mb:Sales".
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using ZallaRen.Analytics.Providers.CentralDatabase;
using ZallaRen.Common;
using ZallaRen.Common.Logging;

// ReSharper disable once CheckNamespace
namespace Belnetor.EViews.Infrastructure
{
    public class CentralDatabaseLocationInterpreter : ICentralDatabaseLocationInterpreter
    {
        private readonly ILogger m_logger;
        private readonly ICentralDatabaseDefinitionCollectionSource m_definitionCollectionSource;

        public CentralDatabaseLocationInterpreter(ILogger logger, ICentralDatabaseDefinitionCollectionSource definitionCollectionSource)
        {
            m_logger = logger;
            m_definitionCollectionSource = definitionCollectionSource;
        }

        bool ICentralDatabaseLocationInterpreter.TryInterpretLocation(string requested, out string actual)
        {
            ArgumentNullExceptionEx.ThrowIfNull(requested, nameof(requested));
            // Every false return leaves actual null, including the case where the first match is
            // read-only.
            actual = null;
            m_logger.LogDebug($"Request to interpret cdb location '{requested}'");
            string trimmedRequest = requested.Trim();
            foreach (CentralDatabaseDefinition definition in m_definitionCollectionSource.Collection)
            {
                string prefixed = string.Format(CultureInfo.InvariantCulture, "mb:{0}", definition.Name);
                if (string.Compare(prefixed, trimmedRequest, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    if (definition.IsReadOnly)
                    {
                        // Cannot export to ReadOnly cdb.
                        return false;
                    }

                    // The result uses the lower-case prefix and the definition's own name casing,
                    // not the caller's text.
                    actual = prefixed;
                    return true;
                }
            }

            return false;
        }
    }
}
