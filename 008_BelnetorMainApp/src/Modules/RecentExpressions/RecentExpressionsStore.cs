using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZallaRen.WpfClient.Modules.MruBrowser;
using Prism.Events;

namespace Belnetor.MainApp.Modules.RecentExpressions
{
  /// <summary>
  /// The series and list expressions used last, newest first: the names published with
  /// <see cref="AddRecentExpressionsEvent"/> go to the front (each name once, at most
  /// <see cref="MaxCount"/>), those published with <see cref="DeleteRecentExpressionsEvent"/> are
  /// taken out. One instance, registered by the module.
  /// </summary>
  public sealed class RecentExpressionsStore
  {
    public const int MaxCount = 50;

    public RecentExpressionsStore(IEventAggregator eventAggregator)
    {
      eventAggregator.GetEvent<AddRecentExpressionsEvent>().Subscribe(Add, true);
      eventAggregator.GetEvent<DeleteRecentExpressionsEvent>().Subscribe(Delete, true);
    }

    public ObservableCollection<string> Expressions { get; } = new ObservableCollection<string>();

    private void Add(IEnumerable<string> expressions)
    {
      foreach (var expression in expressions.Where(e => !string.IsNullOrEmpty(e)).Reverse().ToList())
      {
        int index = Expressions.IndexOf(expression);
        if (index > 0)
        {
          Expressions.Move(index, 0);
        }
        else if (index < 0)
        {
          Expressions.Insert(0, expression);
        }
      }

      while (Expressions.Count > MaxCount)
      {
        Expressions.RemoveAt(Expressions.Count - 1);
      }
    }

    private void Delete(IEnumerable<string> expressions)
    {
      foreach (var expression in expressions.ToList())
      {
        Expressions.Remove(expression);
      }
    }
  }
}
