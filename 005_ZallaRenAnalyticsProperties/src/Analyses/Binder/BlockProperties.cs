using System;
using System.Reflection;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Extensions;
using ManuscriptUtilities = ZallaRen.AnalyticsProperties.ManuscriptUtilities;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
	/// <summary>Defines the dynamic properties of a group of binder items (e.g. act, scene, beat etc.)</summary>
	public abstract partial class BlockProperties
	   : OrderedChannelPropertiesBase
	{
		/// <summary>
		/// Registered once per type, before the first instance is created.
		/// </summary>
		static BlockProperties()
		{
			ManuscriptUtilities.RegisterApplyVariables<BlockProperties>(ApplyVariablesGenerated);
		}

		/// <inheritdoc />
		public override void ApplyTo(OrderedChannelPropertiesBase target, IRecordFactory recordFactory, Func<Object, String, Boolean> filter = null)
		{
			if (target == null)
				throw new ArgumentNullException(nameof(target));

			// The base values are copied first. A target that is not a BlockProperties gets only
			// those.
			base.ApplyTo(target, recordFactory, filter);

			if (!(target is BlockProperties targetfinalout))
				return;

			if (filter == null || filter(this, "BlockType"))
				targetfinalout.BlockType = BlockType;
		}

		/// <summary>Apply variables to all the strings in the properties</summary>
		/// <param name="__variables">All the variables</param>
		/// <param name="__converter">A type converter</param>
		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
		{
			ManuscriptUtilities.ApplyVariables(typeof(OrderedChannelPropertiesBase), __store, __variables, __converter);
		}

		/// <summary>Load a record from the manuscript using the record factory</summary>
		/// <param name="__store">Where the properties are loaded from</param>
		/// <param name="__converter">A type converter</param>
		/// <param name="__factory">The factory to create objects</param>
		protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			// The base properties load first. After that, BlockType is taken from the stored
			// value, then the default, then the fallback.
			base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
			var blockTypeLoaded = __store.GetPropertyObject("BlockType");
			if (blockTypeLoaded != null)
			{
				if (blockTypeLoaded is BlockType blockTypeLoadedTyped)
					BlockType = blockTypeLoadedTyped;
				else BlockType = __converter.ChangeType<BlockType>(blockTypeLoaded);;
			}
			else if (this is IPropertyDefault defaultValueInfoBlockType && defaultValueInfoBlockType.HasDefaultValue("BlockType"))
			{
				var defaultValueBlockType = defaultValueInfoBlockType.GetDefaultValue("BlockType");
				// A null default leaves BlockType at its current value.
				if (defaultValueBlockType is BlockType defaultValueBlockTypeTyped)
					BlockType = defaultValueBlockTypeTyped;
				else if (defaultValueBlockType != null)
					BlockType = __converter.ChangeType<BlockType>(defaultValueBlockType);
			}
			else
			{
				// This fallback matches the Default declared on BlockType.
				BlockType = BlockType.Section;
			}
			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}
	}
}
