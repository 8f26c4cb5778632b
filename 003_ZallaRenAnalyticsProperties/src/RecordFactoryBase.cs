using System;
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties {
    /// <summary>
    /// Registry for factory and other callback methods used 
    /// when new objects are created during a data update.
    /// </summary>
    public class RecordFactoryBase : IRecordFactory {
        private IServiceProvider m_serviceProvider;
        /// <summary>
        /// The second key part selects the factory kind: null for a plain factory, false for a
        /// typed source, and true for a ManuscriptPropertiesBase source.
        /// </summary>
        private readonly Dictionary<(Type type, bool? source), Func<string, object, object>> m_factories;
        private readonly List<Action<object>> m_created;

        /// <summary>
        /// Creates an instance.
        /// </summary>
        /// <param name="serviceProvider">Points to service provider interface for dynamic lookups of services.</param>
        public RecordFactoryBase(IServiceProvider serviceProvider) {
            m_serviceProvider = serviceProvider;
            m_factories = new Dictionary<(Type, bool?), Func<string, object, object>>();
            m_created = new List<Action<object>>();
        }

        /// <summary>
        /// Registers a factory method for a type.
        /// </summary>
        /// <typeparam name="TType">Type of created objects owned by a store.</typeparam>
        /// <param name="factory">Create callback with property name as argument.</param>
        public IRecordFactory RegisterType<TType>(Func<string, TType> factory) where TType : class {
            // Dictionary.Add throws ArgumentException when the same type and kind are registered
            // twice.
            m_factories.Add(
                (typeof(TType), null), 
                (string propertyName, object source) => factory(propertyName)
                );
            return this;
        }

        /// <summary>
        /// Registers a factory method for a type.
        /// </summary>
        /// <typeparam name="TFrom">This type of the source..</typeparam>
        /// <typeparam name="TTo">The type of the target class. This type must implement the TFrom type.</typeparam>
        /// <param name="factory">This callback will be used when TFrom is instansiated during channel reading.
        /// It has the current type and the property name as arguments.
        /// The callback may return null. In this case the factory callback will be used.</param>
        public IRecordFactory RegisterType<TFrom, TTo>(Func<string, TFrom, TTo> factory) where TFrom : class where TTo : class, TFrom {
            m_factories.Add(
                (typeof(TFrom), false),
                (string propertyName, object source) => factory(propertyName, (TFrom)source)
                );
            return this;
        }

        /// <summary>
        /// Registers a factory method for a type.
        /// </summary>
        /// <typeparam name="TType">Type of created objects owned by a nested manuscript properties storage.</typeparam>
        /// <param name="factory">Create callback with property name as argument.</param>
        public IRecordFactory RegisterType<TType>(Func<string, ManuscriptPropertiesBase, TType> factory) where TType : class {
            m_factories.Add(
                (typeof(TType), true),
                (string propertyName, object source) => factory(propertyName, (ManuscriptPropertiesBase)source)
                );
            return this;
        }

        /// <summary>
        /// Register callback for created objects.
        /// </summary>
        /// <typeparam name="T">Type of the created object.</typeparam>
        /// <param name="callback">This callback will be called for any instance created. It has newly created instance as argument.</param>
        public void RegisterCreatedCallback<T>(Action<T> callback) {
            // The wrapper filters by runtime type, so one list serves all types and non-matching
            // instances are skipped.
            m_created.Add((object t) => {
                if (t is T conv) {
                    callback(conv);
                }
            });
        }

        /// <summary>
        /// Register callback for deletion from a collection.
        /// </summary>
        /// <param name="callback">Callback with value that should be deleted as argument.
        /// The value in the callback is of general type object not the item type instance.
        /// It return true if the value should be deleted and false if the value should be unchanged. 
        /// If the callback is null any value type not used in source type list is deleted.
        /// Set value to null to stop use the callback.</param>
        /// <returns></returns>
        public IDisposable UseShouldDeleteCallback(Func<object, bool>? callback) {
            // Only one ShouldDelete callback exists at a time. A new call replaces the previous
            // one.
            ShouldDelete = callback;
            // Disposing clears whatever callback is set at that moment, including one set by a
            // later call.
            return new StopUsingCallback(this, false);
        }

        /// <summary>
        /// Gets the callback used during deletion from a collection.
        /// </summary>
        public Func<object, bool>? ShouldDelete { get; private set; }


        /// <summary>
        /// Register callback for addition to a collection.
        /// </summary>
        /// <param name="callback">Callback with value and name as argument.
        /// The value in the callback is of general type object not the item type instance.
        /// It returns true if the value should be added and false otherwise. 
        /// If the callback is null any value type in source type list.
        /// Set value to null to stop use the callback.</param>
        /// <returns>An object that when disposed remove the callback.</returns>
        public IDisposable UseShouldAddCallback(Func<string, object, bool>? callback) {
            ShouldAdd = callback;
            return new StopUsingCallback(this, true);
        }

        /// <summary>
        /// Gets the callback used during addition from a collection.
        /// </summary>
        public Func<string, object, bool>? ShouldAdd { get; private set; }

        /// <summary>
        /// Get or sets a callback to determine if a channel item is not in use.
        /// 
        /// This callback is valid for the lifetime of the RecordFactory instance.
        /// </summary>
        public Func<object, bool>? BlockChannelReuse { get; set; }

        /// <inheritdoc />
        public object Create(Type targetType, string propertyName, object source) {
            // Created callbacks run in registration order and only for non-null results.
            var result = CreateInstance(targetType, propertyName, source);
            if (result is not null) {
                foreach (var call in m_created) {
                    call(result);
                }
            }
            return result;
        }

        private object CreateInstance(Type targetType, string propertyName, object source) {
            // Lookup order is the plain factory, then the source-kind factory, then the service
            // provider. A null source skips the second step.
            if (m_factories.TryGetValue((targetType, null), out var factory)) {
                return factory(propertyName, source);
            }
            if (source is not null && m_factories.TryGetValue((targetType, source is ManuscriptPropertiesBase), out factory)) {
                return factory(propertyName, source);
            }
            // MapType applies only to the service-provider fallback, not to registered factories.
            targetType = MapType(targetType);
            var result = m_serviceProvider.GetService(targetType);
            // A missing service throws, so Create returns null only when a registered factory
            // returns null.
            if (result is null) {
                throw new InvalidOperationException($"{targetType} not registered");
            }
            return result;
        }

        /// <summary>
        /// Maps a type to an alternative type that should be instansiated when the suppled type is not found.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>An alternative type.</returns>
        protected virtual Type MapType(Type type) {
            return type;
        }

        private sealed class StopUsingCallback : IDisposable {
            private RecordFactoryBase m_factory;
            private bool m_shouldAdd;

            public StopUsingCallback(RecordFactoryBase factory, bool shouldAdd) {
                m_factory = factory;
                m_shouldAdd = shouldAdd;
            }

            public void Dispose() {
                if (m_shouldAdd) {
                    m_factory.ShouldAdd = null;
                } else {
                    m_factory.ShouldDelete = null;
                }
                GC.SuppressFinalize(this);
            }
        }
    }

}
