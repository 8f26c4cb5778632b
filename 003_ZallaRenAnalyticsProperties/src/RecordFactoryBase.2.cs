/*
 * Builds objects for a requested type and property name by trying registered factory delegates
 * first and then the service provider, and passes each non-null result to the created callbacks.
 * It also holds one ShouldAdd and one ShouldDelete callback at a time, each set through a Use
 * method that returns a handle whose disposal clears it.
 */
using ZallaRen.Common;
using System;
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties
{
    public class RecordFactoryBase : IRecordFactory
    {
        private IServiceProvider serviceProvider;
        /// <summary>
        /// The key is the target type plus a flag: null for factories that take only the name,
        /// false for factories given any source, and true for factories given a
        /// ManuscriptPropertiesBase source. Registering the same key twice throws from
        /// Dictionary.Add.
        /// </summary>
        private readonly Dictionary<(Type type, bool? isValueProperty), Func<string, object, object>> m_factories;
        private readonly List<Action<object>> m_created;

        public RecordFactoryBase(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;

            m_factories = new Dictionary<(Type, bool?), Func<string, object, object>>();
            m_created = new List<Action<object>>();
        }

        public IRecordFactory RegisterType<TType>(Func<string, TType> factory)
        where TType : class
        {
            m_factories.Add((typeof(TType), null), (propertyName, source) => factory(propertyName));

            return this;
        }

        /// <summary>
        /// The key is TFrom, not TTo, so Create finds this factory only when it is asked for TFrom
        /// with a source that is not a ManuscriptPropertiesBase.
        /// </summary>
        public IRecordFactory RegisterType<TFrom, TTo>(Func<string, TFrom, TTo> factory)
        where TFrom : class
        where TTo : class, TFrom
        {
            m_factories.Add((typeof(TFrom), false), (propertyName, source) => factory(propertyName, (TFrom)source));

            return this;
        }

        public IRecordFactory RegisterType<TType>(Func<string, ManuscriptPropertiesBase, TType> factory)
        where TType : class
        {
            m_factories.Add((typeof(TType), true), (propertyName, source) => factory(propertyName, (ManuscriptPropertiesBase)source));

            return this;
        }

        /// <summary>
        /// A type test wraps each callback, so it runs only for created objects that are a T.
        /// </summary>
        public void RegisterCreatedCallback<T>(Action<T> callback)
        {
            m_created.Add((t) =>
            {
                if (t is T i)
                {
                    callback(i);
                }
            });
        }

        /// <summary>
        /// There is a single slot: a later call replaces the earlier callback, and disposing any
        /// handle sets the slot back to null.
        /// </summary>
        public IDisposable UseShouldDeleteCallback(Func<object, bool> callback)
        {
            ShouldDelete = callback;
            return new StopUsingCallback(this, false);
        }

        public Func<object, bool>? ShouldDelete { get; private set; }

        public IDisposable UseShouldAddCallback(Func<string, object, bool> callback)
        {
            ShouldAdd = callback;
            return new StopUsingCallback(this, true);
        }

        public Func<string, object, bool>? ShouldAdd { get; private set; }

        public Func<object, bool>? BlockChannelReuse { get; set; }

        /// <summary>
        /// Callbacks run in the order they were registered, and none of them runs when the chosen
        /// factory returns null.
        /// </summary>
        public object Create(Type targetType, string propertyName, object? source)
        {
            var instance = CreateInstance(targetType, propertyName, source);
            if (instance != null)
            {
                foreach (var callback in m_created)
                {
                    callback(instance);
                }
            }

            return instance;
        }

        private object CreateInstance(Type targetType, string propertyName, object? source)
        {
            if (m_factories.TryGetValue((targetType, null), out var factory))
            {
                return factory(propertyName, source);
            }

            // Reached only when no name-only factory exists: a ManuscriptPropertiesBase source
            // looks up the true key, any other source looks up the false key, and a null source
            // skips both.
            if (source != null && m_factories.TryGetValue((targetType, source is ManuscriptPropertiesBase), out factory))
            {
                return factory(propertyName, source);
            }

            // Subclasses can redirect the type here; the mapped type is used only for the service
            // lookup and the error message, not for the factory keys.
            targetType = MapType(targetType);

            var value = serviceProvider.GetService(targetType);
            if (value == null)
            {
                throw new InvalidOperationException($"{targetType} not registered");
            }

            return value;
        }

        protected virtual Type MapType(Type type)
        {
            return type;
        }

        private sealed class StopUsingCallback : IDisposable
        {
            private RecordFactoryBase recordFactory;
            private bool shouldAdd;

            public StopUsingCallback(RecordFactoryBase factory, bool shouldAdd)
            {
                this.recordFactory = factory;
                this.shouldAdd = shouldAdd;
            }

            public void Dispose()
            {
                if (shouldAdd) recordFactory.ShouldAdd = null;
                else recordFactory.ShouldDelete = null;

                GC.SuppressFinalize(this);
            }
        }
    }
}
