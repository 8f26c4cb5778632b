/*
 * Sort request by property name, with an optional direction and a comparer that may be null, as
 * MaybeNull marks.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace ZallaRen.WpfClient.Utilities
{
    public interface IPropertyNameSortParameter
    {
        string PropertyName { get; }
        ListSortDirection? RequestedDirection { get; }
        [ MaybeNull ]
        IComparer Comparer { get; }
    }
}
