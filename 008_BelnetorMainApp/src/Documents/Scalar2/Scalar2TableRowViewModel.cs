/*
 * Represents one labelled table row for binding: the indexer asks the supplied lookup for the cell
 * at a column and this row's key, and pinning passes through to the current label.
 */
using System;
using ZallaRen.AnalyticsProperties;

namespace Belnetor.MainApp.Documents.Scalar2;

public class Scalar2TableRowViewModel : PropertyChangedBase {
    private readonly Func<string, string, Scalar2CellViewModel> m_getValue;
    private Scalar2LabelViewProperties m_label;
    public Scalar2TableRowViewModel(string tableId, Scalar2LabelViewProperties label, Func<string, string, Scalar2CellViewModel> getValue) {
        TableId = tableId;
        Label   = label;
        // Key is read once from the first label and does not follow later Label changes.
        Key     = label.Key;

        m_getValue = getValue;
    }

    public Scalar2CellViewModel this[string columnId] => m_getValue(columnId, Key);

    public string                   TableId  { get; }
    public Scalar2LabelViewProperties Label {
        get => m_label;
        set => UpdateProperty(ref m_label, value, "Label");
    }

    public bool IsPinned {
        get => Label.IsPinned;
        // Writes to the label object itself, so this row raises no change notification of its own.
        set => Label.IsPinned = value;
    }

    public string Key { get; }
}
