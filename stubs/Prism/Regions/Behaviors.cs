// Stand-in for the Prism library (Prism.Regions): only the members that the parts call.
using System.Collections;
using CommonServiceLocator;

namespace Prism.Regions
{
    public interface IRegionBehavior
    {
        IRegion? Region { get; set; }

        void Attach();
    }

    /// <summary>A behavior that needs the control its region lives in.</summary>
    public interface IHostAwareRegionBehavior : IRegionBehavior
    {
        System.Windows.DependencyObject? HostControl { get; set; }
    }

    public abstract class RegionBehavior : IRegionBehavior
    {
        private IRegion? m_region;

        public IRegion? Region
        {
            get => m_region;
            set
            {
                if (IsAttached)
                    throw new InvalidOperationException("The region of an attached behavior cannot be changed.");
                m_region = value;
            }
        }

        public bool IsAttached { get; private set; }

        public void Attach()
        {
            if (m_region == null)
                throw new InvalidOperationException("A behavior needs a region before it is attached.");
            IsAttached = true;
            OnAttach();
        }

        protected abstract void OnAttach();
    }

    public interface IRegionBehaviorCollection : IEnumerable<KeyValuePair<string, IRegionBehavior>>
    {
        IRegionBehavior this[string key] { get; }

        void Add(string key, IRegionBehavior regionBehavior);

        bool ContainsKey(string key);
    }

    /// <summary>The behaviors of one region: adding one attaches it to the region.</summary>
    internal sealed class RegionBehaviorCollection : IRegionBehaviorCollection
    {
        private readonly IRegion m_region;
        private readonly Dictionary<string, IRegionBehavior> m_behaviors = new();

        public RegionBehaviorCollection(IRegion region)
        {
            m_region = region;
        }

        public IRegionBehavior this[string key] => m_behaviors[key];

        /// <summary>
        /// A null behavior is stored under its key and then fails with a NullReferenceException on
        /// the next line, unlike Prism, which throws an ArgumentNullException before storing
        /// anything.
        /// </summary>
        public void Add(string key, IRegionBehavior regionBehavior)
        {
            if (m_behaviors.ContainsKey(key))
                throw new ArgumentException($"A behavior with key '{key}' is already attached.", nameof(key));
            m_behaviors[key] = regionBehavior;
            regionBehavior.Region = m_region;
            regionBehavior.Attach();
        }

        public bool ContainsKey(string key) => m_behaviors.ContainsKey(key);

        public IEnumerator<KeyValuePair<string, IRegionBehavior>> GetEnumerator() => m_behaviors.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public interface IRegionBehaviorFactory : IEnumerable<string>
    {
        void AddIfMissing(string behaviorKey, Type behaviorType);

        bool ContainsKey(string behaviorKey);

        IRegionBehavior CreateFromKey(string key);
    }

    /// <summary>The behaviors that every new region gets, by key; each is made through the service locator.</summary>
    public class RegionBehaviorFactory : IRegionBehaviorFactory
    {
        private readonly IServiceLocator m_serviceLocator;
        private readonly Dictionary<string, Type> m_registeredBehaviors = new();

        public RegionBehaviorFactory(IServiceLocator serviceLocator)
        {
            m_serviceLocator = serviceLocator;
        }

        public void AddIfMissing(string behaviorKey, Type behaviorType)
        {
            if (!typeof(IRegionBehavior).IsAssignableFrom(behaviorType))
                throw new ArgumentException($"{behaviorType.Name} is no region behavior.", nameof(behaviorType));
            m_registeredBehaviors.TryAdd(behaviorKey, behaviorType);
        }

        public bool ContainsKey(string behaviorKey) => m_registeredBehaviors.ContainsKey(behaviorKey);

        public IRegionBehavior CreateFromKey(string key)
        {
            if (!m_registeredBehaviors.TryGetValue(key, out var type))
                throw new ArgumentException($"No behavior is registered with key '{key}'.", nameof(key));
            return (IRegionBehavior)m_serviceLocator.GetInstance(type);
        }

        public IEnumerator<string> GetEnumerator() => m_registeredBehaviors.Keys.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
