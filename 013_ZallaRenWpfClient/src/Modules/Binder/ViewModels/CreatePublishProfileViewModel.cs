/*
 * Backs a dialog that builds a publish profile from a name, a use-current-size flag and a list of
 * sizes. The sizes are either chart widths or full chart sizes, chosen by IsWidthMode and fixed at
 * construction. Init fills the matching favorites model and Items from an existing profile, or
 * adds one favorite entry for a new profile. OK is re-evaluated whenever the name, the flag, the
 * Items collection or any Container value changes. Ok converts Items into a PublishProfileSetting
 * and closes the view with a true result.
 */
using ZallaRen.AnalyticsProperties.PublishedAssets;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Modules.ChartSize;
using ZallaRen.WpfClient.Modules.ChartWidth;
using ZallaRen.WpfClient.Modules.ChartWidth.ViewModel;
using ZallaRen.WpfClient.Modules.PublishedAsset;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

public partial class CreatePublishProfileViewModel : WindowViewModelBase<IDialogView<CreatePublishProfileViewModel>>
{
    /// <summary>
    /// The flag can stand in for sizes in IsOk, so changing it re-evaluates OK.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(OkCommand))]
    private bool useCurrentSize;

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(OkCommand))]
    private string name = string.Empty;

    public partial class Container(CreatePublishProfileViewModel parent) : ObservableObject
    {
        /// <summary>
        /// Holds a ChartWidth or ChartSizeItem; a null value blocks OK.
        /// </summary>
        [ObservableProperty]
        private object _value;

        /// <summary>
        /// Tells the parent to recheck OK on every selection change.
        /// </summary>
        partial void OnValueChanged(object value)
        {
            parent.OkCommand.NotifyCanExecuteChanged();
        }
    }

    public ObservableCollection<Container> Items { get; } = [];

    public ChartSizeViewModel ChartSizes { get; }

    public ChartWidthViewModel ChartWidths { get; }

    public bool IsWidthMode { get; }

    public PublishProfileSetting Profile { get; private set; }

    public CreatePublishProfileViewModel(
        IDialogView<CreatePublishProfileViewModel> view,
        ChartSizeViewModel chartSizes,
        ChartWidthViewModel chartWidths,
        bool isWidthMode,
        IShowHelpTopic showHelp)
        : base(view, nameof(CreatePublishProfileViewModel), showHelp, string.Empty)
    {
        ChartSizes = chartSizes;
        ChartWidths = chartWidths;
        IsWidthMode = isWidthMode;

        view.Model = this;

        // Adding or removing entries re-evaluates OK, while value changes inside entries are
        // handled by Container.
        Items.CollectionChanged += delegate
        {
            OkCommand.NotifyCanExecuteChanged();
        };
    }

    public void Init(PublishProfileSetting profile)
    {
        // A null profile yields empty arrays; otherwise each stored size becomes one favorite item
        // and one Container wrapping that same object.
        if (IsWidthMode)
        {
            ChartWidth[] widths = profile?.Sizes.Select(ToChartWidthItem).ToArray() ?? [];
            ChartWidths.Initialize(widths);
            Items.AddRange(widths.Select((ChartWidth w) => new Container(this)
            {
                Value = w
            }));
        }
        else
        {
            ChartSizeItem[] sizes = profile?.Sizes.Select(ToChartSizeItem).ToArray() ?? [];
            ChartSizes.Initialize(sizes);
            Items.AddRange(sizes.Select((ChartSizeItem w) => new Container(this)
            {
                Value = w
            }));
        }

        if (profile != null)
        {
            Name = profile.Name;
            UseCurrentSize = profile.UseCurrentSize;
        }
        else if (AreSizesAvailable)
        {
            AddSize();
        }
    }

    private static ChartSizeItem ToChartSizeItem(PublishProfileSizeItem s)
    {
        // Requires s.Height to be set, since its Value is read here; Ok stores width-mode sizes
        // with a null height.
        return new ChartSizeItem(s.Name, new Size(s.Width, s.Height.Value), s.Unit, "Local", allowDelete: true, isBuiltin: false);
    }

    private static ChartWidth ToChartWidthItem(PublishProfileSizeItem s)
    {
        // The pixel width is derived from width and unit, and the given width and unit are kept
        // alongside it.
        return new ChartWidth(s.Name, ZallaRen.Common.Enums.ChartSizeUnitConverterBase.TransformUnitToPixel(s.Width, s.Unit), s.Width, s.Unit, "Local", allowDelete: true, isBuiltin: false);
    }

    /// <summary>
    /// Requires every entry to be set, at least one entry unless UseCurrentSize is on, and a
    /// non-blank name. Example: no entries, UseCurrentSize true and name "A" give true; one entry
    /// with a null Value gives false.
    /// </summary>
    public bool IsOk
    {
        get
        {
            if (Items.All(c => c.Value != null) && (Items.Any() || UseCurrentSize))
            {
                return !Name.IsNullOrWhiteSpace();
            }

            return false;
        }
    }

    [RelayCommand(CanExecute = "IsOk")]
    public void Ok()
    {
        // The typed range variable casts each Value to the mode's type, so a Value of the other
        // type throws when ToArray enumerates. Width entries get a null height.
        IEnumerable<PublishProfileSizeItem> sizes = (IsWidthMode
            ? from ChartWidth v in Items.Select((Container v) => v.Value)
              select new PublishProfileSizeItem(v.Name, v.Width, null, v.Unit)
            : from ChartSizeItem v in Items.Select((Container v) => v.Value)
              select new PublishProfileSizeItem(v.Name, v.Size.Width, v.Size.Height, v.Unit));
        Profile = new PublishProfileSetting(Name, UseCurrentSize, sizes.ToArray(), 1);
        base.View.Close(true);
    }

    [RelayCommand]
    public void CreateNewFavorite()
    {
        if (IsWidthMode)
        {
            ChartWidths.AddFavoriteChartWidthCommand.Execute();
        }
        else
        {
            ChartSizes.AddFavoriteChartSizeCommand.Execute(null);
        }
    }

    /// <summary>
    /// Counts the favorites of the active mode and gates AddSize.
    /// </summary>
    public bool AreSizesAvailable => (IsWidthMode ? ChartWidths.Favorites.Count() : ChartSizes.Favorites.Count()) > 0;

    [RelayCommand(CanExecute = "AreSizesAvailable")]
    public void AddSize()
    {
        Container c = new(this);
        IEnumerable<object> source = (IsWidthMode ? ChartWidths.Favorites.Cast<object>() : ChartSizes.Favorites.Cast<object>());
        // Picks the first favorite not already in Items, compared by reference, and falls back to
        // the first favorite when all are in use. Example: favorites A and B with A taken gives B,
        // and with both taken gives A. With no favorites the value is null.
        c.Value = source.FirstOrDefault((object v) => !Items.Any((Container i) => i.Value == v)) ?? source.FirstOrDefault();
        Items.Add(c);
    }

    [RelayCommand]
    public void RemoveSize(Container c)
    {
        // Removal re-evaluates OK through CollectionChanged.
        Items.Remove(c);
    }
}
