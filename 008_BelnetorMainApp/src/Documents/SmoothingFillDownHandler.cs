/*
 * Fill-down for smoothing method rows. With no selection, every row is a target and the first row
 * that is not a placeholder is the source.
 */
using System.Collections.Generic;
using System.Linq;
using ZallaRen.Analytics.Analyses.Smoothing;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
    public sealed class SmoothingFillDownHandler : FillDownHandler<SmoothingMethodDefinitionViewProperties>
    {
        public SmoothingFillDownHandler(IEnumerable<SmoothingMethodDefinitionViewProperties> items, System.Func<string, ManuscriptViewModelUndoTransaction> transactionProvider)
            : base(items, transactionProvider)
        {
        }

        protected override IEnumerable<SmoothingMethodDefinitionViewProperties> GetValuesForNoSelection(IList<SmoothingMethodDefinitionViewProperties> items, out SmoothingMethodDefinitionViewProperties source)
        {
            // source is null for an empty list or when every row is a placeholder; the returned
            // rows still include the source and the placeholders.
            source = items.FirstOrDefault(a => !a.IsPlaceholder);
            return items;
        }
    }
}
