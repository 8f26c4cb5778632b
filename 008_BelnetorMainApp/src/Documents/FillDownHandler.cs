/*
 * Wraps the base fill-down operations in undo transactions titled "Fill down of" plus a
 * description. Transactions come from a supplied provider or, with the second constructor, are
 * created on an undo target. The static PerformMethodFillDown picks a source item and target items
 * from a selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents;

public class FillDownHandler<T> : SimpleFillDownHandler<T>
    where T : class
{
    private readonly Func<string, ManuscriptViewModelUndoTransaction> m_transactionProvider;

    public FillDownHandler(IEnumerable<T> channels, Func<string, ManuscriptViewModelUndoTransaction> transactionProvider) : base(channels)
    {
        this.m_transactionProvider = transactionProvider;
    }

    /// <summary>
    /// Uses the parameterless base constructor, so no channel list is passed to the base.
    /// </summary>
    public FillDownHandler(IUndoTransactionTarget transactionTarget)
    {
        this.m_transactionProvider = description => new ManuscriptViewModelUndoTransaction(transactionTarget, description);
    }

    protected override void PerformFillDown(PropertyInfo propertyInfo, DataGridHeaderContainer header, T source, IEnumerable<T> targets)
    {
        // Only a FillDownName without a space gets its own transaction here; a name with a space
        // goes straight to the base implementation.
        if (!header.FillDownName.Contains(' '))
        {
            // Prefers the attribute description. For example, with no attribute and FillDownName
            // "Frequency", the title is "Fill down of Frequency".
            var description = GetPropertyDescription(propertyInfo) ?? header.FillDownName;
            using var transaction = this.m_transactionProvider("Fill down of " + description);
            base.PerformFillDown(propertyInfo, header, source, targets);
            // Committed only after the base has finished. If an exception occurs, the using
            // statement disposes the transaction uncommitted.
            transaction.Commit();
        }
        else
        {
            base.PerformFillDown(propertyInfo, header, source, targets);
        }
    }

    protected override void FillDown(DataGridHeaderContainer header, T source, IEnumerable<T> targets)
    {
        using var transaction = this.m_transactionProvider("Fill down of " + header.FillDownName);
        base.FillDown(header, source, targets);
        transaction.Commit();
    }

    private static string GetPropertyDescription(PropertyInfo sourceProperty)
    {
        // Inherited attributes are not searched, and only the first match is used.
        var propertyAttributes = sourceProperty.GetCustomAttributes(typeof(ManuscriptPropertyAttribute), false);
        if (propertyAttributes.Length == 0)
        {
            return null;
        }
        return ((ManuscriptPropertyAttribute)propertyAttributes[0]).Description;
    }

    /// <summary>
    /// With a single non-null selection B among A,B,C,D, the source is B and the targets are C,D.
    /// Otherwise the source is the first selected item passing selectFunc and the targets are the
    /// whole selection, including the source. An empty selection, or one with no match, returns
    /// null. The SkipWhile search compares by reference, and if the item is absent the targets come
    /// out empty.
    /// </summary>
    public static Tuple<T[], T> PerformMethodFillDown(IEnumerable<T> sourceChannels, T[] selection, Func<T, bool> selectFunc)
    {
        T source;
        T[] targets;
        // If the first selected item is also the last selected item then we use that one
        if (selection is [{ } a])
        {
            source = a;
            targets = sourceChannels.SkipWhile(x => x != source).Skip(1).ToArray();
        }
        else
        {
            source = selection.FirstOrDefault(selectFunc);
            if (source == null)
            {
                return null;
            }

            targets = selection;
        }

        return Tuple.Create(targets, source);
    }
}
