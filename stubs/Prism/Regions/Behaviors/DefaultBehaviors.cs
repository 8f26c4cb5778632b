// Stand-in for the Prism library (Prism.Regions.Behaviors): the default region behaviors that the
// bootstrapper registers.
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;

namespace Prism.Regions.Behaviors
{
    /// <summary>Registers the region in the region manager found above its host control.</summary>
    public class RegionManagerRegistrationBehavior : RegionBehavior, IHostAwareRegionBehavior
    {
        public static readonly string BehaviorKey = "RegionManagerRegistration";

        public DependencyObject? HostControl { get; set; }

        /// <summary>
        /// This stub tries to register only once, at attach, while Prism's behavior tries again
        /// whenever the region manager updates its regions, so a host that enters the tree later
        /// still gets registered there.
        /// </summary>
        protected override void OnAttach()
        {
            var manager = HostControl == null ? null : RegionManager.FindRegionManager(HostControl);
            if (manager != null && !string.IsNullOrEmpty(Region!.Name) && !manager.Regions.ContainsRegionWithName(Region.Name))
                manager.Regions.Add(Region);
        }
    }

    /// <summary>Fills the region with the views registered for its name, now and later.</summary>
    public class AutoPopulateRegionBehavior : RegionBehavior
    {
        public static readonly string BehaviorKey = "AutoPopulate";

        private readonly IRegionViewRegistry m_registry;

        public AutoPopulateRegionBehavior(IRegionViewRegistry registry)
        {
            m_registry = registry;
        }

        protected override void OnAttach()
        {
            foreach (var view in m_registry.GetContents(Region!.Name))
                Region.Add(view);
            m_registry.ContentRegistered += (_, e) =>
            {
                if (e.RegionName == Region.Name)
                    Region.Add(e.GetView());
            };
        }
    }

    /// <summary>Tells the views (and their data contexts) that are IActiveAware whether they are active.</summary>
    public class RegionActiveAwareBehavior : RegionBehavior
    {
        public static readonly string BehaviorKey = "ActiveAware";

        protected override void OnAttach()
        {
            Region!.ActiveViews.CollectionChanged += (_, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Reset)
                    return;
                foreach (var item in e.NewItems ?? Array.Empty<object>())
                    SetActive(item, true);
                foreach (var item in e.OldItems ?? Array.Empty<object>())
                    SetActive(item, false);
            };
        }

        private static void SetActive(object item, bool isActive)
        {
            if (item is IActiveAware view)
                view.IsActive = isActive;
            if (item is FrameworkElement { DataContext: IActiveAware model } && !ReferenceEquals(model, item))
                model.IsActive = isActive;
        }
    }

    /// <summary>Removes from the region a view that is deactivated and asks not to be kept alive.</summary>
    public class RegionMemberLifetimeBehavior : RegionBehavior
    {
        public static readonly string BehaviorKey = "RegionMemberLifetimeBehavior";

        protected override void OnAttach()
        {
            Region!.ActiveViews.CollectionChanged += (_, e) =>
            {
                if (e.Action != NotifyCollectionChangedAction.Remove)
                    return;
                foreach (var item in e.OldItems!)
                {
                    // This stub reads only IRegionMemberLifetime, unlike Prism, which also honors
                    // the RegionMemberLifetime attribute on the view or view model type.
                    var lifetime = item as IRegionMemberLifetime ?? (item as FrameworkElement)?.DataContext as IRegionMemberLifetime;
                    if (lifetime is { KeepAlive: false } && Region.Views.Contains(item))
                        Region.Remove(item);
                }
            };
        }
    }

    /// <summary>Keeps the region's context and the RegionContext of its host control the same.</summary>
    public class SyncRegionContextWithHostBehavior : RegionBehavior, IHostAwareRegionBehavior
    {
        public static readonly string BehaviorKey = "SyncRegionContextWithHost";

        public DependencyObject? HostControl { get; set; }

        protected override void OnAttach()
        {
            if (HostControl == null)
                return;
            var host = HostControl;
            Region!.Context = RegionManager.GetRegionContext(host);
            DependencyPropertyDescriptor.FromProperty(RegionManager.RegionContextProperty, host.GetType())
                .AddValueChanged(host, (_, _) => Region.Context = RegionManager.GetRegionContext(host));
            Region.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName == nameof(IRegion.Context) && !Equals(RegionManager.GetRegionContext(host), Region.Context))
                    RegionManager.SetRegionContext(host, Region.Context);
            };
        }
    }

    /// <summary>Gives each view of the region that is a DependencyObject the region's context as its RegionContext.</summary>
    public class BindRegionContextToDependencyObjectBehavior : RegionBehavior
    {
        public static readonly string BehaviorKey = "ContextToDependencyObject";

        protected override void OnAttach()
        {
            Region!.Views.CollectionChanged += (_, e) =>
            {
                foreach (var view in (e.NewItems ?? Array.Empty<object>()).OfType<DependencyObject>())
                    RegionManager.SetRegionContext(view, Region.Context);
                foreach (var view in (e.OldItems ?? Array.Empty<object>()).OfType<DependencyObject>())
                    view.ClearValue(RegionManager.RegionContextProperty);
            };
            Region.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName != nameof(IRegion.Context))
                    return;
                foreach (var view in Region.Views.OfType<DependencyObject>())
                    RegionManager.SetRegionContext(view, Region.Context);
            };
        }
    }

    /// <summary>When the region leaves its region manager, its views no longer point at that manager.</summary>
    public class ClearChildViewsRegionBehavior : RegionBehavior
    {
        public static readonly string BehaviorKey = "ClearChildViews";

        protected override void OnAttach()
        {
            var manager = Region!.RegionManager;
            Region.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName != nameof(IRegion.RegionManager))
                    return;
                if (Region.RegionManager == null && manager != null)
                {
                    foreach (var view in Region.Views.OfType<DependencyObject>())
                    {
                        if (ReferenceEquals(RegionManager.GetRegionManager(view), manager))
                            view.ClearValue(RegionManager.RegionManagerProperty);
                    }
                }

                manager = Region.RegionManager;
            };
        }
    }
}
