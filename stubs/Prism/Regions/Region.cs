// Stand-in for the Prism library (Prism.Regions): only the members that the parts call.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;

namespace Prism.Regions
{
    /// <summary>A read-only view of a region's views that reports its changes.</summary>
    public interface IViewsCollection : IEnumerable<object>, INotifyCollectionChanged
    {
        bool Contains(object value);
    }

    public interface IRegion : INotifyPropertyChanged
    {
        string Name { get; set; }

        IViewsCollection Views { get; }

        IViewsCollection ActiveViews { get; }

        object? Context { get; set; }

        IRegionManager? RegionManager { get; set; }

        IRegionBehaviorCollection Behaviors { get; }

        IRegionManager Add(object view);

        IRegionManager Add(object view, string? viewName);

        IRegionManager Add(object view, string? viewName, bool createRegionManagerScope);

        void Remove(object view);

        void Activate(object view);

        void Deactivate(object view);

        object? GetView(string viewName);
    }

    internal sealed class ViewsCollection : ObservableCollection<object>, IViewsCollection
    {
    }

    /// <summary>A region whose views can all be active at once.</summary>
    public class Region : IRegion
    {
        private readonly ViewsCollection m_views = new();
        private readonly ViewsCollection m_activeViews = new();
        private readonly Dictionary<string, object> m_namedViews = new(StringComparer.Ordinal);
        private string m_name = string.Empty;
        private object? m_context;
        private IRegionManager? m_regionManager;

        public Region()
        {
            Behaviors = new RegionBehaviorCollection(this);
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        public string Name
        {
            get => m_name;
            set
            {
                if (!string.IsNullOrEmpty(m_name) && m_name != value)
                    throw new InvalidOperationException($"The name of region '{m_name}' cannot be changed.");
                m_name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// The views stay in the order they were added. Prism's region sorts its Views, by default
        /// by ViewSortHintAttribute.
        /// </summary>
        public IViewsCollection Views => m_views;

        public IViewsCollection ActiveViews => m_activeViews;

        public object? Context
        {
            get => m_context;
            set
            {
                if (Equals(m_context, value))
                    return;
                m_context = value;
                OnPropertyChanged(nameof(Context));
            }
        }

        public IRegionManager? RegionManager
        {
            get => m_regionManager;
            set
            {
                if (ReferenceEquals(m_regionManager, value))
                    return;
                m_regionManager = value;
                OnPropertyChanged(nameof(RegionManager));
            }
        }

        public IRegionBehaviorCollection Behaviors { get; }

        public IRegionManager Add(object view) => Add(view, null, false);

        /// <summary>
        /// Prism's region throws ArgumentException from this overload when viewName is null or
        /// empty. This stub passes it straight on, so a null name adds an unnamed view and an empty
        /// name is stored as a name.
        /// </summary>
        public IRegionManager Add(object view, string? viewName) => Add(view, viewName, false);

        /// <summary>
        /// Adds the view under its name. With a scope, the view gets a region manager of its own
        /// (for the regions inside it) and that one is returned; otherwise the region's own.
        /// </summary>
        public virtual IRegionManager Add(object view, string? viewName, bool createRegionManagerScope)
        {
            if (view == null) throw new ArgumentNullException(nameof(view));
            if (m_views.Contains(view))
                throw new InvalidOperationException("The view is already in the region.");
            if (viewName != null && m_namedViews.ContainsKey(viewName))
                throw new InvalidOperationException($"A view named '{viewName}' is already in region '{Name}'.");

            var manager = createRegionManagerScope
                ? (RegionManager ?? throw new InvalidOperationException($"Region '{Name}' has no region manager to scope."))
                    .CreateRegionManager()
                : RegionManager;
            if (createRegionManagerScope && view is DependencyObject dependencyObject)
                Regions.RegionManager.SetRegionManager(dependencyObject, manager);

            if (viewName != null)
                m_namedViews[viewName] = view;
            m_views.Add(view);
            return manager!;
        }

        public void Remove(object view)
        {
            if (!m_views.Contains(view))
                throw new ArgumentException("The view is not in the region.", nameof(view));
            m_activeViews.Remove(view);
            foreach (var pair in m_namedViews.Where(p => ReferenceEquals(p.Value, view)).ToList())
                m_namedViews.Remove(pair.Key);
            m_views.Remove(view);
        }

        public virtual void Activate(object view)
        {
            if (!m_views.Contains(view))
                throw new ArgumentException("The view is not in the region.", nameof(view));
            if (!m_activeViews.Contains(view))
                m_activeViews.Add(view);
        }

        public virtual void Deactivate(object view)
        {
            m_activeViews.Remove(view);
        }

        public object? GetView(string viewName) => m_namedViews.TryGetValue(viewName, out var view) ? view : null;

        protected void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>A region where every view is active.</summary>
    public class AllActiveRegion : Region
    {
        public override IRegionManager Add(object view, string? viewName, bool createRegionManagerScope)
        {
            var manager = base.Add(view, viewName, createRegionManagerScope);
            Activate(view);
            return manager;
        }

        public override void Deactivate(object view) =>
            throw new InvalidOperationException("A view of a region where all views are active cannot be deactivated.");
    }

    /// <summary>A region with at most one active view: activating a view deactivates the other.</summary>
    public class SingleActiveRegion : Region
    {
        public override void Activate(object view)
        {
            foreach (var active in ActiveViews.ToList())
            {
                if (!ReferenceEquals(active, view))
                    Deactivate(active);
            }

            base.Activate(view);
        }
    }
}

namespace Prism.Regions
{
    /// <summary>A view or view model that says whether the region keeps it once it is deactivated.</summary>
    public interface IRegionMemberLifetime
    {
        bool KeepAlive { get; }
    }
}
