using System.Collections.Generic;

namespace ZallaRen.Common.Entities
{
    /// <summary>
    /// What an <c>IClipboardToObservationTransformer</c> makes of the clipboard's data for the
    /// series editor: the observations of each pasted row, one per cell, in the clipboard's order.
    /// </summary>
    public sealed class ClipboardTransformationResult
    {
        public ClipboardTransformationResult(IReadOnlyList<IReadOnlyList<ObservationValue>> rows)
        {
            Rows = rows;
        }

        public IReadOnlyList<IReadOnlyList<ObservationValue>> Rows { get; }
    }
}
