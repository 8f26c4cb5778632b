/*
 * Describes one discontinued entity for the user: its title, the reason from its meta attributes,
 * and its active replacement entities plus a final "Do not replace" choice. Initialize reads the
 * attributes, loads the replacements through the entity catalog and builds the option rows. Each
 * row reports selection changes through a shared local function, which updates
 * NotifyNeedsUserSelection and then calls the caller's callback. Both async methods check thread
 * access and resume on the captured context.
 */
namespace Belnetor.MainApp.Modules.DiscontinuedEntities.ViewModels
{
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Linq;
  using System.Threading;
  using System.Threading.Tasks;
  using ZallaRen;
  using ZallaRen.Common.Entities;
  using ZallaRen.Common.Extensions;
  using ZallaRen.Communication;
  using ZallaRen.Communication.Entity;
  using ZallaRen.DataSeries;
  using ZallaRen.Utilities.Async;
  using ZallaRen.WpfClient.ViewModels;
  using JetBrains.Annotations;

  public sealed class DiscontinuedEntityViewModel : ViewModelBase
  {
    /// <summary>
    /// These are meta attribute keys: the first holds the discontinuation comment, and the second
    /// holds the primary names of the replacement entities.
    /// </summary>
    private const string EntityDiscontinuedComment = "EntityDiscontinuedComment";
    private const string EntityDiscontinuedReplacements = "EntityDiscontinuedReplacements";
    [NotNull]
    private readonly IEntityCatalog m_entityCatalog;
    [NotNull]
    private readonly ObservableCollection<EntityReplacementOptionViewModel> m_options = new ObservableCollection<EntityReplacementOptionViewModel>();
    [CanBeNull]
    private readonly ITitleGenerator m_titleGenerator;
    [CanBeNull]
    private string m_title;
    private bool m_isBusy;
    private bool m_showSeparatorBeneath;
    private bool m_hasOptions;
    private bool m_notifyNeedsUserSelection;
    private bool m_initialized;

    public DiscontinuedEntityViewModel([NotNull] IEntityCatalog entityCatalog, [CanBeNull] ITitleGenerator titleGenerator)
    {
      this.m_titleGenerator = titleGenerator;
      this.m_entityCatalog = entityCatalog;
    }

    public bool NotifyNeedsUserSelection
    {
      get => this.m_notifyNeedsUserSelection;
      private set => this.UpdateProperty(ref this.m_notifyNeedsUserSelection, value);
    }

    public bool HasOptions
    {
      get => this.m_hasOptions;
      private set => this.UpdateProperty(ref this.m_hasOptions, value);
    }

    public bool ShowSeparatorBeneath
    {
      get => this.m_showSeparatorBeneath;
      set => this.UpdateProperty(ref this.m_showSeparatorBeneath, value);
    }

    public bool IsBusy
    {
      get => this.m_isBusy;
      private set => this.UpdateProperty(ref this.m_isBusy, value);
    }

    [NotNull]
    public IEnumerable<EntityReplacementOptionViewModel> Options => this.m_options;

    public string Reason { get; private set; }

    public string Identifier { get; private set; }

    [CanBeNull]
    public string Title
    {
      get => this.m_title;
      private set => this.UpdateProperty(ref this.m_title, value);
    }

    public async void Initialize([NotNull] IEntity entity, [NotNull] string identifier, [NotNull] System.Action selectionChangedCallback, [NotNull] CancellationToken token)
    {
      TaskUtilities.VerifyAccess();

      this.Identifier = identifier;
      var meta = entity.MetaAttributes;
      if (meta != null)
      {
        // Without a title generator, the title stays null.
        var title = this.m_titleGenerator != null ? await this.m_titleGenerator.GetTitleForEntity(entity, null, token).ConfigureAwait(true) : null;
        this.Title = title;

        this.Reason = meta.TryGetFirstValue<string>(EntityDiscontinuedComment, out var reason) ? reason : "No reason given for discontinuation";

        // An entity without a replacements attribute gets no options at all, not even the
        // placeholder, so HasOptions stays false.
        if (meta.TryGetValues(EntityDiscontinuedReplacements, out var replacementObjects))
        {
          var replacements = replacementObjects.Cast<string>();
          // IsBusy covers the whole load and is cleared in the finally block even if loading
          // throws or the token is cancelled.
          this.IsBusy = true;
          try
          {
            await this.PopulateOptions(replacements, identifier, selectionChangedCallback, token).ConfigureAwait(true);
          }
          finally
          {
            this.IsBusy = false;
          }
        }
      }

      // This is set last, including when there are no meta attributes. As a result, selection
      // callbacks raised while the options are built, such as selecting the placeholder, never set
      // NotifyNeedsUserSelection.
      this.m_initialized = true;
    }

    private async Task PopulateOptions(IEnumerable<string> options, string identifier, System.Action selectionChangedCallback, CancellationToken token)
    {
      TaskUtilities.VerifyAccess();

      var entities = await Task.WhenAll(this.m_entityCatalog.LoadEntitiesAsync(options, new CalculationContext(CachePreference.DownloadIfExpired), token)).ConfigureAwait(true);

      int seriesOptions = 0;
      foreach (var entityResult in entities)
      {
        var entity = entityResult.Data;
        // Only loaded entities that are still active become options, and missing or inactive
        // replacements are skipped. For example, three names with two active entities give two
        // real options plus the placeholder, and HasOptions is true.
        if (entity != null && entity.MetaAttributes.IsEntityActive())
        {
          var title = this.m_titleGenerator != null ? await this.m_titleGenerator.GetTitleForEntity(entity, null, token).ConfigureAwait(true) : null;
          this.m_options.Add(new EntityReplacementOptionViewModel(entity.PrimaryName, identifier, title, SelectionChanged));
          seriesOptions++;
        }
      }

      void SelectionChanged()
      {
        // This is true only after initialization, when every option, the placeholder included, is
        // deselected.
        this.NotifyNeedsUserSelection = this.m_initialized && this.m_options.Count > 0 && this.m_options.All(a => !a.IsSelected);
        selectionChangedCallback();
      }

      // Only real replacements are counted, so the placeholder added next does not make HasOptions
      // true.
      this.HasOptions = seriesOptions > 0;
      // The placeholder has a null primary name and starts selected, so a new list opens with this
      // choice selected.
      this.m_options.Add(new EntityReplacementOptionViewModel(null, identifier, "Do not replace", SelectionChanged) { IsSelected = true });
    }

    public void DeselectAllAndNotifyUser()
    {
      // Each deselection runs SelectionChanged, so once initialized, the last one sets
      // NotifyNeedsUserSelection to true. The caller's callback runs once for each option that
      // changed.
      this.m_options.ForEach(a => a.IsSelected = false);
    }
  }
}
