/*
 * Watches an object graph of settings and reports changes to watched properties through a single
 * callback, together with where they happened. Listen builds a tree of listeners by reflection:
 * objects implementing INotifyPropertyChanged get a PropertyListener over their
 * Manuscript-attributed properties, observable collections get a CollectionListener, and nested
 * values and items get child listeners. When a watched property is replaced or a collection
 * changes, the affected subtree is unsubscribed and rebuilt, so the tree follows the current
 * graph. Each notification carries the path of property and channel names from the root, the
 * objects along it, the changed property name and the sender.
 */
namespace ZallaRen.Analytics.Document
{
    using ZallaRen.Collections;
    using ZallaRen.Utilities;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;

    public class PropertyChangeListener
    {
        /// <summary>
        /// Per-type classification of public properties, filled once per type and shared by all
        /// instances; guarded together with ChannelIdPropertyCache by locking on this dictionary.
        /// </summary>
        private static readonly Dictionary<Type, Dictionary<PropertyInfo, PropertyType>> PropertyCache = new Dictionary<Type, Dictionary<PropertyInfo, PropertyType>>();

        /// <summary>
        /// Maps a type to its ChannelId-attributed property; filled only as a side effect of
        /// LoadProperties, which Initialize runs on each object before its listener can ask for the
        /// id.
        /// </summary>
        private static readonly Dictionary<Type, PropertyInfo> ChannelIdPropertyCache = new Dictionary<Type, PropertyInfo>();

        /// <summary>
        /// Receives path, objects along the path, changed property name and sender for each
        /// notification from any listener in the tree.
        /// </summary>
        private readonly Action<IReadOnlyList<string>, IReadOnlyList<object>, string, object> m_callback;

        private PropertyChangeListener(
            object target,
            Action<IReadOnlyList<string>, IReadOnlyList<object>, string, object> callback)
        {
            // The target is only checked here; Initialize receives it separately.
            ArgumentNullExceptionEx.ThrowIfNull(target, nameof(target));

            m_callback = callback ?? throw new ArgumentNullException(nameof(callback));
        }

        public static void Listen(
            object target,
            Action<IReadOnlyList<string>, IReadOnlyList<object>, string, object> callback)
        {
            // The root listener is not kept or returned; the tree stays attached through the event
            // handlers it subscribes on each object.
            var manager = new PropertyChangeListener(target, callback);
            manager.Initialize(target);
        }

        /// <summary>
        /// Recursively builds the listener for one object and its subtree, returning null for null
        /// values and for objects that are neither observable collections nor have any
        /// Manuscript-attributed property.
        /// </summary>
        private Listener Initialize(object target)
        {
            // Collections are checked first because ObservableCollection also implements
            // INotifyPropertyChanged; this order makes it a CollectionListener whose own
            // properties are not watched.
            if (target is INotifyCollectionChanged collection)
            {
                var root = new CollectionListener(this, collection);
                // The collection must also implement IList; each item's listener is built before
                // Connect, which dereferences it, so every item has to yield a non-null listener.
                foreach (var item in (IList)collection)
                {
                    root.Connect(item, this.Initialize(item));
                }

                return root;
            }

            if (target is INotifyPropertyChanged propertiesBase)
            {
                var children = new List<Pair<string, Listener>>();
                string channelName = null;
                var properties = new List<PropertyInfo>();

                // Nested and Channels properties get a child subtree from their current value and
                // are also watched, so replacing the value later rebuilds that child; Property and
                // ChannelId kinds are watched only.
                foreach (var pair in LoadProperties(target.GetType()))
                {
                    switch (pair.Value)
                    {
                        case PropertyType.Property:
                            properties.Add(pair.Key);
                            break;

                        case PropertyType.Nested:
                            children.Add(new Pair<string, Listener>(pair.Key.Name, this.Initialize(pair.Key.GetValue(target, null))));
                            properties.Add(pair.Key);
                            break;

                        case PropertyType.Channels:
                            children.Add(new Pair<string, Listener>(pair.Key.Name, this.Initialize(pair.Key.GetValue(target, null))));
                            // Remembered so the matching child is flagged as a channel below and
                            // left out of reported paths.
                            channelName = pair.Key.Name;
                            properties.Add(pair.Key);
                            break;

                        case PropertyType.ChannelId:
                            properties.Add(pair.Key);
                            break;
                    }
                }

                // An object with no Manuscript-attributed property gets no listener, and its
                // nested values are not followed.
                if (properties.Count > 0)
                {
                    var root = new PropertyListener(this, propertiesBase, properties);
                    foreach (var child in children)
                    {
                        root.Connect(child.First, child.Second, string.Equals(channelName, child.First, StringComparison.Ordinal));
                    }

                    return root;
                }
            }

            return null;
        }

        /// <summary>
        /// Classifies each public instance property by the first matching attribute, in the order
        /// Property, Nested, Channels, ChannelId; a property carrying several gets only the first
        /// kind, and properties with none are ignored.
        /// </summary>
        private static IDictionary<PropertyInfo, PropertyType> LoadProperties(Type type)
        {
            Dictionary<PropertyInfo, PropertyType> result;
            lock (PropertyCache)
            {
                if (!PropertyCache.TryGetValue(type, out result))
                {
                    result = new Dictionary<PropertyInfo, PropertyType>();
                    foreach (var property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
                    {
                        if (Attribute.GetCustomAttribute(property, typeof(ManuscriptPropertyAttribute), true) != null)
                        {
                            result.Add(property, PropertyType.Property);
                        }
                        else if (property.GetCustomAttributes(typeof(ManuscriptNestedPropertyAttribute), true).Length > 0)
                        {
                            result.Add(property, PropertyType.Nested);
                        }
                        else if (property.GetCustomAttributes(typeof(ManuscriptChannelsPropertyAttribute), true).Length > 0)
                        {
                            result.Add(property, PropertyType.Channels);
                        }
                        else if (property.GetCustomAttributes(typeof(ManuscriptChannelIdPropertyAttribute), true).Length > 0)
                        {
                            result.Add(property, PropertyType.ChannelId);
                            // A ChannelId property also tagged with an earlier attribute is never
                            // recorded here, and GetChannelId then throws KeyNotFoundException for
                            // its type.
                            ChannelIdPropertyCache[type] = property;
                        }
                    }

                    PropertyCache[type] = result;
                }
            }

            return result;
        }

        private enum PropertyType
        {
            Property,

            Nested,

            Channels,

            ChannelId
        }

        /// <summary>
        /// Watches one object's PropertyChanged event for the listed property names and owns the
        /// child listeners of its nested and channels values.
        /// </summary>
        private sealed class PropertyListener : Listener
        {
            private readonly Dictionary<string, PropertyInfo> m_properties = new Dictionary<string, PropertyInfo>();

            private readonly List<Listener> m_children = new List<Listener>();

            public PropertyListener(
                PropertyChangeListener owner,
                INotifyPropertyChanged target,
                IEnumerable<PropertyInfo> properties)
                : base(owner, target)
            {
                target.PropertyChanged += this.HandleChanged;
                foreach (var other in properties)
                {
                    this.m_properties.Add(other.Name, other);
                }
            }

            public void Connect(string propertyName, Listener child, bool isChannel)
            {
                if (child != null)
                {
                    // Child names are fixed to the property name, unlike collection items whose
                    // names come from their ChannelId.
                    child.PropertyName = () => propertyName;
                    child.Parent = this;
                    child.IsChannel = isChannel;
                    this.m_children.Add(child);
                }
            }

            public override void Disconnect()
            {
                foreach (var child in this.m_children)
                {
                    child.Disconnect();
                }

                this.m_children.Clear();
                ((INotifyPropertyChanged)this.Target).PropertyChanged -= this.HandleChanged;
            }

            /// <summary>
            /// Reacts only to watched names; e.PropertyName must not be null, since
            /// Dictionary.TryGetValue throws on a null key.
            /// </summary>
            private void HandleChanged(object sender, PropertyChangedEventArgs e)
            {
                if (this.m_properties.TryGetValue(e.PropertyName, out var property))
                {
                    // The callback fires before rewiring, so it sees the new value on the object
                    // while the old subtree is still attached.
                    Notify(e.PropertyName, sender);
                    // Every watched property is rewired on change: the old child, if any, is
                    // detached and a child is built from the new value; for plain values
                    // Initialize returns null and Connect skips it.
                    var value = property.GetValue(this.Target);
                    var childListener = this.m_children.FirstOrDefault(listener => string.Equals(
                        listener.PropertyName(),
                        e.PropertyName,
                        StringComparison.Ordinal));

                    if (childListener != null)
                    {
                        childListener.Disconnect();
                        this.m_children.Remove(childListener);
                    }

                    if (value != null)
                    {
                        // A replaced value keeps the channel flag of its property, so a replaced
                        // channels collection stays out of paths.
                        this.Connect(e.PropertyName, this.Owner.Initialize(value), LoadProperties(this.Target.GetType())[property] == PropertyType.Channels);
                    }
                }
            }
        }

        /// <summary>
        /// Watches one observable collection and keeps one child listener per item, matched to
        /// items by reference.
        /// </summary>
        private sealed class CollectionListener : Listener
        {
            private readonly List<Listener> m_children = new List<Listener>();

            public CollectionListener(PropertyChangeListener owner, INotifyCollectionChanged target)
                : base(owner, target)
            {
                target.CollectionChanged += this.HandleChanged;
            }

            public void Connect(object child, Listener childListener)
            {
                // Evaluated at notification time, so the name follows the item's current ChannelId
                // and does not depend on the item's position.
                childListener.PropertyName = () => GetChannelId(child);
                childListener.Parent = this;
                this.m_children.Add(childListener);
            }

            /// <summary>
            /// Rewires item listeners to match the change, then reports it once as a change of the
            /// owning property; e.g. adding a segment to an epoch reports path [Epochs, epoch's
            /// channel name], objects [root, ZeroCouponEpochSettings, epoch], property Segments,
            /// source epoch.
            /// </summary>
            private void HandleChanged(object sender, NotifyCollectionChangedEventArgs e)
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        foreach (var item in e.NewItems)
                        {
                            this.Connect(item, this.Owner.Initialize(item));
                        }

                        break;
                    case NotifyCollectionChangedAction.Remove:
                        foreach (var oldItem in e.OldItems)
                        {
                            // Items are matched by reference; First throws if no listener tracks
                            // the removed item.
                            var oldListener = this.m_children.First(listener => listener.Target == oldItem);
                            oldListener.Disconnect();
                            this.m_children.Remove(oldListener);
                        }

                        break;
                    case NotifyCollectionChangedAction.Replace:
                        foreach (var oldItem in e.OldItems)
                        {
                            var oldListener = this.m_children.First(listener => listener.Target == oldItem);
                            oldListener.Disconnect();
                            this.m_children.Remove(oldListener);
                        }

                        foreach (var newItem in e.NewItems)
                        {
                            this.Connect(newItem, this.Owner.Initialize(newItem));
                        }

                        break;
                    case NotifyCollectionChangedAction.Reset:
                        // Reset carries no item lists, so all children are dropped and rebuilt
                        // from the collection's current contents.
                        foreach (var child in this.m_children)
                        {
                            child.Disconnect();
                        }

                        this.m_children.Clear();
                        foreach (var item in (IList)this.Target)
                        {
                            this.Connect(item, this.Owner.Initialize(item));
                        }

                        break;
                    // Moving items needs no rewiring because item names come from ChannelId, not
                    // index; the change is still reported.
                    case NotifyCollectionChangedAction.Move:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(e), e, "Unknown Action.");
                }

                // The collection is reported as its parent's property; a collection used as the
                // root has no property name and reports an empty name.
                Notify(this.PropertyName?.Invoke() ?? string.Empty, this.Parent?.Target);
            }

            public override void Disconnect()
            {
                foreach (var child in this.m_children)
                {
                    child.Disconnect();
                }

                this.m_children.Clear();
                ((INotifyCollectionChanged)this.Target).CollectionChanged -= this.HandleChanged;
            }

            /// <summary>
            /// Reads the id through the cached ChannelId property and turns it into the path
            /// segment name via ManuscriptPropertiesBase.CreateChannelPropertyName.
            /// </summary>
            private static string GetChannelId(object target)
            {
                var targetType = target.GetType();
                PropertyInfo channelIdProperty;

                lock (PropertyCache)
                {
                    channelIdProperty = ChannelIdPropertyCache[targetType];
                }

                return ManuscriptPropertiesBase.CreateChannelPropertyName(
                    (string)channelIdProperty.GetValue(target));
            }
        }

        /// <summary>
        /// Common base tracking a listener's parent, its name within that parent, whether it is a
        /// channels collection, and the shared owner.
        /// </summary>
        private abstract class Listener
        {
            protected Listener(PropertyChangeListener owner, object target)
            {
                this.Owner = owner;
                this.Target = target;
            }

            public object Target { get; }

            public Listener Parent { protected get; set; }

            public Func<string> PropertyName { get; set; }

            public bool IsChannel { private get; set; }

            public abstract void Disconnect();

            /// <summary>
            /// Walks from this listener up to the root, skipping channels collection listeners so
            /// paths go straight from an owner to its items.
            /// </summary>
            private IEnumerable<Listener> EnumeratePath()
            {
                var current = this;
                while (current != null)
                {
                    if (!current.IsChannel)
                    {
                        yield return current;
                    }

                    current = current.Parent;
                }
            }

            /// <summary>
            /// Example: changing SegmentType on a segment inside ZeroRateProperties.Epochs gives
            /// path [Epochs, epoch's channel name, segment's channel name], objects [root,
            /// ZeroCouponEpochSettings, epoch, segment], property SegmentType, source segment.
            /// </summary>
            protected void Notify(string propertyName, object source)
            {
                var path = new List<string>();
                var itemsInPath = new List<object>(1);
                this.EnumeratePath().ForEach(listener =>
                {
                    itemsInPath.Add(listener.Target);
                    // The root has no parent and no name, so the path holds one entry fewer than
                    // the object list.
                    if (listener.Parent != null)
                    {
                        path.Add(listener.PropertyName());
                    }
                });

                // Both lists are collected from leaf to root and reversed to run from the root
                // down.
                path.Reverse();
                itemsInPath.Reverse();

                this.Owner.m_callback(path, itemsInPath, propertyName, source);
            }

            protected PropertyChangeListener Owner { get; }
        }
    }
}
