// Stand-in for the Prism library (Prism.Regions): only the members that the parts call.
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace Prism.Regions
{
    public interface IRegionAdapter
    {
        IRegion Initialize(object regionTarget, string regionName);
    }

    /// <summary>Which adapter makes the region of a control type; a control takes the mapping of its nearest mapped base type.</summary>
    public class RegionAdapterMappings
    {
        private readonly Dictionary<Type, IRegionAdapter> m_mappings = new();

        public void RegisterMapping(Type controlType, IRegionAdapter adapter)
        {
            if (m_mappings.ContainsKey(controlType))
                throw new InvalidOperationException($"A region adapter is already mapped to {controlType.Name}.");
            m_mappings[controlType] = adapter;
        }

        public IRegionAdapter GetMapping(Type controlType)
        {
            for (var type = controlType; type != null; type = type.BaseType)
            {
                if (m_mappings.TryGetValue(type, out var adapter))
                    return adapter;
            }

            throw new KeyNotFoundException($"No region adapter is mapped to {controlType.Name} or a type it derives from.");
        }
    }

    /// <summary>Makes a region for a control: creates it, attaches the default and own behaviors, then ties it to the control.</summary>
    public abstract class RegionAdapterBase<T> : IRegionAdapter where T : class
    {
        protected RegionAdapterBase(IRegionBehaviorFactory regionBehaviorFactory)
        {
            RegionBehaviorFactory = regionBehaviorFactory;
        }

        protected IRegionBehaviorFactory RegionBehaviorFactory { get; }

        public IRegion Initialize(T regionTarget, string regionName)
        {
            if (regionTarget == null) throw new ArgumentNullException(nameof(regionTarget));
            var region = CreateRegion();
            region.Name = regionName;
            // Prism adapts the control first and then attaches the region's own behaviors and
            // after them the default ones, while this stub attaches all behaviors before Adapt
            // runs, so views added by a behavior already exist when Adapt runs.
            AttachDefaultBehaviors(region, regionTarget);
            AttachBehaviors(region, regionTarget);
            Adapt(region, regionTarget);
            return region;
        }

        IRegion IRegionAdapter.Initialize(object regionTarget, string regionName) => Initialize((T)regionTarget, regionName);

        protected virtual void AttachDefaultBehaviors(IRegion region, T regionTarget)
        {
            foreach (string key in RegionBehaviorFactory)
            {
                if (region.Behaviors.ContainsKey(key))
                    continue;
                var behavior = RegionBehaviorFactory.CreateFromKey(key);
                if (behavior is IHostAwareRegionBehavior hostAware)
                    hostAware.HostControl = regionTarget as DependencyObject;
                region.Behaviors.Add(key, behavior);
            }
        }

        protected virtual void AttachBehaviors(IRegion region, T regionTarget)
        {
        }

        protected abstract void Adapt(IRegion region, T regionTarget);

        protected abstract IRegion CreateRegion();
    }

    /// <summary>Shows the region's active view as the content of a ContentControl; the first view added becomes active.</summary>
    public class ContentControlRegionAdapter : RegionAdapterBase<ContentControl>
    {
        public ContentControlRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory)
            : base(regionBehaviorFactory)
        {
        }

        /// <summary>
        /// Prism throws an InvalidOperationException when the ContentControl already has content or
        /// a binding on Content, while this stub overwrites that content without a check.
        /// </summary>
        protected override void Adapt(IRegion region, ContentControl regionTarget)
        {
            region.ActiveViews.CollectionChanged += (_, _) => regionTarget.Content = region.ActiveViews.FirstOrDefault();
            region.Views.CollectionChanged += (_, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Add && !region.ActiveViews.Any())
                    region.Activate(e.NewItems![0]!);
            };

            var first = region.Views.FirstOrDefault();
            if (first != null && !region.ActiveViews.Any())
                region.Activate(first);
            regionTarget.Content = region.ActiveViews.FirstOrDefault();
        }

        protected override IRegion CreateRegion() => new SingleActiveRegion();
    }
}
