using ZallaRen.Common;
using ZallaRen.WpfClient.Modules.StyleSheet;
using Xunit;

namespace Belnetor.Tests.WpfClient;

/// <summary>
/// The style sheets menu lists the style sheets used last, newest first, each once and no more
/// than the settings allow, under their file names; the state is saved on each change.
/// </summary>
public class MostRecentlyUsedStyleSheetServiceTests
{
    private sealed class State : IStyleSheetState
    {
        public int Saves { get; private set; }
        public string DefaultStyleSheet { get; set; } = null!;
        public IList<Mri> MostRecentlyUsedStyleSheets { get; } = new List<Mri>();
        public int SelectedStyleSheetDirectoryIndex { get; set; }
        public void ResetDefaultStyleSheet() => DefaultStyleSheet = null!;
        public void Save() => Saves++;
    }

    private sealed class Settings : IStyleSheetSettings
    {
        public int MaxNumberOfStyleSheetsInList => 2;
    }

    [Fact]
    public void ListsTheLastUsedNewestFirstEachOnceUpToTheMaximum()
    {
        var state = new State();
        var service = new MostRecentlyUsedStyleSheetService(state, new Settings());
        Mri a = new("quanovel://private/stylesheets/a.mbndt"), b = new("quanovel://private/stylesheets/b.mbndt"), c = new("quanovel://private/stylesheets/c.mbndt");

        service.SetUsed(a);
        service.SetUsed(b);
        service.SetUsed(a);
        Assert.Equal(new[] { a, b }, service.StyleSheets.Select(s => s.Value));
        Assert.Equal(new[] { "a", "b" }, service.StyleSheets.Select(s => s.Description));

        service.SetUsed(c);
        Assert.Equal(new[] { c, a }, service.StyleSheets.Select(s => s.Value));

        service.RemoveStyleSheetUri(c);
        service.RemoveStyleSheetUri(b);
        Assert.Equal(new[] { a }, service.StyleSheets.Select(s => s.Value));
        Assert.Equal(5, state.Saves);
    }
}
