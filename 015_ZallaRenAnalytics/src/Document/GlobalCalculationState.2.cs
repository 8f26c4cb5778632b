using ZallaRen.Common;
using ZallaRen.DataSeries.FormulaLanguage;
using System;
using System.Collections.Generic;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// Contains state used to display information about the global state of calculations, i.e. all calculations.
    /// </summary>
    public class GlobalCalculationState
    {
        /// <summary>
        /// Gets or sets the functions implementation to use for the calculation of document-wide entities.
        /// </summary>
        public IFunctionProvider Functions { get; set; }

        /// <summary>
        /// Gets or sets the source entities defined in the current document, in identifier order.
        /// </summary>
        public IReadOnlyCollection<string> DocumentSourceEntityNames { get; set; }

        /// <summary>
        /// Gets or sets the database entities defined in the current document, in identifier order.
        /// </summary>
        public IReadOnlyCollection<string> DocumentDatabaseEntityNames { get; set; }

        /// <summary>
        /// Gets or sets the name of document, if any.
        /// </summary>
        public string DocumentName { get; set; }

        /// <summary>
        /// Gets or sets the name of the series list target document, if any.
        /// </summary>
        public string SeriesListDocumentName { get; set; }

        /// <summary>
        /// Gets or sets the last data revision date reported by actors evaluating the document.
        /// </summary>
        public DateTime? DocumentLastDataRevision { get; set; }

        /// <summary>
        /// Gets or sets the series provider source mask.
        /// </summary>
        public SeriesProviderSourceMaskFlags SeriesProviderSourceMask { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the copy function is disabled for Talrotro series values.
        /// </summary>
        public bool TalrotroDisableCopy { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the functions used that are not implemented by the document. May be an inclomplete list.
        /// </summary>
        public IReadOnlyCollection<(FunctionDefinition Definition, string Title)> MissingFunctions { get; set; }
    }
}
