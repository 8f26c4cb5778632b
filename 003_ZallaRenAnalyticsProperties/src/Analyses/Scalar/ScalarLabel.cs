using System;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Scalar
{
    /// <summary>
    /// Defines the properties associated with a label for the given scalar analysis.
    /// </summary>
    public class ScalarLabel : PropertyChangedBase, IPropertyDefault, IChannelItem, IGeneratedApplyProperties<ScalarLabel>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        #region Fields

        /// <summary>
        /// Loading falls back to DefaultText when the store holds no Text, so this can hold null.
        /// </summary>
        private string m_text;

        private string m_defaultText;

        private bool m_hasErrorInputChannel;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Shares storage with Id, so setting either changes both.
        /// </summary>
        string? IChannelItem.AnalysisChannelId
        {
            get
            {
                return Id;
            }

            set
            {
                Id = value;
            }
        }

        /// <summary>
        /// Gets or sets the identifier that the label belongs to or applies to.
        /// </summary>
        [ManuscriptChannelIdProperty]
        public string? Id { get; set; }

        /// <summary>
        /// Gets or sets the text for the label.
        /// </summary>
        [ManuscriptProperty("The text for the label")]
        public string Text
        {
            get
            {
                return m_text;
            }

            set
            {
                this.UpdateProperty(ref m_text, value, "Text");
            }
        }

        /// <summary>
        /// Gets or sets the output relative index the label should present itself within relative to the number of outputs provided for in the owner.
        /// </summary>
        [ManuscriptProperty("Index of the label relative to the order of output values", Default = -1)]
        public int OutputRelativeIndex { get; set; }

        #region Internal

        /// <summary>
        /// Gets or sets the default text for the channel when not set.
        /// </summary>
        public string DefaultText
        {
            // Not stored and not copied. GetDefaultValue returns it for Text, so it must be set
            // before loading for a missing Text to use it.
            get
            {
                return m_defaultText;
            }

            set
            {
                this.UpdateProperty(ref m_defaultText, value, "DefaultText");
            }
        }

        /// <summary>
        /// Neither loaded from the store nor copied by ApplyTo.
        /// </summary>
        public bool HasErrorInputChannel
        {
            get
            {
                return m_hasErrorInputChannel;
            }

            set
            {
                this.UpdateProperty(ref m_hasErrorInputChannel, value, "HasErrorInputChannel");
            }
        }

        #endregion Internal

        #endregion Properties

        #region Implementation of IPropertyDefault

        /// <summary>
        /// Indicates whether a default value exists for a property.
        /// </summary>
        /// <param name="propertyName">The name of the property to check for a default value for.</param>
        /// <returns>True if the property has a default value.</returns>
        bool IPropertyDefault.HasDefaultValue(string propertyName) => propertyName switch
        {
            "Text" => true,
            _ => false
        };

        /// <summary>
        /// Retrieves the default value for a property.
        /// </summary>
        /// <param name="propertyName">The name of the property to retrieve the default value for.</param>
        /// <returns>The default value for the property.</returns>
        /// <exception cref="ArgumentOutOfRangeException">The property name has no default value.</exception>
        object IPropertyDefault.GetDefaultValue(string propertyName) => propertyName switch
        {
            "Text" => DefaultText,
            _ => throw new ArgumentOutOfRangeException(nameof(propertyName))
        };

        #endregion Implementation of IPropertyDefault
        /// <summary>
        /// The handler registered here has an empty body.
        /// </summary>
        static ScalarLabel()
        {
            ManuscriptUtilities.RegisterApplyVariables<ScalarLabel>(ApplyVariablesGenerated);
        }
        /// <summary>
        /// The cast throws InvalidCastException when target is another type. A null target passes
        /// the cast and is rejected by ApplyTo.
        /// </summary>
        void global::ZallaRen.AnalyticsProperties.IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter) => ApplyTo((ScalarLabel)target, recordFactory, filter);
        /// <summary>
        /// Copies all this channel labelss properties into another.
        /// </summary>
        /// <param name="target">The target properties to change.</param>
        /// <param name="recordFactory">Used to create any new target channel instances.</param>
        /// <param name="filter">Optional filter that allows client code to decide whether the property should be set, should take the source channel item (target for this class) and the property name as parameters.</param>
        /// <exception cref="System.ArgumentNullException">target</exception>
        public virtual void ApplyTo(ScalarLabel target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            _ = target ?? throw new System.ArgumentNullException(nameof(target));
            // Only Text and OutputRelativeIndex are copied. Id, DefaultText and
            // HasErrorInputChannel stay as they are on the target.
            if (filter is null || filter(this, "Text"))
            {
                target.Text = Text;
            }
            if (filter is null || filter(this, "OutputRelativeIndex"))
            {
                target.OutputRelativeIndex = OutputRelativeIndex;
            }
        }
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
        }
        void global::ZallaRen.AnalyticsProperties.IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory) => LoadRecordFromStoreGenerated(__store, __converter, __factory);
        /// <summary>
        /// There is no base call, and Id is not set here. ScalarLabels assigns it to new labels
        /// after loading.
        /// </summary>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {

            // Property: Text
            var prop_Text_storeObj = __store.GetPropertyObject("Text");
            if (prop_Text_storeObj != null)
            {
                string prop_Text_storeString = prop_Text_storeObj as string;
                if (prop_Text_storeString != null)
                {
                    Text = prop_Text_storeString;
                }
                else
                {
                    Text = __converter.ChangeType<string>(prop_Text_storeObj);
                }
            }
            else
            {
                #nullable enable
                        IPropertyDefault? prop_Text_propDef = this as IPropertyDefault;
                        // Text reports a default, so a missing Text takes DefaultText, or null
                        // when DefaultText is null.
                        if (prop_Text_propDef != null && prop_Text_propDef.HasDefaultValue("Text"))
                        {
                            var prop_Text_defaultVal = prop_Text_propDef.GetDefaultValue("Text");
                            string prop_Text_defaultString = prop_Text_defaultVal as string;
                            if (prop_Text_defaultString != null)
                            {
                                Text = prop_Text_defaultString;
                            }
                            else if (prop_Text_defaultVal is not null)
                            {
                                Text = __converter.ChangeType<string>(prop_Text_defaultVal);
                            }
                            else
                            {
                #nullable disable
                                Text = default;
                            }
                            #nullable enable
                        }
                        else
                        {
                #nullable disable
                            Text = default;
                        }
            }
            // Property: OutputRelativeIndex
            var prop_OutputRelativeIndex_storeObj = __store.GetPropertyObject("OutputRelativeIndex");
            if (prop_OutputRelativeIndex_storeObj != null)
            {
                if (prop_OutputRelativeIndex_storeObj is int)
                {
                    int prop_OutputRelativeIndex_tmp = (int)prop_OutputRelativeIndex_storeObj;
                    OutputRelativeIndex = prop_OutputRelativeIndex_tmp;
                }
                else
                {
                    OutputRelativeIndex = __converter.ChangeType<int>(prop_OutputRelativeIndex_storeObj);
                }
            }
            else
            {
                #nullable enable
                        IPropertyDefault? prop_OutputRelativeIndex_propDef = this as IPropertyDefault;
                        // No default is reported for OutputRelativeIndex, so a missing value
                        // always ends at -1 below.
                        if (prop_OutputRelativeIndex_propDef != null && prop_OutputRelativeIndex_propDef.HasDefaultValue("OutputRelativeIndex"))
                        {
                            var prop_OutputRelativeIndex_defaultVal = prop_OutputRelativeIndex_propDef.GetDefaultValue("OutputRelativeIndex");
                            if (prop_OutputRelativeIndex_defaultVal is int)
                            {
                                int prop_OutputRelativeIndex_tmp = (int)prop_OutputRelativeIndex_defaultVal;
                                OutputRelativeIndex = prop_OutputRelativeIndex_tmp;
                            }
                            else if (prop_OutputRelativeIndex_defaultVal is not null)
                            {
                                OutputRelativeIndex = __converter.ChangeType<int>(prop_OutputRelativeIndex_defaultVal);
                            }
                        }
                        else
                        {
                #nullable disable
                            // -1 matches the attribute Default.
                            OutputRelativeIndex = -1;
                        }
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
