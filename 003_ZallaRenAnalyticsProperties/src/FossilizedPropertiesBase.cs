/*
 * Declares contracts for applying properties to targets, loading records from a store, querying
 * per-property defaults, creating records and mapping record types. Applying and loading both take
 * an IRecordFactory, whose delegates decide reuse blocking, deletion and addition alongside
 * Create.
 */
using ZallaRen.Common;
using System;

namespace ZallaRen.AnalyticsProperties
{
    public interface IGeneratedApplyProperties
    {
        void ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter);
    }

    /// <summary>
    /// Contravariant in T, so an implementation written for a base target type can also stand in
    /// for one typed on a derived target.
    /// </summary>
    public interface IGeneratedApplyProperties<in T>: IGeneratedApplyProperties
    {
        void ApplyTo(T target, IRecordFactory recordFactory, Func<object, string, bool> filter);
    }

    public interface IGeneratedLoadRecord
    {
        void LoadRecordFromStore(ManuscriptPropertiesBase store, IConverter converter, IRecordFactory factory);
    }

    public interface IPropertyDefault
    {
        bool HasDefaultValue(string propertyName);

        object GetDefaultValue(string propertyName);
    }

    public interface IRecordFactory
    {
        object Create(Type targetType, string propertyName = null, object source = null);

        Func<object, bool> BlockChannelReuse {get;set;}

        Func<object, bool> ShouldDelete { get; }

        Func<string, object, bool> ShouldAdd { get; }
    }

    public interface IRecordTypeMapper
    {
        Type GetMappedType(Type type, ManuscriptPropertiesBase properties);
    }
}
