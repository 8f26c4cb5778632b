/*
 * Represents one selectable row in a discontinued entity's replacement list: either a real
 * replacement named by its primary name, or a placeholder without one.
 */
namespace Belnetor.MainApp.Modules.DiscontinuedEntities.ViewModels
{
  using System;
  using ZallaRen.WpfClient.ViewModels;
  using JetBrains.Annotations;

  public sealed class EntityReplacementOptionViewModel : ViewModelBase
  {
    private readonly Action m_selectionChangedCallback;
    private bool m_isSelected;

    public EntityReplacementOptionViewModel([CanBeNull] string primaryName, [NotNull] string parentPrimaryName, [NotNull] string title, [NotNull] Action selectionChangedCallback)
    {
      this.m_selectionChangedCallback = selectionChangedCallback;
      this.PrimaryName = primaryName;
      // For example, primary name "ABC" with title "Series" gives "ABC Series". With no primary
      // name, the title is shown alone.
      this.Title = string.IsNullOrEmpty(primaryName) ? title : primaryName + " " + title;
      this.ParentPrimaryName = parentPrimaryName;
      this.IsPlaceholder = string.IsNullOrEmpty(primaryName);
    }

    public bool IsSelected
    {
      get => this.m_isSelected;
      set
      {
        if (value != this.m_isSelected)
        {
          this.m_isSelected = value;
          // The callback runs only on an actual change, and it runs before the property change is
          // raised.
          this.m_selectionChangedCallback();
          this.OnPropertyChanged();
        }
      }
    }

    public bool IsPlaceholder { get; }

    [NotNull]
    public string ParentPrimaryName { get; }

    [CanBeNull]
    public string PrimaryName { get; }

    [CanBeNull]
    public string Title { get; }
  }
}
