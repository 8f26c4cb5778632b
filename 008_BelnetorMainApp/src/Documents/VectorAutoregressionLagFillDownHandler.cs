/*
 * Narrows fill-down over lag channel rows to the rows whose IsVariable is true, so rows with
 * IsVariable false are never offered as a source or a target. Both overrides filter the candidate
 * list before any values are handed out. With no selection, the first such row becomes the source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZallaRen.AnalyticsProperties.Analyses.VectorAutoregression;

namespace Belnetor.MainApp.Documents
{
    public sealed class VectorAutoregressionLagFillDownHandler:FillDownHandler<VectorAutoregressionLagChannelViewProperties> {
        public VectorAutoregressionLagFillDownHandler( ZallaRen.WpfClient.ViewModels.IUndoTransactionTarget transactionTarget ) : base( transactionTarget ) { }

        protected override IEnumerable<VectorAutoregressionLagChannelViewProperties> GetValuesForNoSelection( IList<VectorAutoregressionLagChannelViewProperties> items, out VectorAutoregressionLagChannelViewProperties source ) {
            var eligibleItems = items.Where( a => a.IsVariable ).ToArray();
            source = eligibleItems.FirstOrDefault();
            return eligibleItems;
        }

        protected override IEnumerable<VectorAutoregressionLagChannelViewProperties> GetValuesForOneSelectedItem( IList<VectorAutoregressionLagChannelViewProperties> items, VectorAutoregressionLagChannelViewProperties source ) {
            if(!source.IsVariable ) {
                // A selected source with IsVariable false gives the base an empty list and a null
                // source instead of the real rows, so no row is offered for filling from it.
                return base.GetValuesForOneSelectedItem( Array.Empty<VectorAutoregressionLagChannelViewProperties>(),null );
            }
            return base.GetValuesForOneSelectedItem( items.Where( x=>x.IsVariable ).ToList(),source );
        }
    }
}
