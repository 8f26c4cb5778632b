/*
 * Runs the document calculator over a document collection whose documents append their name to one
 * shared list each time they are calculated. The order of that list is what the assertions check.
 * Documents become dirty only through MakeDirty, which raises the change event the calculator
 * reacts to.
 */
using System.ComponentModel;
using ZallaRen;
using ZallaRen.Common;
using ZallaRen.Communication;
using ZallaRen.WpfClient.Documents;
using Xunit;

namespace Belnetor.Tests.WpfClient;

/// <summary>
/// An activity's documents are calculated when their calculation is dirty: those dirty when the
/// calculator starts (the active one first), and one that becomes dirty later.
/// </summary>
public class DocumentCalculatorTests
{
    /// <summary>
    /// Only the calculation members do anything. The other IDocument members return fixed values or
    /// nothing, and the document itself is never dirty, locked or shared.
    /// </summary>
    private sealed class Document : IDocument, ICalculationTarget
    {
        /// <summary>
        /// Shared by all documents of a test, so it records the calculation order across documents.
        /// </summary>
        private readonly List<string> m_calculated;

        public Document(string name, List<string> calculated)
        {
            Name = name;
            m_calculated = calculated;
        }

        public string Id => Name!;
        public string? Name { get; set; }
        public string DocumentType => "Test";
        public IResolver Resolver => null!;
        public DocumentState State => default;
        public bool IsDocumentDirty => false;
        public bool ShowInDocumentList { get; set; }
        public bool IsHighlighted { get; set; }
        public bool IsPreview { get; set; }
        public bool IsLocked => false;
        public int ReferenceCount => 0;
        public void StartAutoSave() { }
        public IDocumentReference Share() => null!;
        public void Dispose() { }
        public event PropertyChangedEventHandler? PropertyChanged;

        public bool IsCalculationDirty { get; private set; }
        public bool HasPendingCalculationDirty => false;
        public bool IsCalculating => false;
        public event EventHandler? IsCalculationDirtyChanged;
        public event EventHandler? HasPendingCalculationDirtyChanged;
        public event AsyncCompletedEventHandler? CalculationsCompleted;
        public void CancelCalculation() { }

        /// <summary>
        /// The flag is set before the event is raised, so a handler that reads IsCalculationDirty
        /// sees true.
        /// </summary>
        public void MakeDirty()
        {
            IsCalculationDirty = true;
            IsCalculationDirtyChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Records the call, clears the dirty flag and completes at once. Because of that, a
        /// calculation set off by MakeDirty has finished before MakeDirty returns, and the test can
        /// assert straight after it without awaiting.
        /// </summary>
        public Task CalculateWithPriorityAsync(CachePreference? cachePreference, CancellationToken cancellationToken)
        {
            m_calculated.Add(Name!);
            IsCalculationDirty = false;
            return Task.CompletedTask;
        }
    }

    [Fact]
    public void CalculatesTheDirtyDocumentsActiveFirstAndThoseThatBecomeDirty()
    {
        var calculated = new List<string>();
        Document a = new("a", calculated), b = new("b", calculated);
        var documents = new DocumentCollection { a, b };
        // b is active, so it must be calculated first even though a was added and made dirty
        // before it.
        documents.ActiveDocument = b;
        a.MakeDirty();
        b.MakeDirty();

        // Run calculates what is already dirty, so the expected order is b then a.
        new DocumentCalculator(documents, new ZallaRen.AnalyticsProperties.Services.ErrorSink()).Run();
        Assert.Equal(new[] { "b", "a" }, calculated);

        // Dirtying a after Run leads to one more calculation of a. Since
        // CalculateWithPriorityAsync completes at once, the list already holds it on the next
        // line.
        a.MakeDirty();
        Assert.Equal(new[] { "b", "a", "a" }, calculated);
    }
}
