/*
 * Pairs one dragged channel with a read-only list of selected channels; both are fixed at
 * construction, and neither is checked for null nor for the dragged channel being in the list.
 */
using ZallaRen.AnalyticsProperties.Analyses.Scalar2;
using System.Collections.Generic;

namespace Belnetor.MainApp.Documents.Scalar2
{
    public sealed class Scalar2DraggedSelection
    {
        public Scalar2DraggedSelection(Scalar2ChannelViewProperties draggedChannel, IReadOnlyList<Scalar2ChannelViewProperties> selection)
        {
            DraggedChannel = draggedChannel;
            Selection = selection;
        }

        public Scalar2ChannelViewProperties DraggedChannel { get; }

        public IReadOnlyList<Scalar2ChannelViewProperties> Selection { get; }
    }
}
