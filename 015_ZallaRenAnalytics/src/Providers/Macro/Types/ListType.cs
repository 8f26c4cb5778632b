/*
 * Describes the macro type of a list whose items share one ItemType, and resolves the properties
 * and functions a macro script may call on such a list. TryGetProperty and TryGetFunction match
 * the requested name and argument types. They return null when nothing matches, or else a
 * DotNetFunction whose callback runs later against a list instance. Entity lists gain attribute
 * projections, attribute comparisons, entity-membership filters and attribute orderings, while
 * attribute-value lists and comparable lists gain Sort. The private static helpers do the runtime
 * work: most cast the instance to IListInstance, throw when the list has no value, evaluate a
 * getter for each item concurrently with Task.WhenAll, and build a new ListInstance of the kept
 * items.
 */
using ZallaRen.Analytics.Providers.Macro.Instances;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZallaRen.Analytics.Providers.Macro.Types
{
	/// <summary>
	/// A list type is identified by its item type; ToString renders it as the item type followed by
	/// [], so an item type printing as Decimal gives Decimal[].
	/// </summary>
	public class ListType : DotNetModuleType
	{
		public ListType(MacroType itemType)
			: base("System", "List")
		{
			ItemType = itemType;
			// NullInstance is built once per type and receives this, so the empty instance carries
			// this exact list type.
			NullInstance = new ListInstance(this);
		}

		public MacroType ItemType { get; }

		public override string ToString()
		{
			return $"{ItemType}[]";
		}

		/// <summary>
		/// IsValid accepts any CLR type assignable to IList&lt;MacroType&gt;, whatever the
		/// ItemType.
		/// </summary>
		public override bool IsValid(Type type)
		{
			return typeof(IList<MacroType>).IsAssignableFrom(type);
		}

		public override MacroInstance NullInstance { get; }

		/// <summary>
		/// Lists have no static members, so static access never matches. Only the first slot of the
		/// returned pair is ever filled here; the second is always null.
		/// </summary>
		public override async Task<(MacroMember, MacroMember)> TryGetProperty(IMacroExecutionContext context, bool isStatic, string name)
		{
			if (isStatic)
			{
				return (null, null);
			}

			switch (name)
			{
			// IsEmpty and Count take no arguments, and their callbacks read the list instance's
			// own property.
			case "IsEmpty":
				return (new DotNetFunction(name, Boolean, Array.Empty<MacroType>(),
					(c, i, p) => ListOperation(
						i,
						l => l.IsEmpty)), null);

			case "Count":
				return (new DotNetFunction(name, Integer, Array.Empty<MacroType>(),
					(c, i, p) => ListOperation(
						i,
						l => l.Count)), null);
			}

			// For entity items, any other property name is projected over the list: the entity
			// getter is resolved once here and applied to every item when the function runs.
			if (ItemType is EntityType t)
			{
				var (getter, indexer) = await t.TryGetProperty(context, false, name)
					.ConfigureAwait(false);

				if (getter != null)
				{
					// When the getter itself returns a list, the per-item lists are flattened into
					// one list of the inner item type. Three entities each holding two values
					// therefore give up to six items, not three lists.
					if (getter.ReturnType is ListType r)
					{
						var listType = new ListType(r.ItemType);

						return (new DotNetFunction(name, listType,
							Array.Empty<MacroType>(),
							async (c, i, a) =>
							{
								// Getter calls for all items run concurrently, and Task.WhenAll
								// returns results in source order.
								var l = await Task.WhenAll(((IListInstance)i)
									.Select(v => getter.Invoke(c, v, Array.Empty<MacroInstance>())))
									.ConfigureAwait(false);
								// Values without HasValue are dropped after flattening, so the
								// result may be shorter than the sum of inner counts.
								return new ListInstance(listType, l
									.Cast<IListInstance>()
									.SelectMany(v => v)
									.Where(v => v.HasValue)
									.ToList());
							}), null);
					}

					// For a scalar getter, the result holds one entry per item, minus those whose
					// value is empty.
					var listType2 = new ListType(getter.ReturnType);

					return (new DotNetFunction(name, listType2,
						Array.Empty<MacroType>(),
						async (c, i, a) =>
						{
							var l = await Task.WhenAll(((IListInstance)i)
								.Select(v => getter.Invoke(c, v, Array.Empty<MacroInstance>())))
								.ConfigureAwait(false);
							return new ListInstance(listType2, l
								.Where(v => v.HasValue)
								.ToList());
						}), null);
				}
			}

			return (null, null);
		}

		/// <summary>
		/// Null means the list offers no such overload. Generic functions are checked first for
		/// every item type, then entity-specific ones, then Sort for attribute-value or comparable
		/// items.
		/// </summary>
		public override async Task<MacroMember> TryGetFunction(IMacroExecutionContext context, bool isStatic, string name,
			IReadOnlyList<MacroType> parameterTypes)
		{
			if (isStatic)
			{
				return null;
			}

			switch (name)
			{
			// First and Last return ItemType and defer to the list instance's own First and Last.
			case "First" when parameterTypes.Count == 0:
				return new DotNetFunction(name, ItemType, Array.Empty<MacroType>(), (c, i, p) => ListOperation(
					i,
					l => l.First()));

			case "Last" when parameterTypes.Count == 0:
				return new DotNetFunction(name, ItemType, Array.Empty<MacroType>(), (c, i, p) => ListOperation(
					i,
					l => l.Last()));

			// OrderBy with a lambda needs a delegate whose single parameter equals ItemType and
			// whose result is comparable, or is a list of comparable values. The sorted list keeps
			// this type.
			case "OrderBy" when parameterTypes.Count == 1 && parameterTypes[0] is DelegateType d &&
			                    d.Parameters.SingleIfOnlyOneOrDefault()?.Equals(ItemType) == true &&
			                     (d.ReturnType.IsComparable || d.ReturnType is ListType l && l.ItemType.IsComparable):
				return new DotNetFunction(name, this, parameterTypes, (c, i, a) =>
					((IListInstance)i).OrderBy(c, a[0].Unwrap<MacroMember>()));

			case "OrderByDescending" when parameterTypes.Count == 1 && parameterTypes[0] is DelegateType d &&
			                              d.Parameters.SingleIfOnlyOneOrDefault()?.Equals(ItemType) == true &&
			                               (d.ReturnType.IsComparable || d.ReturnType is ListType l && l.ItemType.IsComparable):
				return new DotNetFunction(name, this, parameterTypes, (c, i, a) =>
					((IListInstance)i).OrderByDescending(c, a[0].Unwrap<MacroMember>()));

			// Where with a lambda needs a Boolean result, and IListInstance.Where evaluates the
			// unwrapped delegate member.
			case "Where" when parameterTypes.Count == 1 && parameterTypes[0] is DelegateType d &&
			                  d.Parameters.SingleIfOnlyOneOrDefault()?.Equals(ItemType) == true &&
			                   Equals(d.ReturnType, Boolean):
				return new DotNetFunction(name, this, parameterTypes, (c, i, a) =>
					((IListInstance)i).Where(c, a[0].Unwrap<MacroMember>()));

			// Contains matches only when the argument type equals ItemType.
			case "Contains" when parameterTypes.Count == 1 && ItemType.Equals(parameterTypes[0]):
				return new DotNetFunction(name, Boolean, parameterTypes, (c, i, a) => ((IListInstance)i).Contains(a[0]));
			}

			if (ItemType is EntityType entityType)
			{
				switch (name)
				{
				// Sort on entities looks up the attribute definition named after the entity, and
				// it is refused for TimeSeries.
				case "Sort" when parameterTypes.Count == 0 && entityType.EntityName != "TimeSeries":
					return new DotNetFunction(name, this, parameterTypes, (c, i, a) =>
						SortEntities(c, this, entityType.EntityName, i));

				// Single-argument Where dispatches on the argument's macro type. An attribute
				// value keeps items whose attribute is equal to it. An attribute definition keeps
				// items whose attribute has a value. An entity or entity list filters by
				// meta-attribute membership.
				case "Where" when parameterTypes.Count == 1:
					switch (parameterTypes[0])
					{
					case IAttributeType attributeType:
						return await CreateFilter(context, name, parameterTypes, attributeType.AttributeName, 0,
								(v, a) => v.CompareTo(a) == 0)
							.ConfigureAwait(false);

					case AttributeDefinitionType attributeType:
						return await CreateFilter(context, name, parameterTypes, attributeType.AttributeName,
								v => v.HasValue)
							.ConfigureAwait(false);

					case EntityType attributeType:
						return new DotNetFunction(name, this, parameterTypes, WhereEntity);

					case ListType listType when listType.ItemType is EntityType:
						return new DotNetFunction(name, this, parameterTypes, WhereEntityList);
					}

					// An unmatched single argument leaves the switch and reaches the final return
					// null.
					break;
				// In the two-argument form the first argument names the attribute and the second,
				// at valueIndex 1, is the compared value, so Where(attr, 5) keeps items whose
				// attribute equals 5.
				case "Where" when parameterTypes.Count == 2 && parameterTypes[0] is AttributeDefinitionType a:
					return await CreateFilter(context, name, parameterTypes, a.AttributeName, 1,
							(v, p) => v.CompareTo(p) == 0)
						.ConfigureAwait(false);

				// WhereNot mirrors Where with each test negated; the attribute-definition form
				// keeps items whose attribute has no value.
				case "WhereNot" when parameterTypes.Count == 1:
					switch (parameterTypes[0])
					{
					case IAttributeType attributeType:
						return await CreateFilter(context, name, parameterTypes, attributeType.AttributeName, 0,
								(v, a) => v.CompareTo(a) != 0)
							.ConfigureAwait(false);

					case AttributeDefinitionType attributeType:
						return await CreateFilter(context, name, parameterTypes, attributeType.AttributeName,
								v => !v.HasValue)
							.ConfigureAwait(false);

					case EntityType attributeType:
						return new DotNetFunction(name, this, parameterTypes, WhereNotEntity);

					case ListType listType when listType.ItemType is EntityType:
						return new DotNetFunction(name, this, parameterTypes, WhereNotEntityList);
					}

					break;
				case "WhereNot" when parameterTypes.Count == 2 && parameterTypes[0] is AttributeDefinitionType a:
					return await CreateFilter(context, name, parameterTypes, a.AttributeName, 1,
							(v, p) => v.CompareTo(p) != 0)
						.ConfigureAwait(false);

				// The getter is resolved now, so a missing or non-comparable attribute yields no
				// function rather than a failure at run time.
				case "OrderBy" when parameterTypes.Count == 1 && parameterTypes[0] is AttributeDefinitionType a:
				{
					var (getter, _) = await ItemType.TryGetProperty(context, false, a.AttributeName)
						.ConfigureAwait(false);

					if (getter == null)
					{
						return null;
					}

					// Both checks must pass. Elements of a list-valued attribute must be
					// comparable, and the return type must itself report IsComparable.
					if (getter.ReturnType is ListType listType && listType.ItemType.IsComparable == false)
					{
						return null;
					}

					if (getter.ReturnType.IsComparable == false)
					{
						return null;
					}

					return new DotNetFunction(name, this, parameterTypes,
						(c, i, a) => OrderByAttribute(c, getter, i));
				}

				// The same resolution checks as OrderBy apply; only the runtime helper differs.
				case "OrderByDescending" when parameterTypes.Count == 1 && parameterTypes[0] is AttributeDefinitionType a:
				{
					var (getter, _) = await ItemType.TryGetProperty(context, false, a.AttributeName)
						.ConfigureAwait(false);

					if (getter == null)
					{
						return null;
					}

					if (getter.ReturnType is ListType listType && listType.ItemType.IsComparable == false)
					{
						return null;
					}

					if (getter.ReturnType.IsComparable == false)
					{
						return null;
					}

					return new DotNetFunction(name, this, parameterTypes,
						(c, i, a) => OrderByDescendingAttribute(c, getter, i));
				}

				// Less, LessOrEqual, Greater and GreaterOrEqual follow the Where pattern. The
				// argument is either one attribute value at index 0, or an attribute definition
				// plus a value at index 1. Here v.CompareTo(a) < 0 keeps items whose attribute is
				// below the argument.
				case "Less" when parameterTypes.Count == 1 && parameterTypes[0] is IAttributeType attributeType:
					return await CreateFilter(context, name, parameterTypes, attributeType.AttributeName, 0,
							(v, a) => v.CompareTo(a) < 0)
						.ConfigureAwait(false);

				case "Less" when parameterTypes.Count == 2 && parameterTypes[0] is AttributeDefinitionType a:
					return await CreateFilter(context, name, parameterTypes, a.AttributeName, 1,
							(v, p) => v.CompareTo(p) < 0)
						.ConfigureAwait(false);

				case "LessOrEqual" when parameterTypes.Count == 1 &&
				                        parameterTypes[0] is IAttributeType attributeType:
					return await CreateFilter(context, name, parameterTypes, attributeType.AttributeName, 0,
							(v, a) => v.CompareTo(a) <= 0)
						.ConfigureAwait(false);

				case "LessOrEqual" when parameterTypes.Count == 2 && parameterTypes[0] is AttributeDefinitionType a:
					return await CreateFilter(context, name, parameterTypes, a.AttributeName, 1,
							(v, p) => v.CompareTo(p) <= 0)
						.ConfigureAwait(false);

				case "Greater" when parameterTypes.Count == 1 && parameterTypes[0] is IAttributeType attributeType:
					return await CreateFilter(context, name, parameterTypes, attributeType.AttributeName, 0,
							(v, a) => v.CompareTo(a) > 0)
						.ConfigureAwait(false);

				case "Greater" when parameterTypes.Count == 2 && parameterTypes[0] is AttributeDefinitionType a:
					return await CreateFilter(context, name, parameterTypes, a.AttributeName, 1,
							(v, p) => v.CompareTo(p) > 0)
						.ConfigureAwait(false);

				case "GreaterOrEqual" when parameterTypes.Count == 1 &&
				                           parameterTypes[0] is IAttributeType attributeType:
					return await CreateFilter(context, name, parameterTypes, attributeType.AttributeName, 0,
							(v, a) => v.CompareTo(a) >= 0)
						.ConfigureAwait(false);

				case "GreaterOrEqual" when parameterTypes.Count == 2 && parameterTypes[0] is AttributeDefinitionType a:
					return await CreateFilter(context, name, parameterTypes, a.AttributeName, 1,
							(v, p) => v.CompareTo(p) >= 0)
						.ConfigureAwait(false);
				}
			}
			else if (name == "Sort" && parameterTypes.Count == 0 && ItemType is IAttributeType t)
			{
				// For a list of attribute values, the attribute definition from the context
				// decides how Sort works.
				var definition = context.Attributes[t.AttributeName];

				// Value-list attributes other than Frequency sort by the definition's own value
				// order, but only for Int32, Double or String type codes; other codes fall through
				// to return null. Attributes without a value list use the list's natural Sort.
				if (definition.UsesValueList && definition.Id != "Frequency")
				{
					switch (definition.TypeCode)
					{
					case TypeCode.Int32:
					case TypeCode.Double:
					case TypeCode.String:
						return new DotNetFunction(name, this, parameterTypes, (c, i, a) => SortAttributeValues(
							c, this, t.AttributeName, i));
					}
				}
				else
				{
					return new DotNetFunction(name, this, Array.Empty<MacroType>(), (c, i, p) => ListOperation(
						i,
						l => l.Sort()));
				}
			}
			else if (name == "Sort" && parameterTypes.Count == 0 && ItemType.IsComparable)
			{
				// Any other comparable item type sorts through the list instance's own Sort.
				return new DotNetFunction(name, this, Array.Empty<MacroType>(), (c, i, p) => ListOperation(
					i,
					l => l.Sort()));
			}

			return null;
		}

		/// <summary>
		/// Groups entities by primary name, asks the attribute definition to order the distinct
		/// names, then expands each name back into its entities. Entities sharing a name stay
		/// together in source order: A1, B, A2 with sorted keys B, A gives B, A1, A2.
		/// </summary>
		private static async Task<MacroInstance> SortEntities(IMacroExecutionContext context, ListType listType,
			string name,
			MacroInstance instance)
		{
			var list = (IListInstance)instance;

			if (list.HasValue == false)
			{
				throw new InvalidOperationException("No value.");
			}

			var definition = context.Attributes[name];

			var grouped = list
				.ToLookup(v => v.Unwrap<IEntity>().PrimaryName);

			var sorted = await definition.SortValues(grouped.Select(g => g.Key))
				.ConfigureAwait(false);

			// Sorted keys are cast to string to index the lookup. A key absent from the lookup
			// yields an empty group, so it adds nothing.
			return new ListInstance(listType, sorted.Cast<string>().SelectMany(p => grouped[p]).ToList());
		}

		private static async Task<MacroInstance> SortAttributeValues(IMacroExecutionContext context,
			ListType listType, string name, MacroInstance instance)
		{
			var list = (IListInstance)instance;

			if (list.HasValue == false)
			{
				throw new InvalidOperationException("No value.");
			}

			var definition = context.Attributes[name];

			// Grouping by ValueObject collapses equal raw values into one key before they are
			// passed to SortValues.
			var grouped = list
				.ToLookup(item => item.ValueObject);

			// Only the distinct group keys are passed here, as in SortEntities.
			var sorted = await definition.SortValues(grouped.Select(g => g.Key))
				.ConfigureAwait(false);

			// Unlike SortEntities, the sorted objects index the lookup directly, without a cast.
			return new ListInstance(listType, sorted.SelectMany(s => grouped[s]).ToList());
		}

		/// <summary>
		/// Evaluates the attribute getter for every item, then orders the items by the result. LINQ
		/// ordering is stable, so tied items keep their list order.
		/// </summary>
		private static async Task<MacroInstance> OrderByAttribute(IMacroExecutionContext context,
			MacroMember member,
			MacroInstance instance)
		{
			var list = (IListInstance)instance;

			if (list.HasValue == false)
			{
				throw new InvalidOperationException("No value.");
			}

			// List-valued attributes sort element by element: first by element 0, then element 1,
			// and so on up to the longest list. A missing element counts as null, which the
			// default comparer places before any value.
			if (member.ReturnType is ListType)
			{
				var results = await Task.WhenAll(list.Select(async item =>
		        {
			        var l = (IListInstance)await member.Invoke(context, item, Array.Empty<MacroInstance>())
				        .ConfigureAwait(false);
			        // A count that cannot be unwrapped leaves the count at 0, so that item sorts
			        // as null at every index.
			        l.Count.TryUnwrap(out int count);
			        return (item, l, count);
		        })).ConfigureAwait(false);

				// Counts 2, 0 and 3 give a max of 3, so keys use indices 0, 1 and 2. An empty list
				// gives a null max, and lists whose counts are all 0 give 0; both return the
				// instance unchanged.
				var max = results.Max(t => (int?)t.count);

				if (max == null || max == 0)
				{
					return instance;
				}

				// The count check keeps an empty value list from being indexed.
				var ordered = results.OrderBy(t => t.count == 0 ? null : t.l[0]);

				for (var index = 1; index < max; index++)
				{
					// Copying index into i gives each ThenBy lambda its own variable. The keys are
					// evaluated lazily after the loop, when index already equals max.
					var i = index;
					ordered = ordered.ThenBy(t => t.count <= i ? null : t.l[i]);
				}

				// The result reuses the source instance's list type.
				return new ListInstance((ListType)instance.InstanceType, ordered.Select(t => t.item).ToList());
			}
			else
			{
				var results = await Task.WhenAll(list.Select(async item =>
				{
					var value = await member.Invoke(context, item, Array.Empty<MacroInstance>())
						.ConfigureAwait(false);

					return (item, value);
				})).ConfigureAwait(false);

				// Scalar attributes order directly by the returned MacroInstance with the default
				// comparer.
				var ordered = results.OrderBy(t => t.value);

				return new ListInstance((ListType)instance.InstanceType, ordered.Select(t => t.item).ToList());
			}
		}

		/// <summary>
		/// Same as OrderByAttribute with every key level descending, so null keys for missing
		/// elements land after real values.
		/// </summary>
		private static async Task<MacroInstance> OrderByDescendingAttribute(IMacroExecutionContext context,
			MacroMember member, MacroInstance instance)
		{
			var list = (IListInstance)instance;

			if (list.HasValue == false)
			{
				throw new InvalidOperationException("No value.");
			}

			if (member.ReturnType is ListType)
			{
				var results = await Task.WhenAll(list.Select(async item =>
				{
					var l = (IListInstance)await member.Invoke(context, item, Array.Empty<MacroInstance>())
						.ConfigureAwait(false);
					// As in the ascending version, a count that does not unwrap stays 0.
					l.Count.TryUnwrap(out int count);
					return (item, l, count);
				})).ConfigureAwait(false);

				var max = results.Max(t => (int?)t.count);

				if (max == null || max == 0)
				{
					return instance;
				}

				var ordered = results.OrderByDescending(t => t.count == 0 ? null : t.l[0]);

				for (var index = 1; index < max; index++)
				{
					var i = index;
					ordered = ordered.ThenByDescending(t => t.count <= i ? null : t.l[i]);
				}

				return new ListInstance((ListType)instance.InstanceType, ordered.Select(t => t.item).ToList());
			}
			else
			{
				var results = await Task.WhenAll(list.Select(async item =>
				{
					var value = await member.Invoke(context, item, Array.Empty<MacroInstance>())
						.ConfigureAwait(false);

					return (item, value);
				})).ConfigureAwait(false);

				var ordered = results.OrderByDescending(t => t.value);

				return new ListInstance((ListType)instance.InstanceType, ordered.Select(t => t.item).ToList());
			}
		}

		/// <summary>
		/// Keeps items whose meta-attributes, under the argument list's entity name, contain any of
		/// the argument entities' primary names. Items that do not unwrap to an entity are dropped.
		/// </summary>
		private static Task<MacroInstance> WhereEntityList(IMacroExecutionContext context, MacroInstance instance,
			IReadOnlyList<MacroInstance> args)
		{
			var list = (IListInstance)instance;

			if (list.HasValue == false)
			{
				throw new InvalidOperationException("No value.");
			}

			var listParameter = (IListInstance)args[0];
			var filterType = (EntityType)listParameter.ItemType;

			// The filter names are collected once, before the list is scanned.
			var filterEntities = listParameter
				.Select(item => item.Unwrap<IEntity>().PrimaryName)
				.ToArray<object>();

			var matches = list.Select(item =>
					item.TryUnwrap<IEntity>(out var unwrapped) ? (item, unwrapped) : (null, null))
				.Where(e => e.unwrapped != null && e.unwrapped.MetaAttributes.ContainsAny(filterType.EntityName, filterEntities))
				.Select(e => e.item)
				.ToList();

			return Task.FromResult((MacroInstance)new ListInstance((ListType)list.InstanceType, matches));
		}

		/// <summary>
		/// For a single entity argument, membership is tested under the entity's EntityType with
		/// its one primary name.
		/// </summary>
		private static Task<MacroInstance> WhereEntity(IMacroExecutionContext context, MacroInstance instance,
			IReadOnlyList<MacroInstance> args)
		{
			var list = (IListInstance)instance;

			if (list.HasValue == false)
			{
				throw new InvalidOperationException("No value.");
			}

			var filterEntity = args[0].Unwrap<IEntity>();

			// ReSharper disable once PossibleMultipleEnumeration
			var matches = list.Select(item =>
				item.TryUnwrap<IEntity>(out var unwrapped) ? (item, unwrapped) : (null, null))
				.Where(e => e.unwrapped != null && e.unwrapped.MetaAttributes.ContainsAny(filterEntity.EntityType, filterEntity.PrimaryName))
				.Select(e => e.item)
				.ToList();

			return Task.FromResult((MacroInstance)new ListInstance((ListType)list.InstanceType, matches));
		}

		/// <summary>
		/// Inverts WhereEntity's membership test, but items that are not entities are still dropped
		/// rather than kept.
		/// </summary>
		private static Task<MacroInstance> WhereNotEntity(IMacroExecutionContext context, MacroInstance instance,
			IReadOnlyList<MacroInstance> args)
		{
			var list = (IListInstance)instance;

			if (list.HasValue == false)
			{
				throw new InvalidOperationException("No value.");
			}

			var filterEntity = args[0].Unwrap<IEntity>();

			// ReSharper disable once PossibleMultipleEnumeration
			var matches = list.Select(item =>
					item.TryUnwrap<IEntity>(out var unwrapped) ? (item, unwrapped) : (null, null))
				.Where(e => e.unwrapped != null && !e.unwrapped.MetaAttributes.ContainsAny(filterEntity.EntityType, filterEntity.PrimaryName))
				.Select(e => e.item)
				.ToList();

			return Task.FromResult((MacroInstance)new ListInstance((ListType)list.InstanceType, matches));
		}

		/// <summary>
		/// Excludes items tagged with any listed entity; items that are not entities are dropped
		/// here too.
		/// </summary>
		private static Task<MacroInstance> WhereNotEntityList(IMacroExecutionContext context, MacroInstance instance,
			IReadOnlyList<MacroInstance> args)
		{
			var list = (IListInstance)instance;

			if (list.HasValue == false)
			{
				throw new InvalidOperationException("No value.");
			}

			var listParameter = (IListInstance)args[0];
			var filterType = (EntityType)listParameter.ItemType;

			var filterEntities = listParameter
				.Select(item => item.Unwrap<IEntity>().PrimaryName)
				.ToArray<object>();

			var matches = list.Select(item =>
					item.TryUnwrap<IEntity>(out var unwrapped) ? (item, unwrapped) : (null, null))
				.Where(e => e.unwrapped != null && !e.unwrapped.MetaAttributes.ContainsAny(filterType.EntityName, filterEntities))
				.Select(e => e.item)
				.ToList();

			return Task.FromResult((MacroInstance)new ListInstance((ListType)list.InstanceType, matches));
		}

		/// <summary>
		/// Wraps a synchronous list callback as a completed task to fit the DotNetFunction callback
		/// shape. Unlike the other helpers, it does not check HasValue.
		/// </summary>
		private static Task<MacroInstance> ListOperation(MacroInstance instance, Func<IListInstance, MacroInstance> callback)
		{
			var list = (IListInstance)instance;
			return Task.FromResult(callback(list));
		}

		/// <summary>
		/// Resolves the item getter for attributeName at resolution time. The attribute type, or
		/// its element type when list-valued, must equal the argument type at valueIndex and be
		/// comparable; otherwise the result is null.
		/// </summary>
		private async Task<DotNetFunction> CreateFilter(IMacroExecutionContext context, string name,
			IReadOnlyList<MacroType> parameterTypes, string attributeName,
			int valueIndex, Func<MacroInstance, MacroInstance, bool> filter)
		{
			// At run time the argument at index v becomes the right-hand side, so Less(attr, 10)
			// with index 1 tests f(value, 10) for each item.
			static Task<MacroInstance> Call(IMacroExecutionContext c, MacroInstance i,
				IReadOnlyList<MacroInstance> a, MacroMember getterMember, int v,
				Func<MacroInstance, MacroInstance, bool> f)
			{
				return FilterByMember(c, getterMember, i, l => f(l, a[v]));
			}

			var (getter, _) = await ItemType.TryGetProperty(context, false, attributeName)
				.ConfigureAwait(false);

			if (getter == null)
			{
				return null;
			}

			if (getter.ReturnType is ListType listType)
			{
				if (!Equals(listType.ItemType, parameterTypes[valueIndex]) || listType.ItemType.IsComparable == false)
				{
					return null;
				}
			}
			else if (!Equals(getter.ReturnType, parameterTypes[valueIndex]) || getter.ReturnType.IsComparable == false)
			{
				return null;
			}

			return new DotNetFunction(name, this, parameterTypes,
				(c, i, a) => Call(c, i, a, getter, valueIndex, filter));
		}

		/// <summary>
		/// This overload only checks that the getter exists, because its predicate inspects the
		/// value alone and takes no argument.
		/// </summary>
		private async Task<DotNetFunction> CreateFilter(IMacroExecutionContext context, string name,
			IReadOnlyList<MacroType> parameterTypes, string attributeName,
			Func<MacroInstance, bool> filter)
		{
			static Task<MacroInstance> Call(IMacroExecutionContext c, MacroInstance i, MacroMember getterMember,
				Func<MacroInstance, bool> f)
			{
				return FilterByMember(c, getterMember, i, f);
			}

			var (getter, _) = await ItemType.TryGetProperty(context, false, attributeName)
				.ConfigureAwait(false);

			if (getter == null)
			{
				return null;
			}

			return new DotNetFunction(name, this, parameterTypes, (c, i, a) => Call(c, i, getter, filter));
		}

		/// <summary>
		/// Evaluates the getter on every item concurrently and keeps items whose value passes
		/// comparison. For list-valued attributes an item passes when any element passes, so values
		/// 3 and 8 pass Greater(5).
		/// </summary>
		private static async Task<MacroInstance> FilterByMember(IMacroExecutionContext context, MacroMember member,
			MacroInstance instance, Func<MacroInstance, bool> comparison)
		{
			var list = (IListInstance)instance;

			if (list.HasValue == false)
			{
				throw new InvalidOperationException("No value.");
			}

			if (member.ReturnType is ListType)
			{
				// Filtering happens after WhenAll, so kept items stay in source order.
				var results = (await Task.WhenAll(list.Select(async item =>
				{
					var l = (IListInstance)await member.Invoke(context, item, Array.Empty<MacroInstance>())
						.ConfigureAwait(false);
					return (item, l);
				})).ConfigureAwait(false))
					.Where(t => t.l.Any(comparison));

				return new ListInstance((ListType)instance.InstanceType, results.Select(t => t.item).ToList());
			}
			else
			{
				var results = (await Task.WhenAll(list.Select(async item =>
					{
						var value = await member.Invoke(context, item, Array.Empty<MacroInstance>())
							.ConfigureAwait(false);

						return (item, value);
					})).ConfigureAwait(false))
					.Where(t => comparison(t.value));

				return new ListInstance((ListType)instance.InstanceType, results.Select(t => t.item).ToList());
			}
		}
	}
}
