/*
 * Holds eight values of a function entry (five strings, two integers and one flag) as
 * change-tracked properties, copies them onto another instance, and fills them from a property
 * store. Every setter goes through UpdateProperty with the property's name. ApplyTo copies values
 * one by one through the target's setters, under an optional name filter.
 * LoadRecordFromStoreGenerated reads each name from the store, falls back to a default value, and
 * then falls back to null or a value built by the converter. The static constructor registers a
 * variables handler with ManuscriptUtilities, and that handler changes none of these properties.
 */
using System;
using ZallaRen.Common.Extensions;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
    public partial class SeriesListFunctionChannelProperties : ChannelIdPropertiesBase, ZallaRen.AnalyticsProperties.IGeneratedApplyProperties<SeriesListFunctionChannelProperties>, ZallaRen.AnalyticsProperties.IGeneratedApplyProperties, ZallaRen.AnalyticsProperties.IGeneratedLoadRecord
    {
        #region Declarations

        /// <summary>
        /// Backing fields should be written only through the property setters so that
        /// UpdateProperty sees every change; assigning a field directly skips that call.
        /// </summary>
        private string m_group;

        private string m_description;

        private string m_sourceId;

        private string m_expression;

        private int m_sortOrder;

        private string m_name;

        private int m_parameterCount;

        private bool m_isDirectlyUsedInDocument;

        #endregion

        #region Constructors

        #endregion

        #region Properties

        /// <summary>
        /// The setter passes the literal "Description" to UpdateProperty, and ApplyTo filters and
        /// store lookups use the same string, so these literals have to stay equal to the property
        /// name.
        /// </summary>
        [ManuscriptProperty(@"The function description.")]
        public string Description
        {
            get
            {
                return m_description;
            }

            set
            {
                UpdateProperty(ref m_description, value, "Description");
            }
        }

        [ManuscriptProperty(@"The source id.")]
        public string SourceId
        {
            get
            {
                return m_sourceId;
            }

            set
            {
                UpdateProperty(ref m_sourceId, value, "SourceId");
            }
        }

        [ManuscriptProperty(@"The function expression.")]
        public string Expression
        {
            get
            {
                return m_expression;
            }

            set
            {
                UpdateProperty(ref m_expression, value, "Expression");
            }
        }

        /// <summary>
        /// SortOrder is an int, so when the store has no value and there is no default, it is reset
        /// to a value built by the converter rather than to null.
        /// </summary>
        [ManuscriptProperty(@"The function sort order.")]
        public int SortOrder
        {
            get
            {
                return m_sortOrder;
            }

            set
            {
                UpdateProperty(ref m_sortOrder, value, "SortOrder");
            }
        }

        [ManuscriptProperty(@"The function name.")]
        public string Name
        {
            get
            {
                return m_name;
            }

            set
            {
                UpdateProperty(ref m_name, value, "Name");
            }
        }

        [ManuscriptProperty(@"The function parameter count.")]
        public int ParameterCount
        {
            get
            {
                return m_parameterCount;
            }

            set
            {
                UpdateProperty(ref m_parameterCount, value, "ParameterCount");
            }
        }

        [ManuscriptProperty(@"Is function directly used.")]
        public bool IsDirectlyUsedInDocument
        {
            get
            {
                return m_isDirectlyUsedInDocument;
            }

            set
            {
                UpdateProperty(ref m_isDirectlyUsedInDocument, value, "IsDirectlyUsedInDocument");
            }
        }

        [ManuscriptProperty(@"Function group.")]
        public string Group
        {
            get
            {
                return m_group;
            }

            set
            {
                UpdateProperty(ref m_group, value, "Group");
            }
        }

        #endregion

        #region Methods

        #endregion

        #region Static Methods

        /// <summary>
        /// Runs once before the type is first used, so the handler is registered before any
        /// variables can be applied to an instance of this type.
        /// </summary>
        static SeriesListFunctionChannelProperties()
        {
      ManuscriptUtilities.RegisterApplyVariables<SeriesListFunctionChannelProperties>(ApplyVariablesGenerated);
    }

    #endregion
  }

  /* Generated apply logic */
  public partial class SeriesListFunctionChannelProperties
  {
    #region IGeneratedApplyProperties Members

    /// <summary>
    /// Entry point for untyped callers. A target of another type fails the cast with
    /// InvalidCastException, while a null target passes the cast and reaches the null check in
    /// ApplyTo.
    /// </summary>
    void ZallaRen.AnalyticsProperties.IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, ZallaRen.AnalyticsProperties.IRecordFactory recordFactory, Func<object, string, bool> filter)
    {
      ApplyTo((SeriesListFunctionChannelProperties)target, recordFactory, filter);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Copies the eight values from this instance onto target in declaration order, Description
    /// first and Group last. With no filter every value is copied; otherwise filter is called with
    /// this instance and the property name, and only the names it returns true for are copied. Each
    /// copy goes through the target's setter, so the target's UpdateProperty sees it. Example: a
    /// filter that returns true only for "Name" leaves the other seven target values untouched.
    /// </summary>
    public virtual void ApplyTo(SeriesListFunctionChannelProperties target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
    {
      if (target == null)
        throw new ArgumentNullException("target");

      if (filter == null || filter(this, "Description")) target.Description = Description;
      if (filter == null || filter(this, "SourceId")) target.SourceId = SourceId;
      if (filter == null || filter(this, "Expression")) target.Expression = Expression;
      if (filter == null || filter(this, "SortOrder")) target.SortOrder = SortOrder;
      if (filter == null || filter(this, "Name")) target.Name = Name;
      if (filter == null || filter(this, "ParameterCount")) target.ParameterCount = ParameterCount;
      if (filter == null || filter(this, "IsDirectlyUsedInDocument")) target.IsDirectlyUsedInDocument = IsDirectlyUsedInDocument;
      if (filter == null || filter(this, "Group")) target.Group = Group;
    }

    #endregion

    #region Static Methods

    /// <summary>
    /// Registered by the static constructor; its body is empty, so applying document variables
    /// changes none of this type's properties.
    /// </summary>
    private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, System.Collections.Generic.IReadOnlyDictionary<string, ZallaRen.AnalyticsProperties.Analyses.DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
    {
    }

    #endregion
  }

  /* Load logic */
  public partial class SeriesListFunctionChannelProperties
  {
        #region IGeneratedLoadRecord Members

        /// <summary>
        /// Forwards to the overridable loader, so derived classes can replace or extend the load
        /// steps.
        /// </summary>
        void ZallaRen.AnalyticsProperties.IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            LoadRecordFromStoreGenerated(__store, __converter, __factory);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loads each of the eight properties in turn by name from __store, assigning through the
        /// setters so changes are tracked. A stored value that already has the property's type is
        /// used as is, and any other stored value is passed to __converter.ChangeType. For a
        /// missing value, a default from IPropertyDefault is used when this instance implements it
        /// and reports one. Otherwise strings become null, and numbers and flags take the value
        /// __converter.CreateType builds for their type.
        /// </summary>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            {
                // A stored value that is not a string, such as a boxed number, is not rejected but
                // handed to the converter.
                object raw = __store.GetPropertyObject("Description");

                if (raw != null)
                {
                    System.String typed = raw as System.String;
                    if (typed != null)
                        Description = typed;
                    else
                        Description = __converter.ChangeType<System.String>(raw);
                }
                else
                {
                    // The default path runs only when this instance implements IPropertyDefault
                    // and HasDefaultValue confirms a default for this name; a null default sets
                    // the string to null.
                    if ((object)this is IPropertyDefault __def_Description && __def_Description.HasDefaultValue("Description"))
                    {
                        object v_Description = __def_Description.GetDefaultValue("Description");
            System.String typed = v_Description as System.String;
            if (typed != null)
              Description = typed;
            else
              if (v_Description != null)
                Description = __converter.ChangeType<System.String>(v_Description);
              else
                Description = null;
                    }
                    else
                    {
                    // With no stored value and no default, the string is cleared to null,
                    // discarding whatever value was loaded before.
                    Description = null;
                    }
                }
            }

            {
                object raw = __store.GetPropertyObject("SourceId");

                if (raw != null)
                {
                    System.String typed = raw as System.String;
                    if (typed != null)
                        SourceId = typed;
                    else
                        SourceId = __converter.ChangeType<System.String>(raw);
                }
                else
                {
                    if ((object)this is IPropertyDefault __def_SourceId && __def_SourceId.HasDefaultValue("SourceId"))
                    {
                        object v_SourceId = __def_SourceId.GetDefaultValue("SourceId");
            System.String typed = v_SourceId as System.String;
            if (typed != null)
              SourceId = typed;
            else
              if (v_SourceId != null)
                SourceId = __converter.ChangeType<System.String>(v_SourceId);
              else
                SourceId = null;
                    }
                    else
                    {
                    SourceId = null;
                    }
                }
            }

            {
                object raw = __store.GetPropertyObject("Expression");

                if (raw != null)
                {
                    System.String typed = raw as System.String;
                    if (typed != null)
                        Expression = typed;
                    else
                        Expression = __converter.ChangeType<System.String>(raw);
                }
                else
                {
                    if ((object)this is IPropertyDefault __def_Expression && __def_Expression.HasDefaultValue("Expression"))
                    {
                        object v_Expression = __def_Expression.GetDefaultValue("Expression");
            System.String typed = v_Expression as System.String;
            if (typed != null)
              Expression = typed;
            else
              if (v_Expression != null)
                Expression = __converter.ChangeType<System.String>(v_Expression);
              else
                Expression = null;
                    }
                    else
                    {
                    Expression = null;
                    }
                }
            }

            {
                object raw = __store.GetPropertyObject("SortOrder");

                if (raw != null)
                {
                    // The pattern match succeeds only for a boxed int; a boxed long 5 or the
                    // string "5" fails it and goes through __converter.ChangeType<int> instead.
                    if (raw is int __tc_v)
                        SortOrder = (int)__tc_v;
                    else
                        SortOrder = __converter.ChangeType<int>(raw);
                }
                else
                {
                    if ((object)this is IPropertyDefault __def_SortOrder && __def_SortOrder.HasDefaultValue("SortOrder"))
                    {
                        object v_SortOrder = __def_SortOrder.GetDefaultValue("SortOrder");
            // Unlike the string properties, a null default leaves SortOrder at its current value,
            // because no branch assigns in that case.
            if (v_SortOrder is int __tc_d)
              SortOrder = (int)__tc_d;
            else if (v_SortOrder != null)
              SortOrder = __converter.ChangeType<int>(v_SortOrder);
                    }
                    else
                    {
                 // CreateType returns object, and the result is unboxed to int, so for this line
                 // it must return a boxed int.
                 SortOrder = (int)__converter.CreateType(typeof(int));
                    }
                }
            }

            {
                object raw = __store.GetPropertyObject("Name");

                if (raw != null)
                {
                    System.String typed = raw as System.String;
                    if (typed != null)
                        Name = typed;
                    else
                        Name = __converter.ChangeType<System.String>(raw);
                }
                else
                {
                    if ((object)this is IPropertyDefault __def_Name && __def_Name.HasDefaultValue("Name"))
                    {
                        object v_Name = __def_Name.GetDefaultValue("Name");
            System.String typed = v_Name as System.String;
            if (typed != null)
              Name = typed;
            else
              if (v_Name != null)
                Name = __converter.ChangeType<System.String>(v_Name);
              else
                Name = null;
                    }
                    else
                    {
                    Name = null;
                    }
                }
            }

            {
                object raw = __store.GetPropertyObject("ParameterCount");

                if (raw != null)
                {
                    if (raw is int __tc_v)
                        ParameterCount = (int)__tc_v;
                    else
                        ParameterCount = __converter.ChangeType<int>(raw);
                }
                else
                {
                    if ((object)this is IPropertyDefault __def_ParameterCount && __def_ParameterCount.HasDefaultValue("ParameterCount"))
                    {
                        object v_ParameterCount = __def_ParameterCount.GetDefaultValue("ParameterCount");
            // As with SortOrder, a null default leaves ParameterCount unchanged.
            if (v_ParameterCount is int __tc_d)
              ParameterCount = (int)__tc_d;
            else if (v_ParameterCount != null)
              ParameterCount = __converter.ChangeType<int>(v_ParameterCount);
                    }
                    else
                    {
                 ParameterCount = (int)__converter.CreateType(typeof(int));
                    }
                }
            }

            {
                object raw = __store.GetPropertyObject("IsDirectlyUsedInDocument");

                if (raw != null)
                {
                    // Only a boxed bool matches; other stored types, such as a string or a number,
                    // go to __converter.ChangeType<bool>.
                    if (raw is bool __tc_v)
                        IsDirectlyUsedInDocument = (bool)__tc_v;
                    else
                        IsDirectlyUsedInDocument = __converter.ChangeType<bool>(raw);
                }
                else
                {
                    if ((object)this is IPropertyDefault __def_IsDirectlyUsedInDocument && __def_IsDirectlyUsedInDocument.HasDefaultValue("IsDirectlyUsedInDocument"))
                    {
                        object v_IsDirectlyUsedInDocument = __def_IsDirectlyUsedInDocument.GetDefaultValue("IsDirectlyUsedInDocument");
            if (v_IsDirectlyUsedInDocument is bool __tc_d)
              IsDirectlyUsedInDocument = (bool)__tc_d;
            else if (v_IsDirectlyUsedInDocument != null)
              IsDirectlyUsedInDocument = __converter.ChangeType<bool>(v_IsDirectlyUsedInDocument);
                    }
                    else
                    {
                 // The value from CreateType must be a boxed bool for this unboxing cast to
                 // succeed.
                 IsDirectlyUsedInDocument = (bool)__converter.CreateType(typeof(bool));
                    }
                }
            }

            {
                // Group is read last. Only after it is set does the loader call
                // DoneSettingPropertiesFromSet, when this instance implements
                // IManuscriptPropertiesState, so that call comes after all eight values are
                // loaded.
                object raw = __store.GetPropertyObject("Group");

                if (raw != null)
                {
                    System.String typed = raw as System.String;
                    if (typed != null)
                        Group = typed;
                    else
                        Group = __converter.ChangeType<System.String>(raw);
                }
                else
                {
                    if ((object)this is IPropertyDefault __def_Group && __def_Group.HasDefaultValue("Group"))
                    {
                        object v_Group = __def_Group.GetDefaultValue("Group");
            System.String typed = v_Group as System.String;
            if (typed != null)
              Group = typed;
            else
              if (v_Group != null)
                Group = __converter.ChangeType<System.String>(v_Group);
              else
                Group = null;
                    }
                    else
                    {
                    Group = null;
                    }
                }
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
        }
        #endregion
    }
}
