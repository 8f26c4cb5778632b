using ZallaRen.AnalyticsProperties.Analyses.Scalar.Operations;
using System;
using System.Globalization;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Scalar
{
    /// <summary>
    /// Defines a group of channels that define a scalar operation.
    /// </summary>
    public class ScalarGroup : ChannelIdPropertiesBase, IPropertyDefault, IGeneratedApplyProperties<ScalarGroup>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
        #region Fields

        /// <summary>
        /// Can hold null, since loading falls back to DefaultTitle when no Title is stored.
        /// </summary>
        private string m_title;

        private bool m_hasErrorInputChannel;

        private string m_defaultTitle;

        private string m_operationDescription;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets or sets the title of the scalar calculation.
        /// </summary>
        [ManuscriptProperty("The title for the group of channels")]
        public string Title
        {
            get
            {
                return m_title;
            }

            set
            {
                this.UpdateProperty(ref m_title, value, "Title");
            }
        }

        /// <summary>
        /// Gets or sets the index in the group collection of this group. If the group is not for a specific operation
        /// then this index should be set to -1. This index is the relative index in the group collection that the operational
        /// specific group (such as phase 1, 2 and 3 groups) will be stored in for that given entry.
        /// </summary>
        [ManuscriptProperty("The index in the groups collection for the operation", Default = -1)]
        public int GroupRelativeIndex { get; set; }

        /// <summary>
        /// Gets or sets the identifier for the phase the group belongs to.
        /// </summary>
        [ManuscriptProperty("The of the operation this group belongs to")]
        public string ParentOperationId { get; set; }

        #region Internal

        /// <summary>
        /// Not stored and not copied. It is the value GetDefaultValue returns for Title, so it must
        /// be set before loading for a missing Title to use it.
        /// </summary>
        public string DefaultTitle
        {
            get
            {
                return m_defaultTitle;
            }

            set
            {
                this.UpdateProperty(ref m_defaultTitle, value, "DefaultTitle");
            }
        }

        /// <summary>
        /// Gets the scalar calculation instance to carry out the calculation.
        /// </summary>
        public ScalarOperation? Operation { get; set; }

        /// <summary>
        /// Neither loaded from the store nor copied by ApplyTo; it lives only in memory.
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

        /// <summary>
        /// Gets or sets the operation description.
        /// </summary>
        /// <value>The operation description.</value>
        public string OperationDescription
        {
            // Like HasErrorInputChannel, neither loaded from the store nor copied by ApplyTo.
            get
            {
                return m_operationDescription;
            }

            set
            {
                this.UpdateProperty(ref m_operationDescription, value, "OperationDescription");
            }
        }

        #endregion Internal

        #endregion Properties

        #region Methods

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString() => Title.IsNullOrEmpty() ? string.Format(CultureInfo.InvariantCulture, "Id: {0}", ChannelId) : Title;

        #region Implementation of IPropertyDefault

        /// <summary>
        /// Indicates whether a default value exists for a property.
        /// </summary>
        /// <param name="propertyName">The name of the property to check for a default value for.</param>
        /// <returns>True if the property has a default value.</returns>
        bool IPropertyDefault.HasDefaultValue(string propertyName) => propertyName switch
        {
            "Title" => true,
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
            "Title" => DefaultTitle,
            _ => throw new ArgumentOutOfRangeException(nameof(propertyName))
        };

        #endregion Implementation of IPropertyDefault

        #endregion Methods
        /// <summary>
        /// The handler registered here has an empty body.
        /// </summary>
        static ScalarGroup()
        {
            ManuscriptUtilities.RegisterApplyVariables<ScalarGroup>(ApplyVariablesGenerated);
        }
        /// <summary>
        /// The cast throws InvalidCastException when target is another type. A null target passes
        /// the cast and is rejected by ApplyTo.
        /// </summary>
        void global::ZallaRen.AnalyticsProperties.IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter) => ApplyTo((ScalarGroup)target, recordFactory, filter);
        /// <summary>
        /// Copies all this channel group's properties into another.
        /// </summary>
        /// <param name="target">The target properties to change.</param>
        /// <param name="recordFactory">Used to create any new target channel instances.</param>
        /// <param name="filter">Optional filter that allows client code to decide whether the property should be set, should take the source channel item (target for this class) and the property name as parameters.</param>
        /// <exception cref="System.ArgumentNullException">target</exception>
        public virtual void ApplyTo(ScalarGroup target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
        {
            // Null is rejected before the filter is consulted.
            _ = target ?? throw new System.ArgumentNullException(nameof(target));
            // Only Title, GroupRelativeIndex and ParentOperationId are copied. ChannelId,
            // Operation, DefaultTitle, OperationDescription and HasErrorInputChannel stay as they
            // are on the target.
            if (filter is null || filter(this, "Title"))
            {
                target.Title = Title;
            }
            if (filter is null || filter(this, "GroupRelativeIndex"))
            {
                target.GroupRelativeIndex = GroupRelativeIndex;
            }
            if (filter is null || filter(this, "ParentOperationId"))
            {
                target.ParentOperationId = ParentOperationId;
            }
        }
        /// <summary>
        /// Empty, so Title, GroupRelativeIndex and ParentOperationId take no part in variable
        /// substitution through this handler.
        /// </summary>
        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
        }
        void global::ZallaRen.AnalyticsProperties.IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory) => LoadRecordFromStoreGenerated(__store, __converter, __factory);
        /// <summary>
        /// Unlike ScalarChannelProperties there is no base call, so this method never sets
        /// ChannelId.
        /// </summary>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {

            // Property: Title
            var prop_Title_storeObj = __store.GetPropertyObject("Title");
            // A null from the store means no stored value. A stored string is used directly; other
            // types are converted.
            if (prop_Title_storeObj != null)
            {
                string prop_Title_storeString = prop_Title_storeObj as string;
                if (prop_Title_storeString != null)
                {
                    Title = prop_Title_storeString;
                }
                else
                {
                    Title = __converter.ChangeType<string>(prop_Title_storeObj);
                }
            }
            else
            {
                #nullable enable
                        IPropertyDefault? prop_Title_propDef = this as IPropertyDefault;
                        // HasDefaultValue reports true for Title, so a missing Title takes
                        // DefaultTitle. A null DefaultTitle leaves Title null.
                        if (prop_Title_propDef != null && prop_Title_propDef.HasDefaultValue("Title"))
                        {
                            var prop_Title_defaultVal = prop_Title_propDef.GetDefaultValue("Title");
                            string prop_Title_defaultString = prop_Title_defaultVal as string;
                            if (prop_Title_defaultString != null)
                            {
                                Title = prop_Title_defaultString;
                            }
                            else if (prop_Title_defaultVal is not null)
                            {
                                Title = __converter.ChangeType<string>(prop_Title_defaultVal);
                            }
                            else
                            {
                #nullable disable
                                Title = default;
                            }
                            #nullable enable
                        }
                        else
                        {
                #nullable disable
                            Title = default;
                        }
            }
            // Property: GroupRelativeIndex
            var prop_GroupRelativeIndex_storeObj = __store.GetPropertyObject("GroupRelativeIndex");
            if (prop_GroupRelativeIndex_storeObj != null)
            {
                if (prop_GroupRelativeIndex_storeObj is int)
                {
                    int prop_GroupRelativeIndex_tmp = (int)prop_GroupRelativeIndex_storeObj;
                    GroupRelativeIndex = prop_GroupRelativeIndex_tmp;
                }
                else
                {
                    GroupRelativeIndex = __converter.ChangeType<int>(prop_GroupRelativeIndex_storeObj);
                }
            }
            else
            {
                #nullable enable
                        IPropertyDefault? prop_GroupRelativeIndex_propDef = this as IPropertyDefault;
                        // HasDefaultValue is false for GroupRelativeIndex, so a missing value
                        // always lands on -1 below.
                        if (prop_GroupRelativeIndex_propDef != null && prop_GroupRelativeIndex_propDef.HasDefaultValue("GroupRelativeIndex"))
                        {
                            var prop_GroupRelativeIndex_defaultVal = prop_GroupRelativeIndex_propDef.GetDefaultValue("GroupRelativeIndex");
                            if (prop_GroupRelativeIndex_defaultVal is int)
                            {
                                int prop_GroupRelativeIndex_tmp = (int)prop_GroupRelativeIndex_defaultVal;
                                GroupRelativeIndex = prop_GroupRelativeIndex_tmp;
                            }
                            else if (prop_GroupRelativeIndex_defaultVal is not null)
                            {
                                GroupRelativeIndex = __converter.ChangeType<int>(prop_GroupRelativeIndex_defaultVal);
                            }
                        }
                        else
                        {
                #nullable disable
                            // -1 marks a group not tied to a specific operation and matches the
                            // attribute Default.
                            GroupRelativeIndex = -1;
                        }
            }
            // Property: ParentOperationId
            var prop_ParentOperationId_storeObj = __store.GetPropertyObject("ParentOperationId");
            if (prop_ParentOperationId_storeObj != null)
            {
                string prop_ParentOperationId_storeString = prop_ParentOperationId_storeObj as string;
                if (prop_ParentOperationId_storeString != null)
                {
                    ParentOperationId = prop_ParentOperationId_storeString;
                }
                else
                {
                    ParentOperationId = __converter.ChangeType<string>(prop_ParentOperationId_storeObj);
                }
            }
            else
            {
                #nullable enable
                        IPropertyDefault? prop_ParentOperationId_propDef = this as IPropertyDefault;
                        // No default is reported for ParentOperationId, so a missing value leaves
                        // it null.
                        if (prop_ParentOperationId_propDef != null && prop_ParentOperationId_propDef.HasDefaultValue("ParentOperationId"))
                        {
                            var prop_ParentOperationId_defaultVal = prop_ParentOperationId_propDef.GetDefaultValue("ParentOperationId");
                            string prop_ParentOperationId_defaultString = prop_ParentOperationId_defaultVal as string;
                            if (prop_ParentOperationId_defaultString != null)
                            {
                                ParentOperationId = prop_ParentOperationId_defaultString;
                            }
                            else if (prop_ParentOperationId_defaultVal is not null)
                            {
                                ParentOperationId = __converter.ChangeType<string>(prop_ParentOperationId_defaultVal);
                            }
                            else
                            {
                #nullable disable
                                ParentOperationId = default;
                            }
                            #nullable enable
                        }
                        else
                        {
                #nullable disable
                            ParentOperationId = default;
                        }
            }
            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
    }
}
