/*
 * Pairs the channel being dragged with the channels selected at that moment; both are set once in
 * the constructor and neither is checked for null.
 */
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
