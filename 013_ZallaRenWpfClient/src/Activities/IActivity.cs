/*
 * Describes one activity in the shell. It is a named link target that supplies its action source,
 * menu, toolbar and resolver. It also carries view flags for highlighting, primary status and
 * maximizing.
 */
using System.Collections.Generic;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.Browse.Actions;

namespace ZallaRen.WpfClient.Activities {
    public interface IActivity : ILinkTarget {
        string Name { get; }

        IActionSource ActionSource { get; }

        object CreateMenu();

        object CreateToolBar();

        IResolver Resolver {
            get;
        }

        bool IsHighlighted { get; set; }

        IEnumerable<string> CommandBarPriority { get; }

        bool IsPrimary { get; set; }
        bool IsMaximized { get; set; }

        bool IsMainViewMaximized { get; set; }
    }
}
