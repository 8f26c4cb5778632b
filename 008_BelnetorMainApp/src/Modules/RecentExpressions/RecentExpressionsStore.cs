using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.WpfClient.Modules.MruBrowser;
using Prism.Events;

namespace Belnetor.MainApp.Modules.RecentExpressions
{
  /// <summary>
  /// The series and list expressions used last, newest first, kept with the time of their use in
  /// the user's <see cref="ICentrallyStoredDocumentSettings.RecentlyUsedExpressions"/>: the names
  /// published with <see cref="AddRecentExpressionsEvent"/> go to the front (each name once, at
  /// most <see cref="MaxCount"/>), those published with <see cref="DeleteRecentExpressionsEvent"/>
  /// are taken out. One instance, registered by the module.
  /// </summary>
  public sealed class RecentExpressionsStore
  {
    public const int MaxCount = 50;
    private readonly IDictionary<string, DateTime> m_stored;
    private readonly IClock m_clock;

    public RecentExpressionsStore(IEventAggregator eventAggregator, ICentrallyStoredDocumentSettings settings, IClock clock)
    {
      m_stored = settings.RecentlyUsedExpressions;
      m_clock = clock;
      // A load of the settings refills the stored expressions and tells of it, as a change does.
      if (m_stored is INotifyCollectionChanged stored)
      {
        stored.CollectionChanged += (_, _) => Update();
      }

      Update();
      eventAggregator.GetEvent<AddRecentExpressionsEvent>().Subscribe(Add, true);
      eventAggregator.GetEvent<DeleteRecentExpressionsEvent>().Subscribe(Delete, true);
    }

    public MultipleChangeObservableCollection<string> Expressions { get; } = new MultipleChangeObservableCollection<string>();

    private void Add(IEnumerable<string> expressions)
    {
      // The first expression is the newest: each one after it is stamped 1 ms older.
      var now = m_clock.UtcNow;
      foreach (var expression in expressions.Where(e => !string.IsNullOrEmpty(e)).Distinct().ToList())
      {
        m_stored[expression] = now = now.AddMilliseconds(-1);
      }

      foreach (var expression in m_stored.OrderByDescending(e => e.Value).Skip(MaxCount).Select(e => e.Key).ToList())
      {
        m_stored.Remove(expression);
      }
    }

    private void Delete(IEnumerable<string> expressions)
    {
      foreach (var expression in expressions.ToList())
      {
        m_stored.Remove(expression);
      }
    }

    private void Update()
    {
      var expressions = m_stored.OrderByDescending(e => e.Value).Select(e => e.Key).ToList();
      if (!expressions.SequenceEqual(Expressions))
      {
        Expressions.ReplaceAllWith(expressions);
      }
    }
  }
}
