using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using Props = ZallaRen.AnalyticsProperties.Analyses;

namespace ZallaRen.Analytics.Document
{
    /// <summary>
    /// A factory for creating <see cref="RecordBase"/> objects.
    /// </summary>
    public class RecordFactory : RecordFactoryBase
    {
        /// <summary>
        /// Maps a requested record type to the concrete type to instantiate; types not present map
        /// to themselves.
        /// </summary>
        private readonly Dictionary<Type, Type> m_typeMap;

        /// <summary>
        /// Initializes a new instance of the <see cref="RecordFactory"/> class.
        /// </summary>
        /// <param name="resolver">The resolver.</param>
        public RecordFactory(IPerDocumentResolver resolver) : base(resolver)
        {
            m_typeMap = new Dictionary<Type, Type>();

            // These registrations run in the constructor, so every instance starts with
            // DocumentVariable handled.
            RegisterType<Props.DocumentVariable>(Props.VariableFactory.Instantiate);
            RegisterType<Props.DocumentVariable, Props.DocumentVariable>(Props.VariableFactory.Instantiate2);
        }

        /// <summary>
        /// Register a type where the to type derives from the from type.
        /// </summary>
        /// <typeparam name="TFrom">The tyoe requested.</typeparam>
        /// <typeparam name="TTo">The type to instantiate.</typeparam>
        /// <returns>The record factory.</returns>
        public RecordFactory RegisterType<TFrom, TTo>() where TTo : TFrom
        {
            // Dictionary.Add throws on a duplicate key, so each TFrom can be registered only once
            // per factory.
            m_typeMap.Add(typeof (TFrom), typeof (TTo));
            return this;
        }

        /// <summary>
        /// Mapes a type.
        /// </summary>
        /// <param name="type">To type to possibly map.</param>
        /// <returns>The (mapped) type.</returns>
        protected override Type MapType(Type type)
        {
            Type val;
            // Unregistered types pass through unchanged instead of failing.
            return m_typeMap.TryGetValue(type, out val) ? val : type;
        }
    }
}
