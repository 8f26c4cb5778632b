/*
 * Implements the output channel interface as an empty placeholder: IsBlank reports true and each
 * other readable member yields its type's default value.
 */
using Belnetor.Excel.Core.EmbeddedDataStore.OutputFormatters;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.Common.Entities;

using System;

namespace Belnetor.Excel.Core.EmbeddedDataStore
{
     public sealed class BlankExcelOutputChannel : IExcelOutputChannel
    {
        bool IExcelOutputChannel.IsBlank => true;

        Series IExcelOutputChannel.Series
        {
            get => default;
            // Assigning a series is rejected with InvalidOperationException, so a blank channel
            // never holds data.
            set => throw new InvalidOperationException();
        }

        string IExcelOutputChannel.ListId => default;

        ReadOnlyListChannelCalculationResult IExcelOutputChannel.List => default;

        string IExcelOutputChannel.ErrorMessage => default;

        string IExcelOutputChannel.Id => default;

        string IExcelOutputChannel.Description => default;

        MetaAttributeCollection IExcelOutputChannel.MetaAttributes => default;
    }
}
