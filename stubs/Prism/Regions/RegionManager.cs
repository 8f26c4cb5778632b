// Stand-in for the Prism library (Prism.Regions): only the members that the parts call.
using System.Windows;
using System.Windows.Media;
using CommonServiceLocator;

namespace Prism.Regions
{
    public interface IRegionManager
    {
        IRegionCollection Regions { get; }

        IRegionManager CreateRegionManager();

        IRegionManager RegisterViewWithRegion(string regionName, Func<object> getContentDelegate);
    }

    /// <summary>
    /// Prism's region collection also implements INotifyCollectionChanged and raises
    /// CollectionChanged on Add and Remove. This stub's collection reports no changes.
    /// </summary>
    public interface IRegionCollection : IEnumerable<IRegion>
    {
        IRegion this[string regionName] { get; }

        void Add(IRegion region);

        bool Remove(string regionName);

        bool ContainsRegionWithName(string regionName);
    }

    /// <summary>
    /// Holds the regions of one scope, and the attached properties that mark a control as the host
    /// of a region (RegionName) and give an element tree its region manager (RegionManager).
    /// </summary>
    public class RegionManager : IRegionManager
    {
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        public static readonly DependencyProperty RegionManagerProperty = DependencyProperty.RegisterAttached(
            "RegionManager", typeof(IRegionManager), typeof(RegionManager), new PropertyMetadata(null));

        public static readonly DependencyProperty RegionContextProperty = DependencyProperty.RegisterAttached(
            "RegionContext", typeof(object), typeof(RegionManager), new PropertyMetadata(null));

        /// <summary>The region created for a host control.</summary>
        internal static readonly DependencyProperty ObservableRegionProperty = DependencyProperty.RegisterAttached(
            "ObservableRegion", typeof(IRegion), typeof(RegionManager), new PropertyMetadata(null));

        private static readonly List<WeakReference<DependencyObject>> s_pendingHosts = new();

        public RegionManager()
        {
            Regions = new RegionCollection(this);
        }

        public IRegionCollection Regions { get; }

        public IRegionManager CreateRegionManager() => new RegionManager();

        public IRegionManager RegisterViewWithRegion(string regionName, Func<object> getContentDelegate)
        {
            ServiceLocator.Current.GetInstance<IRegionViewRegistry>().RegisterViewWithRegion(regionName, getContentDelegate);
            return this;
        }

        public static string? GetRegionName(DependencyObject regionTarget) => (string?)regionTarget.GetValue(RegionNameProperty);

        public static void SetRegionName(DependencyObject regionTarget, string? regionName) => regionTarget.SetValue(RegionNameProperty, regionName);

        public static IRegionManager? GetRegionManager(DependencyObject target) => (IRegionManager?)target.GetValue(RegionManagerProperty);

        public static void SetRegionManager(DependencyObject target, IRegionManager? value) => target.SetValue(RegionManagerProperty, value);

        public static object? GetRegionContext(DependencyObject target) => target.GetValue(RegionContextProperty);

        public static void SetRegionContext(DependencyObject target, object? value) => target.SetValue(RegionContextProperty, value);

        /// <summary>Creates the regions of every host whose region manager can now be found.</summary>
        public static void UpdateRegions()
        {
            List<DependencyObject> hosts;
            lock (s_pendingHosts)
            {
                hosts = s_pendingHosts.Select(r => r.TryGetTarget(out var host) ? host : null).OfType<DependencyObject>().ToList();
                s_pendingHosts.RemoveAll(r => !r.TryGetTarget(out _));
            }

            foreach (var host in hosts)
                TryCreateRegion(host);
        }

        /// <summary>The region manager of the nearest element, from the host upwards, that has one.</summary>
        internal static IRegionManager? FindRegionManager(DependencyObject host)
        {
            for (DependencyObject? element = host; element != null; element = Parent(element))
            {
                var manager = GetRegionManager(element);
                if (manager != null)
                    return manager;
            }

            return null;
        }

        private static DependencyObject? Parent(DependencyObject element) =>
            LogicalTreeHelper.GetParent(element)
            ?? (element is Visual or System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(element) : null);

        private static void OnRegionNameChanged(DependencyObject host, DependencyPropertyChangedEventArgs e)
        {
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(host) || e.NewValue == null)
                return;

            lock (s_pendingHosts)
                s_pendingHosts.Add(new WeakReference<DependencyObject>(host));
            if (host is FrameworkElement element)
                element.Loaded += (_, _) => TryCreateRegion(element);
            TryCreateRegion(host);
        }

        /// <summary>
        /// Creates the host's region through the adapter mapped to its control type, once a region
        /// manager is found above it; the region behaviors then register it there.
        /// </summary>
        private static void TryCreateRegion(DependencyObject host)
        {
            if (!host.CheckAccess() || host.GetValue(ObservableRegionProperty) != null || FindRegionManager(host) == null || !ServiceLocator.IsLocationProviderSet)
                return;

            // Off the pending list first: registering the region looks regions up, which updates them.
            lock (s_pendingHosts)
                s_pendingHosts.RemoveAll(r => !r.TryGetTarget(out var pending) || ReferenceEquals(pending, host));
            var adapter = ServiceLocator.Current.GetInstance<RegionAdapterMappings>().GetMapping(host.GetType());
            var region = adapter.Initialize(host, GetRegionName(host)!);
            host.SetValue(ObservableRegionProperty, region);
        }
    }

    internal sealed class RegionCollection : IRegionCollection
    {
        private readonly IRegionManager m_owner;
        private readonly List<IRegion> m_regions = new();

        public RegionCollection(IRegionManager owner)
        {
            m_owner = owner;
        }

        public IRegion this[string regionName] =>
            Updated().FirstOrDefault(r => r.Name == regionName)
            ?? throw new KeyNotFoundException($"The region manager does not contain the region '{regionName}'.");

        public void Add(IRegion region)
        {
            if (string.IsNullOrEmpty(region.Name))
                throw new InvalidOperationException("A region needs a name to be added to a region manager.");
            if (ContainsRegionWithName(region.Name))
                throw new ArgumentException($"A region named '{region.Name}' is already registered.");
            m_regions.Add(region);
            region.RegionManager = m_owner;
        }

        public bool Remove(string regionName)
        {
            var region = m_regions.FirstOrDefault(r => r.Name == regionName);
            if (region == null)
                return false;
            m_regions.Remove(region);
            region.RegionManager = null;
            return true;
        }

        public bool ContainsRegionWithName(string regionName) => Updated().Any(r => r.Name == regionName);

        /// <summary>The regions, once those of hosts that have since found their region manager are created.</summary>
        private List<IRegion> Updated()
        {
            RegionManager.UpdateRegions();
            return m_regions;
        }

        /// <summary>
        /// Enumerating in this stub does not call UpdateRegions, unlike the indexer and
        /// ContainsRegionWithName. So regions whose hosts have only just found their region manager
        /// are missed. Prism's collection updates the regions before it enumerates them.
        /// </summary>
        public IEnumerator<IRegion> GetEnumerator() => m_regions.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public interface IRegionViewRegistry
    {
        event EventHandler<ViewRegisteredEventArgs> ContentRegistered;

        IEnumerable<object> GetContents(string regionName);

        void RegisterViewWithRegion(string regionName, Func<object> getContentDelegate);
    }

    public sealed class ViewRegisteredEventArgs : EventArgs
    {
        public ViewRegisteredEventArgs(string regionName, Func<object> getViewDelegate)
        {
            RegionName = regionName;
            GetView = getViewDelegate;
        }

        public string RegionName { get; }

        public Func<object> GetView { get; }
    }

    /// <summary>Views registered for a region name, created when a region of that name appears.</summary>
    public class RegionViewRegistry : IRegionViewRegistry
    {
        private readonly List<(string RegionName, Func<object> Create)> m_registrations = new();

        public event EventHandler<ViewRegisteredEventArgs>? ContentRegistered;

        public IEnumerable<object> GetContents(string regionName) =>
            m_registrations.Where(r => r.RegionName == regionName).Select(r => r.Create()).ToList();

        public void RegisterViewWithRegion(string regionName, Func<object> getContentDelegate)
        {
            m_registrations.Add((regionName, getContentDelegate));
            ContentRegistered?.Invoke(this, new ViewRegisteredEventArgs(regionName, getContentDelegate));
        }
    }
}
