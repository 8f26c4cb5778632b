/*
 * Copies the values of named properties from a source row to the other rows of a grid through
 * FillDownCommand, which takes the clicked column header. Execution finds the source and targets
 * from the selection and the row order. FillDown then maps the header's FillDownName to properties
 * by reflection, and PerformFillDown writes each value to every target not vetoed by the header's
 * per-row checks. Subclasses can override how the selection is read and how values are copied.
 */
namespace ZallaRen.WpfClient.Utilities
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Linq;
  using System.Reflection;
  using System.Windows.Data;
  using System.Windows.Input;
  using ZallaRen.AnalyticsProperties;
  using ZallaRen.AnalyticsProperties.Analyses;
  using ZallaRen.Common;
  using ZallaRen.Common.Extensions;
  using ZallaRen.WpfClient.Controls;
  using Prism.Commands;

  /// <summary>
  ///   Provides a fill down command that copies property values from a source item to the target items of a grid.
  /// </summary>
  public class SimpleFillDownHandler<T> : PropertyChangedBase
    where T : class
  {
    /// <summary>
    /// Null when the parameterless constructor is used; ControlItems then supplies the rows.
    /// </summary>
    private readonly IEnumerable<T> m_items;

    private readonly Type m_type = typeof(T);

    public SimpleFillDownHandler(IEnumerable<T> items) : this()
    {
      m_items = items;
    }

    public SimpleFillDownHandler()
    {
      FillDownCommand = new DelegateCommand<DataGridHeaderContainer>(ExecuteFillDown, CanExecuteFillDown);
    }

    /// <summary>
    /// When ControlItems is set it supplies the row order instead of the default collection view of
    /// m_items.
    /// </summary>
    public IList SelectedItems { get; set; }

    public IList ControlItems { get; set; }

    public ICommand FillDownCommand { get; }

    protected virtual bool CanExecuteFillDown(DataGridHeaderContainer commandParameter)
    {
      return true;
    }

    private List<T> GetDefaultViewItems()
    {
      return GetItems(CollectionViewSource.GetDefaultView(m_items));
    }

    private static List<T> GetItems(IEnumerable view)
    {
      var items = view != null ? view.Cast<T>().ToList() : null;

      return items ?? new List<T>();
    }

    /// <summary>
    /// With no SelectedItems, the source is the first row and every row is a target. An empty
    /// selection does the same through GetValuesForNoSelection. With one selected row, that row is
    /// the source and the rows below it are the targets. With two or more, the selection is put in
    /// row order, its first item is the source and the whole selection is the target set.
    /// </summary>
    protected IEnumerable<T> GetSourceAndTargets(out T source)
    {
      var items = ControlItems != null ? GetItems(ControlItems) : GetDefaultViewItems();

      if (SelectedItems == null)
      {
        source = items.FirstOrDefault();
        return items;
      }

      var selection = SelectedItems.Cast<T>().ToArray();

      switch (selection.Length)
      {
        case 0:
          return GetValuesForNoSelection(items, out source);

        case 1:
          source = selection[0];
          return GetValuesForOneSelectedItem(items, source);
      }

      selection = SortSelection(selection, items);

      source = selection.FirstOrDefault();
      return selection;
    }

    protected virtual IEnumerable<T> GetValuesForNoSelection(IList<T> items, out T source)
    {
      source = items.FirstOrDefault();

      return items;
    }

    protected virtual IEnumerable<T> GetValuesForOneSelectedItem(IList<T> items, T source)
    {
      // Rows A, B, C, D with C selected give D. The first SkipWhile drops A and B, the second
      // drops C, and Where drops any later occurrence of the same reference.
      return items.SkipWhile(item => !ReferenceEquals(source, item)).SkipWhile(item => ReferenceEquals(source, item)).Where(item => !ReferenceEquals(source, item));
    }

    /// <remarks>
    /// Assumes that will be very few selected items, and that the items collection will be smaller
    /// than 25k items long, and therefore an O(n*m) algorithm is okay.
    /// </remarks>
    private static T[] SortSelection(T[] selection, IEnumerable<T> items)
    {
      var itemList = items.ToArray();
      // Each selected item is placed by its row position, found by reference, so selection [D, B]
      // over rows A, B, C, D becomes [B, D].
      return selection.Select(t => (Index: itemList.IndexOf(item => ReferenceEquals(item, t)), t)).OrderBy(v => v.Index).Select(v => v.t).ToArray();
    }

    private void ExecuteFillDown(DataGridHeaderContainer commandParameter)
    {
      var targets = GetSourceAndTargets(out var source);
      FillDown(commandParameter, source, targets);
    }

    protected virtual void FillDown(DataGridHeaderContainer header, T source, IEnumerable<T> targets)
    {
      if (source == null)
      {
        return;
      }

      // Each space-separated name is filled on its own. A name like "[2]" has its digits parsed
      // from position 1 to the last ']' and is applied to the first public single-parameter
      // indexer with argument 2. "Items[2]" fails the parse and is skipped.
      var names = header.FillDownName.Split(StringConstants.SpaceSeparator, StringSplitOptions.RemoveEmptyEntries);

      object[] index = null;

      foreach (var name in names)
      {
        // Reset per name so a plain property is never read with the previous name's index.
        index = null;

        var propertyInfo = m_type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);

        if (propertyInfo == null && name.Contains('[') && name.Contains(']'))
        {
          propertyInfo = m_type.GetProperties(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(a => a.GetIndexParameters().Length == 1);

          if (propertyInfo == null || !int.TryParse(name.Substring(1, name.LastIndexOf(']') - 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out var indexValue))
          {
            continue;
          }

          index = new object[] { indexValue };
        }

        // Runs even when no property matched; PerformFillDown returns early on null.
        PerformFillDown(propertyInfo, header, source, targets, index);

        if (propertyInfo != null)
        {
          var attribute = (ManuscriptPropertyAttribute)ManuscriptPropertyAttribute.GetCustomAttribute(propertyInfo, typeof(ManuscriptPropertyAttribute), true);

          // Also fills a companion property: the attribute's VariableSource if set, otherwise the
          // name plus "Source", e.g. Gain and GainSource, using the same index.
          var sourceProperty = m_type.GetProperty(attribute?.VariableSource ?? $"{name}Source", BindingFlags.Public | BindingFlags.Instance);

          if (sourceProperty != null)
          {
            PerformFillDown(sourceProperty, header, source, targets, index);
          }
        }
      }
    }

    protected virtual void PerformFillDown(PropertyInfo propertyInfo, DataGridHeaderContainer header, T source, IEnumerable<T> targets)
    {
      PerformFillDown(propertyInfo, header, source, targets, null);
    }

    protected virtual void PerformFillDown(PropertyInfo propertyInfo, DataGridHeaderContainer header, T source, IEnumerable<T> targets, object[] index)
    {
      if (propertyInfo == null)
      {
        return;
      }

      // Read once. It is re-read only if an instruction provider redirects to another property.
      var sourceValue = propertyInfo.GetValue(source, index);

      // Targets equal to the source by Equals are skipped, so the source row is never overwritten.
      foreach (var target in targets.Where(target => !target.Equals(source)))
      {
        // Rows of this pattern are skipped: a list id, not a list themselves, loading properties
        // from a list, and not custom.
        if (target is ListChannelBase { ListId: { }, IsList: false, LoadPropertiesFromList: true, IsCustom: false })
        {
          continue;
        }

        // CanDoFillDown names a property read on each target; only a false bool skips the target.
        // The instruction provider is consulted only when CanDoFillDown is empty.
        if (!string.IsNullOrEmpty(header.CanDoFillDown))
        {
          if (m_type.InvokeMember(header.CanDoFillDown, BindingFlags.GetProperty, null, target, null, CultureInfo.InvariantCulture) is bool f &&
              !f)
          {
            continue;
          }
        }
        else if (!string.IsNullOrEmpty(header.FillDownInstructionProviderName))
        {
          // The provider method is called on the target with (source, header) and must return a
          // property name; any non-string result, including null, skips the target.
          if (!(m_type.InvokeMember(header.FillDownInstructionProviderName, BindingFlags.InvokeMethod, null, target, new object[] { source, header }, CultureInfo.InvariantCulture) is string propertyName))
          {
            continue;
          }

          // This allows the instruction provider to return a different property
          if (propertyInfo.Name != propertyName)
          {
            // The redirected property stays in use for the remaining targets.
            propertyInfo = m_type.GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);

            sourceValue = propertyInfo.GetValue(source, index);
          }
        }

        var value = propertyInfo.GetValue(target, index);

        // No write happens when the target already holds the same reference or an equal value. A
        // null source value is still written over a non-null target.
        if (ReferenceEquals(value, sourceValue))
        {
          continue;
        }

        if (sourceValue?.Equals(value) == true)
        {
          continue;
        }

        try
        {
          // Setter failures and type mismatches are swallowed, so the remaining targets are still
          // filled.
          propertyInfo.SetValue(target, sourceValue, index);
        }
        catch (TargetInvocationException)
        {
          // The set value accessor threw an exception, we ignore it for fill down
        }
        catch (ArgumentException)
        {
          // Can't apply the value to the appropriate thing
        }
      }
    }
  }
}
