/*
 * Debug dialog exposing fixed sample collections for its markup to bind to when previewing styles.
 * The samples are five strings, six items spread over three groups, and four documents. Each
 * document has a header, a command that does nothing, and a command that sets IsHighlighted.
 * Document raises change notification through UpdateProperty, so bound views see the highlight.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.WpfClient.Infrastructure;
using Prism.Commands;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Belnetor.MainApp.DebugToys
{
    public sealed partial class StylesDebugDialog
    {
        public StylesDebugDialog()
        {
            InitializeComponent();
        }

        public List<string> StringItems { get; } = new List<string> { "Item 1", "Item 2", "Item 3", "Item 4", "Item 5" };

        /// <summary>
        /// The group is i % 3, so items 0 and 3 land in Group 0, items 1 and 4 in Group 1, and
        /// items 2 and 5 in Group 2.
        /// </summary>
        public List<GroupItem> GroupedItems { get; } = Enumerable.Range(0, 6).Select(i => new GroupItem(i, i % 3)).ToList();

        public List<Document> DocumentItems { get; } = Enumerable.Range(0, 4).Select(i => new Document(i)).ToList();

        /// <summary>
        /// It has no setter and no initializer, so it always reads false.
        /// </summary>
        public static bool IsNewHighlighted { get; }

        public class GroupItem
        {
            public GroupItem(int i, int group)
            {
                Text = string.Format("Item {0}", i);
                Group = string.Format("Group {0}", group);
            }

            public string Text { get; set; }

            public string Group { get; set; }
        }
    }

    public class Document : PropertyChangedBase, IHeaderInfoProvider<string>
    {
        public Document(int i)
        {
            HeaderInfo = string.Format("Document{0}", i);

            HighlightCommand = new DelegateCommand(() =>
            {
                IsHighlighted = true;
            });
        }

        public string HeaderInfo { get; }

        /// <summary>
        /// A command that does nothing, so controls bound to Command have something executable.
        /// </summary>
        public ICommand Command { get; } = new DelegateCommand(() =>
        {
            // Empty 
        });

        public ICommand HighlightCommand { get; }

        private bool m_isHighlighted;
        public bool IsHighlighted
        {
            get
            {
                return m_isHighlighted;
            }
            set
            {
                // UpdateProperty stores the value through the ref field and handles the change
                // notification that bindings rely on.
                UpdateProperty(ref m_isHighlighted, value);
            }
        }
    }
}
