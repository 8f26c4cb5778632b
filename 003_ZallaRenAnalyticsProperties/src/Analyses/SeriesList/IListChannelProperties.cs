using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
    /// <summary>
    /// Properties of one item in a list channel, as resolved from its key and data expressions.
    /// </summary>
    public interface IListChannelProperties
    {
        ListKeyValue KeyValue { get; }

        /// <summary>
        /// The expression after resolution, which can differ from the Expression the user entered.
        /// </summary>
        string ActualExpression { get; }

        string Expression { get; }

        string Description { get; set; }

        string ExpressionError { get; set; }

        /// <summary>
        /// Series the item resolved to.
        /// </summary>
        ItemIdentifier ActualIdentifier { get; set; }

        /// <summary>
        /// Arguments used when the expression is a macro.
        /// </summary>
        List<ItemIdentifier> MacroArguments { get; }

        /// <summary>
        /// Key value or keyError string that is displayed in the UI. If there was an error in the key expression this contains the error string.
        /// </summary>
        string KeyError { get; }

        string ActualKeyDescription { get; set; }

        /// <summary>
        /// Same description as ActualKeyDescription, with its title metadata kept.
        /// </summary>
        TitleWithMetadata ActualKeyDescriptionAsTitleWithMetadata { get; }

        string ErrorMessage { get; }

        /// <summary>
        /// Set when the item's series is discontinued.
        /// </summary>
        bool IsDiscontinued { get; set; }

    }
}
