/*
 * Extends ListChannelBase with the descriptive and publishing settings of a calculated series
 * channel: eleven notifying properties plus EditText, which is derived from IsPublished. The copy
 * and load overrides both call the ListChannelBase implementation first and then handle this
 * class's own properties, so base values are in place before the subclass's. Document-variable
 * substitution is passed to ManuscriptUtilities under the ListChannelBase type. Each property
 * keeps one starting value in three places: the field initialiser, the attribute Default and the
 * load fallback, for example "stock" for Class. When changing one of these, change the other two
 * to match.
 */
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using System;
using System.Collections.Generic;

namespace ZallaRen.AnalyticsProperties.Analyses.MyCalculatedSeries
{
    /// <summary>
    /// Description of MyCalculatedSeriesChannelProperties.
    /// </summary>
    public class MyCalculatedSeriesChannelProperties : ListChannelBase
    {
        /// <summary>
        /// The m_is published
        /// </summary>
        private bool m_isPublished;
        /// <summary>
        /// The m_use target frequency
        /// </summary>
        private bool m_useTargetFrequency;
        /// <summary>
        /// The m_use target currency
        /// </summary>
        private bool m_useTargetCurrency;
        /// <summary>
        /// The m_series description
        /// </summary>
        private string m_seriesDescription = string.Empty;
        /// <summary>
        /// The m_region
        /// </summary>
        private string m_region = string.Empty;
        /// <summary>
        /// The m_category
        /// </summary>
        private string m_category = string.Empty;
        /// <summary>
        /// The m_channel name
        /// </summary>
        private string m_channelName = string.Empty;
        /// <summary>
        /// The m_class
        /// </summary>
        private string m_class = "stock";
        /// <summary>
        /// The m_unit
        /// </summary>
        private string m_unit = string.Empty;
        /// <summary>
        /// The m_comment
        /// </summary>
        private string m_comment = string.Empty;
        /// <summary>
        /// The m_currency
        /// </summary>
        private string m_currency = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="MyCalculatedSeriesChannelProperties"/> class.
        /// </summary>
        public MyCalculatedSeriesChannelProperties()
        {
            // LoadPropertiesFromList is a ListChannelBase setting; here it is turned off for each
            // new instance, before any load or apply can run on that instance.
            LoadPropertiesFromList = false;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is published.
        /// </summary>
        /// <value><c>true</c> if this instance is published; otherwise, <c>false</c>.</value>
        [ManuscriptProperty("Is published", Default = false)]
        public bool IsPublished
        {
            get { return m_isPublished; }
            set
            {
                // The result of UpdateProperty gates the second notification: only when it reports
                // a change is EditText announced. EditText has no setter and is computed from
                // IsPublished ("Edit" when true, "Add" when false), so this is the only way its
                // bindings learn of a change.
                if(UpdateProperty(ref m_isPublished, value, nameof(IsPublished)))
                    OnPropertyChanged(nameof(EditText));
            }
        }

        /// <summary>
        /// Gets the edit text.
        /// </summary>
        /// <value>The edit text.</value>
        public string EditText => IsPublished ? "Edit" : "Add";

        /// <summary>
        /// Gets or sets the name of the channel.
        /// </summary>
        /// <value>The name of the channel.</value>
        [ManuscriptProperty("Channel name", Default = "")]
        public string ChannelName
        {
            get { return m_channelName; }
            set
            {
                // Like every string setter in this class, null is accepted and stored; the load
                // path assigns null when a declared default is null.
                UpdateProperty(ref m_channelName, value, nameof(ChannelName));
            }
        }

        /// <summary>
        /// Gets or sets the series description.
        /// </summary>
        /// <value>The series description.</value>
        [ManuscriptProperty("SeriesDescription", Default = "")]
        public string SeriesDescription
        {
            get { return m_seriesDescription; }
            set
            {
                UpdateProperty(ref m_seriesDescription, value, nameof(SeriesDescription));
            }
        }

        /// <summary>
        /// Gets or sets the region.
        /// </summary>
        /// <value>The region.</value>
        [ManuscriptProperty("Region", Default = "")]
        public string Region
        {
            get { return m_region; }
            set
            {
                UpdateProperty(ref m_region, value, nameof(Region));
            }
        }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>The category.</value>
        [ManuscriptProperty("Category", Default = "")]
        public string Category
        {
            get { return m_category; }
            set
            {
                UpdateProperty(ref m_category, value, nameof(Category));
            }
        }

        /// <summary>
        /// Gets or sets the class.
        /// </summary>
        /// <value>The class.</value>
        [ManuscriptProperty("Class", Default = "stock")]
        public string Class
        {
            // The default is "stock", not an empty string, unlike the other string properties; the
            // field, the attribute and the load fallback all use it.
            get { return m_class; }
            set
            {
                UpdateProperty(ref m_class, value, nameof(Class));
            }
        }

        /// <summary>
        /// Gets or sets the unit.
        /// </summary>
        /// <value>The unit.</value>
        [ManuscriptProperty("Unit", Default = "")]
        public string Unit
        {
            get { return m_unit; }
            set
            {
                UpdateProperty(ref m_unit, value, nameof(Unit));
            }
        }

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        /// <value>The comment.</value>
        [ManuscriptProperty("Comment", Default = "")]
        public string Comment
        {
            get { return m_comment; }
            set
            {
                UpdateProperty(ref m_comment, value, nameof(Comment));
            }
        }

        /// <summary>
        /// Gets or sets the currency.
        /// </summary>
        /// <value>The currency.</value>
        [ManuscriptProperty("Currency", Default = "")]
        public string Currency
        {
            get { return m_currency; }
            set
            {
                UpdateProperty(ref m_currency, value, nameof(Currency));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use target frequency].
        /// </summary>
        /// <value><c>true</c> if [use target frequency]; otherwise, <c>false</c>.</value>
        [ManuscriptProperty("Use the frequency of the target", Default = false)]
        public bool UseTargetFrequency
        {
            get { return m_useTargetFrequency; }
            set
            {
                UpdateProperty(ref m_useTargetFrequency, value, nameof(UseTargetFrequency));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use target currency].
        /// </summary>
        /// <value><c>true</c> if [use target currency]; otherwise, <c>false</c>.</value>
        [ManuscriptProperty("Use the currency of the target", Default = false)]
        public bool UseTargetCurrency
        {
            get { return m_useTargetCurrency; }
            set
            {
                UpdateProperty(ref m_useTargetCurrency, value, nameof(UseTargetCurrency));
            }
        }

        /// <summary>
        /// Runs once for the type before its first use, so the variable handler is registered
        /// before any instance is created.
        /// </summary>
        static MyCalculatedSeriesChannelProperties()
        {
            ManuscriptUtilities.RegisterApplyVariables<MyCalculatedSeriesChannelProperties>(ApplyVariablesGenerated);
        }


        /// <summary>
        /// Applies to.
        /// </summary>
        /// <param name="target">The target.</param>
        public override void ApplyTo(ListChannelBase target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            // The check comes first, so a null target throws ArgumentNullException before the base
            // class copies anything.
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }
            // Base properties are copied before the type test, so a target that is only a
            // ListChannelBase still receives them, under the same filter.
            base.ApplyTo(target, recordFactory, filter);
            // For a target of another ListChannelBase type the method returns here quietly after
            // the shared base values, without raising an exception.
            if (!(target is MyCalculatedSeriesChannelProperties mycalcseries)) return;
            // A null filter copies every property; a filter returning false for a name skips only
            // that one. For example, rejecting "IsPublished" leaves the target's IsPublished and
            // EditText unchanged.
            if (filter?.Invoke(this, nameof(IsPublished)) ?? true)
                mycalcseries.IsPublished = this.IsPublished;
            if (filter?.Invoke(this, nameof(ChannelName)) ?? true)
                mycalcseries.ChannelName = this.ChannelName;
            if (filter?.Invoke(this, nameof(SeriesDescription)) ?? true)
                mycalcseries.SeriesDescription = this.SeriesDescription;
            if (filter?.Invoke(this, nameof(Region)) ?? true)
                mycalcseries.Region = this.Region;
            if (filter?.Invoke(this, nameof(Category)) ?? true)
                mycalcseries.Category = this.Category;
            // Class is copied as it stands, including null; the "stock" value applies only to new
            // instances and to loads where nothing is stored or declared.
            if (filter?.Invoke(this, nameof(Class)) ?? true)
                mycalcseries.Class = this.Class;
            if (filter?.Invoke(this, nameof(Unit)) ?? true)
                mycalcseries.Unit = this.Unit;
            if (filter?.Invoke(this, nameof(Comment)) ?? true)
                mycalcseries.Comment = this.Comment;
            if (filter?.Invoke(this, nameof(Currency)) ?? true)
                mycalcseries.Currency = this.Currency;
            if (filter?.Invoke(this, nameof(UseTargetFrequency)) ?? true)
                mycalcseries.UseTargetFrequency = this.UseTargetFrequency;
            // Each assignment runs the target's setter, so the target raises a change notification
            // per property. Copying IsPublished also raises EditText on the target when its value
            // changes.
            if (filter?.Invoke(this, nameof(UseTargetCurrency)) ?? true)
                mycalcseries.UseTargetCurrency = this.UseTargetCurrency;
        }

        /// <summary>
        /// Registered by the static constructor; the same store, variables and converter are handed
        /// on for the ListChannelBase type.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
        {
            ManuscriptUtilities.ApplyVariables(typeof(ListChannelBase), __store, __variables, __converter);
        }


        /// <inheritdoc />
        protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, ZallaRen.AnalyticsProperties.IRecordFactory __factory)
        {
            // Base class properties are loaded from the same store and converter before this class
            // reads its own names.
            base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
            // Resolution order: a stored bool is used directly, and a stored value of any other
            // type is converted with ChangeType<bool>. With nothing stored, a declared
            // IPropertyDefault value is used. Otherwise the value falls back to false.
            object __value = __store.GetPropertyObject(nameof(IsPublished));
            if (__value != null)
            {
                if (__value is bool __v)
                    IsPublished = __v;
                else IsPublished = ConverterExtensions.ChangeType<bool>(__converter, __value);
            }
            else if ((((object)(this) as global::ZallaRen.AnalyticsProperties.IPropertyDefault)?.HasDefaultValue(nameof(IsPublished)) ?? false))
            {
                // A null default cannot be assigned to a bool, so IsPublished then keeps its
                // current value; the false literal applies only when no default is declared.
                object __default = global::ZallaRen.AnalyticsProperties.IPropertyDefaultExtensions.GetDefaultValue((this as global::ZallaRen.AnalyticsProperties.IPropertyDefault), nameof(IsPublished));
                if (__default is bool __defaultT)
                    IsPublished = __defaultT;
                else if (__default != null)
                    IsPublished = ConverterExtensions.ChangeType<bool>(__converter, __default);
            }
            else
                IsPublished = false;
            // The same three-step order applied to a string: the stored value, then the declared
            // default, then the attribute literal.
            __value = __store.GetPropertyObject(nameof(ChannelName));
            if (__value != null)
            {
                if (__value is string __v)
                    ChannelName = __v;
                else ChannelName = ConverterExtensions.ChangeType<string>(__converter, __value);
            }
            else if ((((object)(this) as global::ZallaRen.AnalyticsProperties.IPropertyDefault)?.HasDefaultValue(nameof(ChannelName)) ?? false))
            {
                // A null declared default is assigned as null, not replaced by the empty-string
                // fallback.
                object __default = global::ZallaRen.AnalyticsProperties.IPropertyDefaultExtensions.GetDefaultValue((this as global::ZallaRen.AnalyticsProperties.IPropertyDefault), nameof(ChannelName));
                if (__default is string __defaultT)
                    ChannelName = __defaultT;
                else if (__default != null)
                    ChannelName = ConverterExtensions.ChangeType<string>(__converter, __default);
                else 
                    ChannelName = null;
            }
            else
                ChannelName = "";
            // The string properties from here through Currency repeat the ChannelName pattern,
            // each falling back to its own attribute literal.
            __value = __store.GetPropertyObject(nameof(SeriesDescription));
            if (__value != null)
            {
                if (__value is string __v)
                    SeriesDescription = __v;
                else SeriesDescription = ConverterExtensions.ChangeType<string>(__converter, __value);
            }
            else if ((((object)(this) as global::ZallaRen.AnalyticsProperties.IPropertyDefault)?.HasDefaultValue(nameof(SeriesDescription)) ?? false))
            {
                object __default = global::ZallaRen.AnalyticsProperties.IPropertyDefaultExtensions.GetDefaultValue((this as global::ZallaRen.AnalyticsProperties.IPropertyDefault), nameof(SeriesDescription));
                if (__default is string __defaultT)
                    SeriesDescription = __defaultT;
                else if (__default != null)
                    SeriesDescription = ConverterExtensions.ChangeType<string>(__converter, __default);
                else 
                    SeriesDescription = null;
            }
            else
                SeriesDescription = "";
            __value = __store.GetPropertyObject(nameof(Region));
            if (__value != null)
            {
                if (__value is string __v)
                    Region = __v;
                else Region = ConverterExtensions.ChangeType<string>(__converter, __value);
            }
            else if ((((object)(this) as global::ZallaRen.AnalyticsProperties.IPropertyDefault)?.HasDefaultValue(nameof(Region)) ?? false))
            {
                object __default = global::ZallaRen.AnalyticsProperties.IPropertyDefaultExtensions.GetDefaultValue((this as global::ZallaRen.AnalyticsProperties.IPropertyDefault), nameof(Region));
                if (__default is string __defaultT)
                    Region = __defaultT;
                else if (__default != null)
                    Region = ConverterExtensions.ChangeType<string>(__converter, __default);
                else 
                    Region = null;
            }
            else
                Region = "";
            __value = __store.GetPropertyObject(nameof(Category));
            if (__value != null)
            {
                if (__value is string __v)
                    Category = __v;
                else Category = ConverterExtensions.ChangeType<string>(__converter, __value);
            }
            else if ((((object)(this) as global::ZallaRen.AnalyticsProperties.IPropertyDefault)?.HasDefaultValue(nameof(Category)) ?? false))
            {
                object __default = global::ZallaRen.AnalyticsProperties.IPropertyDefaultExtensions.GetDefaultValue((this as global::ZallaRen.AnalyticsProperties.IPropertyDefault), nameof(Category));
                if (__default is string __defaultT)
                    Category = __defaultT;
                else if (__default != null)
                    Category = ConverterExtensions.ChangeType<string>(__converter, __default);
                else 
                    Category = null;
            }
            else
                Category = "";
            // A stored value wins even if it is empty, so "stock" is only the value used when the
            // store returns null and no default is declared.
            __value = __store.GetPropertyObject(nameof(Class));
            if (__value != null)
            {
                if (__value is string __v)
                    Class = __v;
                else Class = ConverterExtensions.ChangeType<string>(__converter, __value);
            }
            else if ((((object)(this) as global::ZallaRen.AnalyticsProperties.IPropertyDefault)?.HasDefaultValue(nameof(Class)) ?? false))
            {
                // As with the other strings, a null declared default makes Class null rather than
                // "stock".
                object __default = global::ZallaRen.AnalyticsProperties.IPropertyDefaultExtensions.GetDefaultValue((this as global::ZallaRen.AnalyticsProperties.IPropertyDefault), nameof(Class));
                if (__default is string __defaultT)
                    Class = __defaultT;
                else if (__default != null)
                    Class = ConverterExtensions.ChangeType<string>(__converter, __default);
                else 
                    Class = null;
            }
            else
                Class = "stock";
            __value = __store.GetPropertyObject(nameof(Unit));
            if (__value != null)
            {
                if (__value is string __v)
                    Unit = __v;
                else Unit = ConverterExtensions.ChangeType<string>(__converter, __value);
            }
            else if ((((object)(this) as global::ZallaRen.AnalyticsProperties.IPropertyDefault)?.HasDefaultValue(nameof(Unit)) ?? false))
            {
                object __default = global::ZallaRen.AnalyticsProperties.IPropertyDefaultExtensions.GetDefaultValue((this as global::ZallaRen.AnalyticsProperties.IPropertyDefault), nameof(Unit));
                if (__default is string __defaultT)
                    Unit = __defaultT;
                else if (__default != null)
                    Unit = ConverterExtensions.ChangeType<string>(__converter, __default);
                else 
                    Unit = null;
            }
            else
                Unit = "";
            __value = __store.GetPropertyObject(nameof(Comment));
            if (__value != null)
            {
                if (__value is string __v)
                    Comment = __v;
                else Comment = ConverterExtensions.ChangeType<string>(__converter, __value);
            }
            else if ((((object)(this) as global::ZallaRen.AnalyticsProperties.IPropertyDefault)?.HasDefaultValue(nameof(Comment)) ?? false))
            {
                object __default = global::ZallaRen.AnalyticsProperties.IPropertyDefaultExtensions.GetDefaultValue((this as global::ZallaRen.AnalyticsProperties.IPropertyDefault), nameof(Comment));
                if (__default is string __defaultT)
                    Comment = __defaultT;
                else if (__default != null)
                    Comment = ConverterExtensions.ChangeType<string>(__converter, __default);
                else 
                    Comment = null;
            }
            else
                Comment = "";
            // Currency falls back to an empty string; UseTargetCurrency, loaded below, is a
            // separate flag and does not read this value.
            __value = __store.GetPropertyObject(nameof(Currency));
            if (__value != null)
            {
                if (__value is string __v)
                    Currency = __v;
                else Currency = ConverterExtensions.ChangeType<string>(__converter, __value);
            }
            else if ((((object)(this) as global::ZallaRen.AnalyticsProperties.IPropertyDefault)?.HasDefaultValue(nameof(Currency)) ?? false))
            {
                object __default = global::ZallaRen.AnalyticsProperties.IPropertyDefaultExtensions.GetDefaultValue((this as global::ZallaRen.AnalyticsProperties.IPropertyDefault), nameof(Currency));
                if (__default is string __defaultT)
                    Currency = __defaultT;
                else if (__default != null)
                    Currency = ConverterExtensions.ChangeType<string>(__converter, __default);
                else 
                    Currency = null;
            }
            else
                Currency = "";
            // The bool pattern again: a null declared default leaves UseTargetFrequency unchanged,
            // and false is used only when no default is declared.
            __value = __store.GetPropertyObject(nameof(UseTargetFrequency));
            if (__value != null)
            {
                if (__value is bool __v)
                    UseTargetFrequency = __v;
                else UseTargetFrequency = ConverterExtensions.ChangeType<bool>(__converter, __value);
            }
            else if ((((object)(this) as global::ZallaRen.AnalyticsProperties.IPropertyDefault)?.HasDefaultValue(nameof(UseTargetFrequency)) ?? false))
            {
                object __default = global::ZallaRen.AnalyticsProperties.IPropertyDefaultExtensions.GetDefaultValue((this as global::ZallaRen.AnalyticsProperties.IPropertyDefault), nameof(UseTargetFrequency));
                if (__default is bool __defaultT)
                    UseTargetFrequency = __defaultT;
                else if (__default != null)
                    UseTargetFrequency = ConverterExtensions.ChangeType<bool>(__converter, __default);
            }
            else
                UseTargetFrequency = false;
            // This is the last property loaded. The completion call after it runs once, only if
            // this instance implements IManuscriptPropertiesState, and after every base and
            // subclass assignment.
            __value = __store.GetPropertyObject(nameof(UseTargetCurrency));
            if (__value != null)
            {
                if (__value is bool __v)
                    UseTargetCurrency = __v;
                else UseTargetCurrency = ConverterExtensions.ChangeType<bool>(__converter, __value);
            }
            else if ((((object)(this) as global::ZallaRen.AnalyticsProperties.IPropertyDefault)?.HasDefaultValue(nameof(UseTargetCurrency)) ?? false))
            {
                object __default = global::ZallaRen.AnalyticsProperties.IPropertyDefaultExtensions.GetDefaultValue((this as global::ZallaRen.AnalyticsProperties.IPropertyDefault), nameof(UseTargetCurrency));
                if (__default is bool __defaultT)
                    UseTargetCurrency = __defaultT;
                else if (__default != null)
                    UseTargetCurrency = ConverterExtensions.ChangeType<bool>(__converter, __default);
            }
            else
                UseTargetCurrency = false;
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
