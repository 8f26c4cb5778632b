using System.Collections.Generic;
using ZallaRen.DataSeries.FormulaLanguage;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.SeriesList
{
	/// <summary>
	/// Provide a list item channel properties abstraction.
	/// </summary>
	public interface IListChannelProperties
    {
        /// <summary>
        /// Gets or sets the key value of the list channel.
        /// </summary>
        ListKeyValue KeyValue { get; }

        /// <summary>
        /// Gets or sets the expression of the list channel.
        /// </summary>
        string ActualExpression { get; } 

        /// <summary>
        /// Gets or sets the expression of the list channel.
        /// </summary>
        string Expression { get; }
        
        /// <summary>
        /// Description (FLP).
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Gets or sets the error of this entry.
        /// </summary>
        string ExpressionError { get; set; }

        /// <summary>
        /// Gets or sets the actual identifier (expression or series) of this entry.
        /// </summary>
        ItemIdentifier ActualIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the macro arguments in the expression.
        /// </summary>
        List<ItemIdentifier> MacroArguments { get; }

        /// <summary>
        /// Error found for the key value, kept apart from ExpressionError.
        /// </summary>
        string KeyError { get; }

        /// <summary>
        /// Description from series (DES).
        /// </summary>
        string ActualKeyDescription { get; set; }

        /// <summary>
        /// Gets the error message.
        /// </summary>
        string ErrorMessage { get; }
        
        /// <summary>
        /// The entry will be paused or discontinued from calculation.
        /// <para>It can still be reactivated back into calculation.</para>
        /// </summary>
        bool IsDiscontinued { get; set; }
    }
}
