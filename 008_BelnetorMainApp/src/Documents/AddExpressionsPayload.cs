/*
 * Carries entity identifiers for AddExpressionsEvent as a read-only collection, plus a settable
 * Handled flag.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;

namespace Belnetor.MainApp.Documents;

public sealed class AddExpressionsPayload
{
    public AddExpressionsPayload(IEnumerable<IEntityIdentifier> expressions)
    {
        ArgumentNullExceptionEx.ThrowIfNull(expressions, nameof(expressions));
        // Wrapped in ReadOnlyCollection, so calling Add, Remove or Clear through the ICollection
        // property throws NotSupportedException.
        Expressions = new ReadOnlyCollection<IEntityIdentifier>(expressions.AsList());
    }

    public ICollection<IEntityIdentifier> Expressions { get; }

    public bool Handled { get; set; }
}
