/*
 * Editable list channel row that can begin as a blank "new item" placeholder. Setting the first
 * non-empty expression or key turns it into a real channel. That step places it after the owner's
 * existing channels inside one undo transaction. The owner constructor calls Initialize, which the
 * base class needs before any expression or key can be set.
 */
using System;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents.Lists
{
    public class ListChannelViewProperties : ListChannelViewPropertiesBase
    {
        public ListChannelViewProperties()
        {
            Observe(nameof(Key), () => OnPropertyChanged(nameof(VisibleKey)));
        }

        public ListChannelViewProperties(IListChannelsOwner owner)
            : this()
        {
            Initialize(owner);
        }

        public string VisibleExpression
        {
            get => Expression ?? DefaultExpression;
            // Goes through SeriesExpression rather than Expression, so new-item handling and key
            // derivation apply.
            set => SeriesExpression = value == DefaultExpression ? null : value;
        }

        public override string SeriesExpression
        {
            get => Expression;
            set
            {
                // A blank entry on a placeholder row is ignored, so the row stays new and is not
                // appended.
                if (IsNewItem && string.IsNullOrEmpty(value))
                    return;

                // The key is derived from the expression only while the row is new or has no key;
                // an existing key is never overwritten.
                if (IsNewItem || string.IsNullOrEmpty(Key))
                    SetExpressionAndKey(value);
                else
                    Expression = value;
            }
        }

        public string VisibleKey
        {
            get => Key;
            set
            {
                // The first non-empty key on a new row gives it the index Owner.Channels.Count, so
                // with three channels it becomes index 3; the undo commit comes before IsNewItem
                // is cleared.
                if (IsNewItem && !string.IsNullOrEmpty(value))
                {
                    using (var undo = Owner.BeginUndoTransaction(string.Empty))
                    {
                        Index = Owner.Channels.Count;
                        Key = value;
                        undo.Commit();
                        IsNewItem = false;
                    }
                }
                else
                    Key = value;
            }
        }
    }
}
