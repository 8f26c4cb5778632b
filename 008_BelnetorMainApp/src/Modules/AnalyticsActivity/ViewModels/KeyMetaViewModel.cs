/*
 * Builds a tree of named nodes from segmented key paths. Each new node creates the chain of nodes
 * for the remaining segments of its path. Further paths are merged by matching trimmed segment
 * names among the children, so only the segments not yet present are added. Only leaf nodes expose
 * their value.
 */
using System.Collections.ObjectModel;
using System.Linq;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels
{

    public sealed class KeyMetaViewModel : ViewModelBase
    {
        #region Data members

        private readonly string[] m_path;
        private readonly object m_value;
        private string m_name;

        #endregion

        #region Constructors

        public KeyMetaViewModel(string name, string[] path, object value, int level)
        {
            m_path = path;
            Name = name;
            m_value = value;
            Level = level;
            AddChildPath(path, value, level + 1);
        }

        #endregion

        #region Properties

        public ObservableCollection<KeyMetaViewModel> Children { get; } = new ObservableCollection<KeyMetaViewModel>();

        public int Level { get; }

        public string Name
        {
            get { return m_name; }
            set { UpdateProperty(ref m_name, value); }
        }

        /// <summary>
        /// Intermediate nodes store a value too but report null: after adding A/B/C and A/B/D, only
        /// C and D show values.
        /// </summary>
        public object Value => Children.Count > 0 ? null : m_value;

        #endregion
        #region Public methods

        public void AddChildPath(string[] path, object value, int level)
        {
            // Depth is bounded by the incoming path, so every one of its segments is added.
            if (level >= path.Length)
            {
                return;
            }

            string name = path[level].Trim();

            // Names are compared with exact, case-sensitive string equality. Re-adding an existing
            // full path adds nothing, so the first value stored for it is kept.
            KeyMetaViewModel item = Children.FirstOrDefault(a => a.Name == name);
            if (item == null)
            {
                Children.Add(new KeyMetaViewModel(name, path, value, level));
            }
            else
            {
                item.AddChildPath(path, value, item.Level + 1);
            }
        }

        #endregion
    }
}
