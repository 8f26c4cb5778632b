/*
 * Exposes one entity kind's attributes to macro code as typed members, resolving each requested
 * name against the execution context's entity and attribute dictionaries on every lookup.
 * EntityType serves read-only access on an entity and pairs each getter with a null setter. The
 * nested editable type does the same over a MetaAttributeCollection and pairs each getter with a
 * setter. A getter is chosen by attribute kind (entity reference, value-list string or plain
 * value), by whether the attribute can have multiple values, and by its TypeCode. Shared static
 * helpers read values, load referenced entities through the resolved IEntityCatalog, and replace
 * or hide values when setters run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Analytics.Providers.Macro.Instances;
using ZallaRen.Analytics.Providers.Macro.Types;
using ZallaRen.Communication;
using ZallaRen.Communication.Entity;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.DataSeries;

namespace ZallaRen.Analytics.Providers.Macro.Types
{
    /// <summary>
    /// Macro type for one entity kind. Its members are not fixed when it is built: each property
    /// lookup consults the context passed in, so the same instance reflects whatever entity and
    /// attribute definitions that context holds.
    /// </summary>
    public class EntityType : DotNetModuleType<IEntity>
  {
    /// <summary>
    /// With entityName "TimeSeries" the module type name becomes "EntityTypes.TimeSeries"; the
    /// editable type appends "+Editable" to the same prefix.
    /// </summary>
    public EntityType(string entityName) : base("System", "EntityTypes." + entityName)
    {
      EntityName = entityName;
    }

    public string EntityName { get; }

    /// <summary>
    /// Only the nested name "Editable" resolves, yielding the editable counterpart for the same
    /// entity name; any other name fails with a null type.
    /// </summary>
    public override bool TryGetType(string name, out MacroType type)
    {
      if (name == "Editable")
      {
        type = new EditableEntityType(EntityName);
        return true;
      }

      type = null;
      return false;
    }

    /// <summary>
    /// Returns a (getter, setter) pair whose setter is always null here. Lookup order: the entity
    /// must be defined in the context, static names are handled next, then the attribute must not
    /// be hidden and must exist in the attribute dictionary. After that come the Frequency and
    /// PrimName special cases, entity references, value-list strings, then multi-valued and
    /// single-valued plain types. Every unmatched path ends in (null, null).
    /// </summary>
    public override async Task<(MacroMember, MacroMember)> TryGetProperty(IMacroExecutionContext context, bool isStatic, string name)
    {
      if (context.Entities.TryGetValue(EntityName, out EntityDefinition definition))
      {
        if (isStatic)
        {
          if (name == "TitleAttributes")
          {
            // Rebuilt on each call from the definition found at lookup time, so every invocation
            // returns a new list of string instances.
            MacroInstance List() => new ListInstance(new ListType(MacroType.String), definition.TitleAttributes.Select(s => (MacroInstance)new DotNetInstance<string>(MacroType.String, s)).ToList());
            return (new DotNetFunction(name, new ListType(MacroType.String), Array.Empty<MacroType>(), (c, i, a) => Task.FromResult(List())), null);
          }

          return (null, null);
        }

        // An attribute listed as hidden for this entity is rejected even when the attribute
        // dictionary defines it.
        if (!definition.HiddenAttributes.Contains(name) && context.Attributes.TryGetValue(name, out DictionaryAttributeDefinition attr))
        {
          switch (name)
          {
            // Frequency is stored as a raw string and parsed by ParseFrequency; when it is missing
            // the getter returns a Frequency instance with no value rather than null.
            case "Frequency":
              return (new DotNetPropertyGetter<IEntity, SeriesCalendarFrequency>(name, MacroType.Frequency, (c, i) =>
              {
                if (!i.MetaAttributes.TryGetFirstValue<string>(name, out string rawFrequency))
                  return new DotNetInstance<SeriesCalendarFrequency>(MacroType.Frequency);

                return new DotNetInstance<SeriesCalendarFrequency>(MacroType.Frequency, WellKnownAttributeNames.ParseFrequency(rawFrequency));
              }), null);

            // The primary name is returned passed through Identifier.Quote, not as stored; a
            // missing value gives a valueless string instance.
            case "PrimName":
              return (new DotNetPropertyGetter<IEntity, string>(name, MacroType.String, (c, i) =>
              {
                if (!i.MetaAttributes.TryGetFirstValue<string>(name, out string primName))
                  return new DotNetInstance<string>(MacroType.String);

                return new DotNetInstance<string>(MacroType.String, Identifier.Quote(primName));
              }), null);

            default:
              // Entity-valued attributes hold primary names. The attribute name is used as the
              // entity name of the result type, so an attribute named "Country" yields
              // EntityType("Country"). Multi-valued ones become a zero-argument function that
              // loads every referenced entity; single-valued ones become a getter that loads one.
              if (attr.IsEntity)
              {
                if (attr.CanHaveMultipleValues)
                {
                  var listType = new ListType(new EntityType(name));
                  return (new DotNetFunction(name, listType, Array.Empty<MacroType>(), (c, i, a) => GetEntityList(c, listType, name, i)), null);
                }
                else
                {
                  return (new DotNetPropertyGetter<IEntity, IEntity>(name, new EntityType(name), (c, i) => GetEntity(c, i.MetaAttributes, name)), null);
                }
              }

              // Value-list strings are typed as AttributeType<string> bound to the attribute name.
              // The single-valued getter returns null, not a valueless instance, when the
              // attribute is absent.
              if (attr.UsesValueList && attr.TypeCode == TypeCode.String)
              {
                if (attr.CanHaveMultipleValues)
                {
                  var listType = new ListType(new AttributeType<string>(name));
                  return (new DotNetFunction(name, listType, Array.Empty<MacroType>(), (c, i, a) => GetValueList<string>(listType, name, i)), null);
                }
                else
                {
                  var type = new AttributeType<string>(name);
                  return (new DotNetPropertyGetter<IEntity, string>(name, type, (c, i) => !i.MetaAttributes.TryGetFirstValue<string>(name, out string v) ? null : v), null);
                }
              }

              // Multi-valued attributes are exposed as zero-argument functions returning lists,
              // single-valued ones as property getters; a TypeCode outside the five handled cases
              // yields (null, null).
              if (attr.CanHaveMultipleValues)
              {
                switch (attr.TypeCode)
                {
                  case TypeCode.Boolean:
                    {
                      var listType = new ListType(MacroType.Boolean);
                      return (new DotNetFunction(name, listType, Array.Empty<MacroType>(), (c, i, arg) => GetValueList<bool>(listType, name, i)), null);
                    }

                  case TypeCode.Int32:
                    {
                      var listType = new ListType(MacroType.Integer);
                      return (new DotNetFunction(name, listType, Array.Empty<MacroType>(), (c, i, arg) => GetValueList<int>(listType, name, i)), null);
                    }

                  case TypeCode.Double:
                    {
                      var listType = new ListType(MacroType.Double);
                      return (new DotNetFunction(name, listType, Array.Empty<MacroType>(), (c, i, arg) => GetValueList<double>(listType, name, i)), null);
                    }

                  case TypeCode.DateTime:
                    {
                      // A Restriction of "date" selects the Date item type instead of DateTime;
                      // the stored values are read as DateTime either way.
                      var listType = attr.Restriction == "date" ? new ListType(MacroType.Date) : new ListType(MacroType.DateTime);
                      return (new DotNetFunction(name, listType, Array.Empty<MacroType>(), (c, i, arg) => GetValueList<DateTime>(listType, name, i)), null);
                    }

                  case TypeCode.String:
                    {
                      var listType = new ListType(MacroType.String);
                      return (new DotNetFunction(name, listType, Array.Empty<MacroType>(), (c, i, arg) => GetValueList<string>(listType, name, i)), null);
                    }

                  default:
                    return (null, null);
                }
              }
              else
              {
                switch (attr.TypeCode)
                {
                  case TypeCode.Boolean:
                    // Identity conversion; GetValue returns a valueless Boolean instance when the
                    // attribute has no value.
                    return (new DotNetPropertyGetter<IEntity, bool>(name, MacroType.Boolean, (c, i) => GetValue<bool, bool>(MacroType.Boolean, i.MetaAttributes, name, v => v)), null);

                  case TypeCode.Int32:
                    return (new DotNetPropertyGetter<IEntity, int>(name, MacroType.Integer, (c, i) => GetValue<int, int>(MacroType.Integer, i.MetaAttributes, name, v => v)), null);

                  case TypeCode.Double:
                    return (new DotNetPropertyGetter<IEntity, double>(name, MacroType.Double, (c, i) => GetValue<double, double>(MacroType.Double, i.MetaAttributes, name, v => v)), null);

                  case TypeCode.DateTime:
                    if (attr.Restriction == "date")
                    {
                      return (new DotNetPropertyGetter<IEntity, DateTime>(name, MacroType.Date, (c, i) => GetValue<DateTime, DateTime>(MacroType.Date, i.MetaAttributes, name, d => d)), null);
                    }
                    else
                    {
                      return (new DotNetPropertyGetter<IEntity, DateTime>(name, MacroType.DateTime, (c, i) => GetValue<DateTime, DateTime>(MacroType.DateTime, i.MetaAttributes, name, d => d)), null);
                    }

                  case TypeCode.String:
                    return (new DotNetPropertyGetter<IEntity, string>(name, MacroType.String, (c, i) => GetValue<string, string>(MacroType.String, i.MetaAttributes, name, v => v)), null);

                  default:
                    return (null, null);
                }
              }
          }
        }
      }

      return (null, null);
    }

    /// <summary>
    /// The static side offers only Editable() with no arguments, which produces a new empty
    /// collection. The instance side offers both CopyForEditing overloads, LastPeriodEndDate for
    /// time series, and == and != between entities of the same kind. When nothing matches, the
    /// instance side yields a null member and the static side yields MacroType.NullMemberResult.
    /// </summary>
    public override Task<MacroMember> TryGetFunction(IMacroExecutionContext context, bool isStatic, string name, IReadOnlyList<MacroType> parameterTypes)
    {
      if (isStatic)
      {
        if (name == "Editable" && parameterTypes.Count == 0)
        {
          var type = new EditableEntityType(EntityName);
          return Task.FromResult<MacroMember>(new DotNetPropertyGetter<MetaAttributeCollection>(name, type, c => Task.FromResult(new MetaAttributeCollection())));
        }
        else
        {
          return MacroType.NullMemberResult;
        }
      }

      MacroMember func = null;

      // Copies only the named attributes the entity actually has. Names it lacks are skipped
      // silently, so a list of "A" and "B" on an entity carrying only A yields a collection
      // holding A alone.
      if (name == "CopyForEditing" && parameterTypes.Count == 1 && parameterTypes[0] is ListType listType && Equals(listType.ItemType, MacroType.String))
      {
        var type = new EditableEntityType(EntityName);
        func = new DotNetFunction(name, type, parameterTypes, (c, i, args) =>
        {
          var entity = i.Unwrap<IEntity>();
          var attrList = (IListInstance)args[0];
          var editable = new MetaAttributeCollection();

          foreach (var attrName in attrList.Select(a => a.Unwrap<string>()))
          {
            if (entity.MetaAttributes.TryGetValues(attrName, out var attrValues))
            {
              editable.Add(attrName, attrValues);
            }
          }

          return Task.FromResult((MacroInstance)new DotNetInstance<MetaAttributeCollection>(type, editable));
        });
      }
      else if (name == "CopyForEditing" && parameterTypes.Count == 0)
      {
        // The no-argument overload builds the editable collection from all of the entity's meta
        // attributes.
        func = new DotNetPropertyGetter<IEntity, MetaAttributeCollection>(name, new EditableEntityType(EntityName), (c, i) => new MetaAttributeCollection(i.MetaAttributes, false));
      }
      else if (name == "LastPeriodEndDate" && parameterTypes.Count == 0 && EntityName == "TimeSeries")
      {
        func = new DotNetFunction(name, MacroType.Date, parameterTypes, LastPeriodEndDate);
      }
      else if (parameterTypes.Count == 1 && parameterTypes[0] is EntityType other && EntityName == other.EntityName)
      {
        switch (name)
        {
          case "==":
            func = new DotNetBinaryOperation<IEntity, IEntity, bool>(name, MacroType.Boolean, parameterTypes, (c, left, right) => left.PrimaryName == right.PrimaryName);
            break;

          case "!=":
            func = new DotNetBinaryOperation<IEntity, IEntity, bool>(name, MacroType.Boolean, parameterTypes, (c, left, right) => left.PrimaryName != right.PrimaryName);
            break;
        }
      }

      return Task.FromResult(func);
    }

    /// <summary>
    /// Needs both LastValueDate and Frequency; if either is missing the result is a valueless Date.
    /// For Irregular frequency the last value date is returned unchanged. Otherwise it builds a
    /// SeriesCalendar from that frequency, a full week and the last value date, and returns the end
    /// time of index 0. The work is synchronous and wrapped in a completed task.
    /// </summary>
    private static Task<MacroInstance> LastPeriodEndDate(IMacroExecutionContext context, MacroInstance instance, IReadOnlyList<MacroInstance> arguments)
    {
      MacroInstance LastPeriodEndDate()
      {
        var tserie = instance.Unwrap<IEntity>();

        if (!tserie.MetaAttributes.TryGetFirstValue<DateTime>("LastValueDate", out DateTime lastValueDate))
          return new DotNetInstance<DateTime>(MacroType.Date);

        if (!tserie.MetaAttributes.TryGetFirstValue<string>("Frequency", out string rawFrequency))
          return new DotNetInstance<DateTime>(MacroType.Date);

        var frequency = WellKnownAttributeNames.ParseFrequency(rawFrequency);

        if (frequency == SeriesCalendarFrequency.Irregular)
          return new DotNetInstance<DateTime>(MacroType.Date, lastValueDate);

        var lastPeriodEndDate = new SeriesCalendar(frequency, Weekdays.FullWeek, lastValueDate, 0, 0).GetEndTimeFromIndex(0);
        return new DotNetInstance<DateTime>(MacroType.Date, lastPeriodEndDate);
      }

      return Task.FromResult(LastPeriodEndDate());
    }

    /// <summary>
    /// Returns an empty list when the instance does not unwrap to an entity or the attribute has no
    /// values. Values are first ordered by the attribute definition's SortValues, so the result
    /// follows that order. All loads are started together and awaited with WhenAll, and each
    /// download is unwrapped by Result with a failure message.
    /// </summary>
    private static async Task<MacroInstance> GetEntityList(IMacroExecutionContext context, ListType listType, string name, MacroInstance instance)
    {
      var result = new List<MacroInstance>();

      if (instance.TryUnwrap(out IEntity t) && t.MetaAttributes.TryGetValues(name, out var values))
      {
        var sortedValues = await context.Attributes[name].SortValues(values).ConfigureAwait(false);
        DownloadResult<IEntity>[] loadedEntities = await Task.WhenAll(context.Resolver.Resolve<IEntityCatalog>().LoadEntitiesAsync(sortedValues.Cast<string>(), context.CalculationContext)).ConfigureAwait(false);

        foreach (var entity in loadedEntities)
        {
          result.Add(new DotNetInstance<IEntity>(listType.ItemType, entity.Result("Failed to load entity.")));
        }
      }

      return new ListInstance(listType, result);
    }

    /// <summary>
    /// Takes only the first value as the referenced primary name and loads a single entity; Single
    /// requires exactly one download result. Returns null when the attribute has no value.
    /// </summary>
    private static async Task<IEntity> GetEntity(IMacroExecutionContext context, MetaAttributeCollection instance, string name)
    {
      if (instance.TryGetFirstValue<string>(name, out string primName))
      {
        DownloadResult<IEntity> result = (await Task.WhenAll(context.Resolver.Resolve<IEntityCatalog>().LoadEntitiesAsync(new[] { primName }, context.CalculationContext)).ConfigureAwait(false)).Single();
        return result.Result("Failed to load entity.");
      }

      return null;
    }

    /// <summary>
    /// Cast requires the stored values to already be of TValue; a value of another type makes Cast
    /// throw InvalidCastException. A missing attribute, or an instance that is not an entity,
    /// yields an empty list of the same list type.
    /// </summary>
    private static Task<MacroInstance> GetValueList<TValue>(ListType listType, string name, MacroInstance instance)
    {
      if (instance.TryUnwrap(out IEntity t) && t.MetaAttributes.TryGetValues(name, out var values))
      {
        var result = values.Cast<TValue>().Select(v => new DotNetInstance<TValue>(listType.ItemType, v)).ToList<MacroInstance>();
        return Task.FromResult<MacroInstance>(new ListInstance(listType, result));
      }

      return Task.FromResult<MacroInstance>(new ListInstance(listType));
    }

    /// <summary>
    /// Existing values are removed first, so assignment replaces rather than appends. A list that
    /// has a value stores each item converted by the converter (for example, entities become their
    /// primary names). A valueless list hides the attribute instead of leaving it empty. Setters
    /// produce no value, so null is returned.
    /// </summary>
    private static Task<MacroInstance> SetValueList<TValue, TMeta>(MacroInstance instance, MacroInstance value, string name, Func<TValue, TMeta> converter)
    {
      var attrs = instance.Unwrap<MetaAttributeCollection>();
      var values = (IListInstance)value;

      attrs.Remove(name);

      if (values.HasValue)
      {
        attrs.Add(name, values.Select(v => v.Unwrap<TValue>()).Select(converter).Cast<object>().ToList());
      }
      else
      {
        attrs.Hide(name);
      }

      return Task.FromResult<MacroInstance>(null);
    }

    /// <summary>
    /// Only the first stored value is read and passed through convert; when there is none the
    /// result is a valueless instance of the given macro type.
    /// </summary>
    private static DotNetInstance<TResult> GetValue<TMeta, TResult>(MacroType type, MetaAttributeCollection entity, string name, Func<TMeta, TResult> convert)
    {
      if (entity.TryGetFirstValue<TMeta>(name, out TMeta value))
      {
        return new DotNetInstance<TResult>(type, convert(value));
      }
      else
      {
        return new DotNetInstance<TResult>(type);
      }
    }

    /// <summary>
    /// Same replace rule as SetValueList: old values are removed, then the converted value is
    /// added, or the attribute is hidden when the value cannot be unwrapped as TValue.
    /// </summary>
    private static Task<MacroInstance> SetValue<TValue, TMeta>(MacroInstance instance, string name, MacroInstance value, Func<TValue, TMeta> convert)
    {
      var attrs = instance.Unwrap<MetaAttributeCollection>();
      attrs.Remove(name);

      if (value.TryUnwrap(out TValue val))
      {
        attrs.Add(name, convert(val));
      }
      else
      {
        attrs.Hide(name);
      }

      return Task.FromResult<MacroInstance>(null);
    }

    /// <summary>
    /// Editable counterpart that operates on a MetaAttributeCollection instead of an entity, so the
    /// collection can be changed without touching the entity it came from.
    /// </summary>
    private sealed class EditableEntityType : DotNetModuleType<MetaAttributeCollection>
    {
      public EditableEntityType(string entityName) : base("System", "EntityTypes." + entityName + "+Editable")
      {
        EntityName = entityName;
      }

      public string EntityName { get; }

      /// <summary>
      /// Only Remove with a single AttributeDefinitionType argument resolves; its return type is
      /// null because it produces no value. Any other function name gives a null member, including
      /// static calls.
      /// </summary>
      public override Task<MacroMember> TryGetFunction(IMacroExecutionContext context, bool isStatic, string name, IReadOnlyList<MacroType> parameterTypes)
      {
        if (name == "Remove" && parameterTypes.Count == 1 && parameterTypes[0] is AttributeDefinitionType attributeDefinition)
        {
          var member = new DotNetFunction(name, null, parameterTypes, (c, i, a) =>
          {
            var attrs = i.Unwrap<MetaAttributeCollection>();
            // Same sequence the setters use for a missing value: clear the stored values, then
            // hide the name.
            attrs.Remove(attributeDefinition.AttributeName);
            attrs.Hide(attributeDefinition.AttributeName);
            return Task.FromResult<MacroInstance>(null);
          });

          return Task.FromResult<MacroMember>(member);
        }

        return Task.FromResult<MacroMember>(null);
      }

      /// <summary>
      /// Static lookups and Frequency are always refused here. PrimName has no special case, so it
      /// resolves like any other attribute that passes the hidden and dictionary checks. Each match
      /// returns a getter together with a setter taking one argument of the getter's type.
      /// </summary>
      public override async Task<(MacroMember, MacroMember)> TryGetProperty(IMacroExecutionContext context, bool isStatic, string name)
      {
        if (isStatic || name == "Frequency")
          return (null, null);

        if (context.Entities.TryGetValue(EntityName, out EntityDefinition definition) && !definition.HiddenAttributes.Contains(name) && context.Attributes.TryGetValue(name, out DictionaryAttributeDefinition attr))
        {
          if (attr.IsEntity)
          {
            if (attr.CanHaveMultipleValues)
            {
              var listType = new ListType(new EntityType(name));
              // The getter still goes through GetEntityList, while the setter stores each entity's
              // primary name, the same form the entity getter reads.
              return (new DotNetFunction(name, listType, Array.Empty<MacroType>(), (c, i, a) => GetEntityList(c, listType, name, i)), new DotNetFunction(name, null, new MacroType[] { listType },
                (c, i, a) => SetValueList<IEntity, string>(i, a[0], name, v => v.PrimaryName)));
            }
            else
            {
              // The setter stores the entity's primary name; GetEntity later reads that name back
              // and reloads the entity from the catalog.
              return (new DotNetPropertyGetter<MetaAttributeCollection, IEntity>(name, new EntityType(name), (c, i) => GetEntity(c, i, name)), new DotNetFunction(name, null, new MacroType[] { new EntityType(name) },
                (c, i, a) => SetValue<IEntity, string>(i, name, a[0], v => v.PrimaryName)));
            }
          }

          if (attr.UsesValueList && attr.TypeCode == TypeCode.String)
          {
            if (attr.CanHaveMultipleValues)
            {
              var listType = new ListType(new AttributeType<string>(name));
              return (new DotNetFunction(name, listType, Array.Empty<MacroType>(), (c, i, a) => GetValueList<string>(listType, name, i)), new DotNetFunction(name, null, new MacroType[] { listType },
                (c, i, a) => SetValueList<string, string>(i, a[0], name, v => v)));
            }
            else
            {
              var type = new AttributeType<string>(name);
              return (new DotNetPropertyGetter<MetaAttributeCollection, string>(name, type, (c, i) => !i.TryGetFirstValue<string>(name, out string v) ? null : v), new DotNetFunction(name, null, new MacroType[] { type },
                (c, i, a) => SetValue<string, string>(i, name, a[0], v => v)));
            }
          }

          if (attr.CanHaveMultipleValues)
          {
            switch (attr.TypeCode)
            {
              case TypeCode.Boolean:
                {
                  var listType = new ListType(MacroType.Boolean);
                  return (new DotNetFunction(name, listType, Array.Empty<MacroType>(), (c, i, arg) => GetValueList<bool>(listType, name, i)), new DotNetFunction(name, null, new MacroType[] { listType },
                    (c, i, a) => SetValueList<bool, bool>(i, a[0], name, v => v)));
                }

              case TypeCode.Int32:
                {
                  var listType = new ListType(MacroType.Integer);
                  return (new DotNetFunction(name, listType, Array.Empty<MacroType>(), (c, i, arg) => GetValueList<int>(listType, name, i)), new DotNetFunction(name, null, new MacroType[] { listType },
                    (c, i, a) => SetValueList<int, int>(i, a[0], name, v => v)));
                }

              case TypeCode.Double:
                {
                  var listType = new ListType(MacroType.Double);
                  return (new DotNetFunction(name, listType, Array.Empty<MacroType>(), (c, i, arg) => GetValueList<double>(listType, name, i)), new DotNetFunction(name, null, new MacroType[] { listType },
                    (c, i, a) => SetValueList<double, double>(i, a[0], name, v => v)));
                }

              case TypeCode.DateTime:
                if (attr.Restriction == "date")
                {
                  var listType = new ListType(MacroType.Date);
                  return (new DotNetFunction(name, listType, Array.Empty<MacroType>(), (c, i, arg) => GetValueList<DateTime>(listType, name, i)), new DotNetFunction(name, null, new MacroType[] { listType },
                    (c, i, a) => SetValueList<DateTime, DateTime>(i, a[0], name, v =>
                    {
                      // UTC values are converted to local time before the time part is dropped, so
                      // the stored value is the local calendar day. Local and Unspecified values
                      // keep their own day, and the rebuilt DateTime has Kind Unspecified.
                      if (v.Kind == DateTimeKind.Utc)
                        v = v.ToLocalTime();

                      return new DateTime(v.Year, v.Month, v.Day);
                    })));
                }
                else
                {
                  var listType = new ListType(MacroType.DateTime);
                  return (new DotNetFunction(name, listType, Array.Empty<MacroType>(), (c, i, arg) => GetValueList<DateTime>(listType, name, i)), new DotNetFunction(name, null, new MacroType[] { listType },
                    (c, i, a) => SetValueList<DateTime, DateTime>(i, a[0], name, v =>
                    {
                      // DateTime values are stored in UTC; ToUniversalTime treats an Unspecified
                      // value as local time.
                      return v.ToUniversalTime();
                    })));
                }

              case TypeCode.String:
                {
                  var listType = new ListType(MacroType.String);
                  return (new DotNetFunction(name, listType, Array.Empty<MacroType>(), (c, i, arg) => GetValueList<string>(listType, name, i)), new DotNetFunction(name, null, new MacroType[] { listType },
                    (c, i, a) => SetValueList<string, string>(i, a[0], name, v => v)));
                }

              default:
                return (null, null);
            }
          }
          else
          {
            switch (attr.TypeCode)
            {
              case TypeCode.Boolean:
                return (new DotNetPropertyGetter<MetaAttributeCollection, bool>(name, MacroType.Boolean, (c, i) => GetValue<bool, bool>(MacroType.Boolean, i, name, v => v)), new DotNetFunction(name, null, new MacroType[] { MacroType.Boolean },
                    (c, i, a) => SetValue<bool, bool>(i, name, a[0], v => v)));

              case TypeCode.Int32:
                return (new DotNetPropertyGetter<MetaAttributeCollection, int>(name, MacroType.Integer, (c, i) => GetValue<int, int>(MacroType.Integer, i, name, v => v)), new DotNetFunction(name, null, new MacroType[] { MacroType.Integer },
                    (c, i, a) => SetValue<int, int>(i, name, a[0], v => v)));

              case TypeCode.Double:
                return (new DotNetPropertyGetter<MetaAttributeCollection, double>(name, MacroType.Double, (c, i) => GetValue<double, double>(MacroType.Double, i, name, v => v)), new DotNetFunction(name, null, new MacroType[] { MacroType.Double },
                    (c, i, a) => SetValue<double, double>(i, name, a[0], v => v)));

              case TypeCode.DateTime:
                if (attr.Restriction == "date")
                {
                  return (new DotNetPropertyGetter<MetaAttributeCollection, DateTime>(name, MacroType.Date, (c, i) => GetValue<DateTime, DateTime>(MacroType.Date, i, name, d => d)), new DotNetFunction(name, null, new MacroType[] { MacroType.Date },
                    (c, i, a) => SetValue<DateTime, DateTime>(i, name, a[0], v =>
                    {
                      // Same date normalisation as the multi-valued case: UTC becomes local, then
                      // only year, month and day are kept.
                      if (v.Kind == DateTimeKind.Utc)
                        v = v.ToLocalTime();

                      return new DateTime(v.Year, v.Month, v.Day);
                    })));
                }
                else
                {
                  return (new DotNetPropertyGetter<MetaAttributeCollection, DateTime>(name, MacroType.DateTime, (c, i) => GetValue<DateTime, DateTime>(MacroType.DateTime, i, name, d => d)), new DotNetFunction(name, null, new MacroType[] { MacroType.DateTime },
                    (c, i, a) => SetValue<DateTime, DateTime>(i, name, a[0], v =>
                    {
                      // Single DateTime values are normalised to UTC, matching the list setter
                      // above.
                      return v.ToUniversalTime();
                    })));
                }

              case TypeCode.String:
                return (new DotNetPropertyGetter<MetaAttributeCollection, string>(name, MacroType.String, (c, i) => GetValue<string, string>(MacroType.String, i, name, v => v)), new DotNetFunction(name, null, new MacroType[] { MacroType.String },
                    (c, i, a) => SetValue<string, string>(i, name, a[0], v => v)));
            }
          }
        }

        // Reached when the entity is undefined, the attribute is hidden or unknown, or the
        // single-valued TypeCode has no case above; the last of these falls out of the switch
        // because it has no default.
        return (null, null);
      }
    }
  }
}
