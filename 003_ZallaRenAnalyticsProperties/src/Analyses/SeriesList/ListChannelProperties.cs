using System;
using System.Collections.Generic;

using ZallaRen.Common.Entities;
using ZallaRen.Common;
using ZallaRen.Common.Translations;
using ZallaRen.Common.Extensions;
using System.ComponentModel;
using ZallaRen.Common.Collections;
using System.Linq;

#nullable enable

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
	/// <summary>
	/// List channel properties.
	/// </summary>
	public class ListChannelProperties : ListChannelPropertiesBase, IOrderedChannelProperties, IChannelItem, IListChannelProperties
	{
		#region Private members

		/// <summary>
		/// Starts as an empty string so Key is never null for a freshly built channel, matching its
		/// manuscript default of "".
		/// </summary>
		private string m_key = string.Empty;
		private string? m_keyDescription;
        private TitleWithMetadata? m_defaultKeyDescription;
		private string? m_keyError;
        private bool m_isReadOnly;
        private int m_index;
        private string? m_actualKeyDescription;

		#endregion

		#region Properties

        /// <summary>
        /// The key in the source file identifying the attribute.
        /// This is for example FXRATE, NUMBER_OF_UNITS, etc.
        /// </summary>
        [ManuscriptProperty("Key", Default = "")]
        public string Key
        {
            get { return m_key; }
            set { UpdateProperty(ref m_key, value); }
        }
        
        /// <summary>
        /// The description associated with the key. If null the descrption is taken
        /// from <see cref="DefaultKeyDescription"/>.
        /// </summary>
        [ManuscriptProperty("Key description")]
        public string? KeyDescription
        {
            get { return m_keyDescription; }
            set { UpdateProperty(ref m_keyDescription, value); }
        }

        /// <summary>
        /// The channel order index. Channels with the same index are in the order
        /// they are evaluated. If not found the index is taken from the default data list.
        /// </summary>
        [ManuscriptProperty(Default = Int32.MaxValue, PersistOnlyWhenOtherChanges = true)]
        public int Index
        {
            get { return m_index; }
            set { UpdateProperty(ref m_index, value); }
        }

        /// <summary>
        /// The key description from the default data list..
        /// </summary>
        [PresentationProperty]
        public TitleWithMetadata? DefaultKeyDescription
        {
            get { return m_defaultKeyDescription; }
            set { UpdateProperty(ref m_defaultKeyDescription, value); }
        }

        /// <summary>
        /// The key error message.
        /// </summary>
        [PresentationProperty]
		public override string? KeyError
		{
			get { return m_keyError; }
			set { UpdateProperty(ref m_keyError, value); }
		}

        /// <summary>
        /// The actual key description looking both at <see cref="KeyDescription"/> and <see cref="DefaultKeyDescription"/>.
        /// </summary>
        [PresentationProperty]
        public string? ActualKeyDescription
        {
            // Precedence is an explicitly set actual description, then KeyDescription, then the
            // default list's title; null only when all three are null.
            get { return m_actualKeyDescription ?? KeyDescription ?? DefaultKeyDescription?.DefaultTitle; }
            set { UpdateProperty(ref m_actualKeyDescription, value); }
        }

        /// <summary>
        /// The actual key description as <see cref="TitleWithMetadata"/>?
        /// </summary>
        [PresentationProperty]
        public TitleWithMetadata? ActualKeyDescriptionAsTitleWithMetadata
        {
            // Follows the same precedence as ActualKeyDescription but keeps the metadata of
            // DefaultKeyDescription when that is the source; the first two cases get a new title
            // without metadata.
            get { return m_actualKeyDescription != null ? new TitleWithMetadata(m_actualKeyDescription) : (KeyDescription != null ? new TitleWithMetadata(KeyDescription) : DefaultKeyDescription); }
        }

        /// <summary>
        /// Gets or sets a key-value 
        /// from the underlying data file or data list.
        /// </summary>
        public ListKeyValue? KeyValue { get; set; }

        /// <summary>
        /// Makes this object read only and throws an exception if it is attempted to be modified afterwards.
        /// </summary>
        public void MakeReadOnly()
        {
            // One-way switch; nothing here clears it, so the object stays read only for its
            // lifetime.
            m_isReadOnly = true;
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="PropertyChangedEventArgs"/> that contains the event data.</param>
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Every property setter goes through UpdateProperty and this notification, so once
            // read only any change that raises the event throws here.
            if (m_isReadOnly)
                throw new InvalidOperationException("Cannot modify read only object.");

            base.OnPropertyChanged(e);
        }

		#endregion

		#region Construction and initialization

        /// <summary>
        /// Registers the hook that substitutes document variables for this type on first use of the
        /// class.
        /// </summary>
        static ListChannelProperties()
        {
            AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<ListChannelProperties>(ApplyVariablesGenerated);
        }
        #endregion

        #region IGeneratedApplyProperties Members

        /// <summary>
        /// Applies the properties of this object to a target object of the same type. This includes nested structures.
        /// Note! Immutable collections are NOT copied, only referenced.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="recordFactory"></param>
        /// <param name="filter">An optional filter with signature (owner, propertyName),
        /// which returns true if the property should be copied or false otherwide.</param>
        /// <exception cref="ArgumentNullException">source or target is null.</exception>
        public override void ApplyTo(ListChannelPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool>? filter = null)
		{
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            // Base properties are copied first, so a target of the base type still gets the shared
            // values before the early return.
            base.ApplyTo(target, recordFactory, filter);

            // Targets that are another subclass of the base only receive the base properties.
            if (target is not ListChannelProperties)
                return;

            var t = (ListChannelProperties)target;

            if (filter == null || filter(this, nameof(Key)))
                t.Key = Key;            
            
            if (filter == null || filter(this, nameof(KeyDescription)))
                t.KeyDescription = KeyDescription;            
            
            if (filter == null || filter(this, nameof(Index)))
                t.Index = Index;            
            
            if (filter == null || filter(this, nameof(DefaultKeyDescription)))
                t.DefaultKeyDescription = DefaultKeyDescription;            
            
            if (filter == null || filter(this, nameof(KeyError)))
                t.KeyError = KeyError;            
            
            // Copies the resolved value of ActualKeyDescription, not its backing field, so the
            // target pins the fallback text as its own explicit value.
            if (filter == null || filter(this, nameof(ActualKeyDescription)))
                t.ActualKeyDescription = ActualKeyDescription;
		}

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
            // Variables are applied with the base type so substitution covers the properties
            // declared on ListChannelPropertiesBase.
            AnalyticsProperties.ManuscriptUtilities.ApplyVariables(typeof(ListChannelPropertiesBase), __store, __variables, __converter);
        }

        #endregion

        #region IGeneratedLoadRecord Members

        /// <summary>
        /// Loads a record into this item after the base properties have been loaded.
        /// </summary>
        /// <param name="__store">The record.</param>
        /// <param name="__converter">The converter.</param>
        /// <param name="__factory">The factory.</param>
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            // Base properties load first; the DoneSettingPropertiesFromSet call at the end of the
            // base then runs once more after this override's own properties.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            
            if (__store.GetPropertyObject("Key") is { } __Key)
            {
                if (__Key is string __s)
                    Key = __s;
                else
                    Key = __converter.ChangeType<string>(__Key);
            }
            else
            {
                if (this is IPropertyDefault __d && __d.HasDefaultValue("Key"))
                {
                    var __o = __d.GetDefaultValue("Key");
                    if (__o is string __s)
                        Key = __s;
                    else if (__o != null)
                        Key = __converter.ChangeType<string>(__o);
                    else
                        Key = null!;
                }
                else
                    Key = "";
            }
            
            
            if (__store.GetPropertyObject("KeyDescription") is { } __KeyDescription)
            {
                if (__KeyDescription is string __s)
                    KeyDescription = __s;
                else
                    KeyDescription = __converter.ChangeType<string?>(__KeyDescription);
            }
            else
            {
                if (this is IPropertyDefault __d && __d.HasDefaultValue("KeyDescription"))
                {
                    var __o = __d.GetDefaultValue("KeyDescription");
                    if (__o is string __s)
                        KeyDescription = __s;
                    else if (__o != null)
                        KeyDescription = __converter.ChangeType<string?>(__o);
                    else
                        KeyDescription = null;
                }
                else
                    KeyDescription = null;
            }
            
            
            if (__store.GetPropertyObject("Index") is { } __Index)
            {
                if (__Index is int __s)
                    Index = __s;
                else
                    Index = __converter.ChangeType<int>(__Index);
            }
            else
            {
                // As with Value, a null default leaves Index unchanged; a missing default gives
                // Int32.MaxValue, which places the channel after any with an explicit index.
                if (this is IPropertyDefault __d && __d.HasDefaultValue("Index"))
                {
                    var __o = __d.GetDefaultValue("Index");
                    if (__o is int __s)
                        Index = __s;
                    else if (__o != null)
                        Index = __converter.ChangeType<int>(__o);
                }
                else
                    Index = Int32.MaxValue;
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();

        }

		#endregion
    }
}
