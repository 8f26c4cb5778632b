using System;
using System.Collections.Generic;
using ZallaRen.Common;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Translations;
using ZallaRen.Common.Extensions;
using System.ComponentModel;
using ZallaRen.Common.Collections;

#nullable enable

namespace ZallaRen.AnalyticsProperties.Analyses.SeriesList
{
	/// <summary>
	/// Abstract list channel properties.
	/// </summary>
	public abstract class ListChannelPropertiesBase : ChannelPropertiesBase, IGeneratedApplyProperties<ListChannelPropertiesBase>, IGeneratedApplyProperties, IGeneratedLoadRecord
    {
		#region Private members

        /// <summary>
        /// The backing fields raise change notifications through UpdateProperty, so derived
        /// read-only checks apply to them too.
        /// </summary>
        private string? m_expression;
		private string? m_seriesDescription;
		private string? m_expressionError;
		private bool m_isDiscontinued;
		private string? m_defaultExpression;
		private ItemIdentifier? m_actualIdentifier;

		#endregion

		#region Properties

        /// <summary>
        /// When non-null, gets the key error.
        /// </summary>
        public abstract string? KeyError { get; set; }

        /// <summary>
        /// The arguments for macro expansion.
        /// </summary>
        public List<ItemIdentifier> MacroArguments { get; }
            = new List<ItemIdentifier>();

        /// <summary>
        /// The expression.
        /// </summary>
        [ManuscriptProperty(Default = null)]
        public string? Expression
		{
			get { return m_expression; }
			set { UpdateProperty(ref m_expression, value); }
		}

        /// <summary>
        /// The description.
        /// </summary>
        [PresentationProperty]
        public string? Description
		{
			get { return m_seriesDescription; }
			set { UpdateProperty(ref m_seriesDescription, value); }
		}

        /// <summary>
        /// The expression error message.
        /// </summary>
		[PresentationProperty]
		public string? ExpressionError
		{
			get { return m_expressionError; }
			set { UpdateProperty(ref m_expressionError, value); }
		}

        /// <summary>
        /// Is the item discontinued?
        /// </summary>
		[PresentationProperty]
		public bool IsDiscontinued
		{
			get { return m_isDiscontinued; }
			set { UpdateProperty(ref m_isDiscontinued, value); }
		}

        /// <summary>
        /// The default expression.
        /// </summary>
        [PresentationProperty]
        public string? DefaultExpression
		{
			get { return m_defaultExpression; }
			set { UpdateProperty(ref m_defaultExpression, value); }
		}

        /// <summary>
        /// The actual expression.
        /// </summary>
        public string? ActualExpression
        {
            // An empty Expression counts as unset, so the default expression is used for both null
            // and "".
            get { return Expression.IsNullOrEmpty() ? DefaultExpression : Expression; }
        }

        /// <summary>
        /// Which MRI and ID the series is actually taken from.
        /// </summary>
        [PresentationProperty]
        public ItemIdentifier? ActualIdentifier
        {
            get { return m_actualIdentifier; }
            set { UpdateProperty(ref m_actualIdentifier, value); }
        }

        /// <summary>
        /// When non-null, gets <see cref="ExpressionError"/> or <see cref="KeyError"/>.
        /// </summary>
        public string? ErrorMessage => ExpressionError ?? KeyError;

        #endregion

        #region Construction and initialization

        /// <summary>
        /// Registers this type's variable hook; derived types call ApplyVariables with this type to
        /// reuse it.
        /// </summary>
        static ListChannelPropertiesBase()
        {
            AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<ListChannelPropertiesBase>(ApplyVariablesGenerated);
        }

        #endregion
        #region IGeneratedApplyProperties Members

        /// <summary>
        /// The cast throws InvalidCastException when the target is not a ListChannelPropertiesBase.
        /// </summary>
        void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool>? filter)
            => ApplyTo((ListChannelPropertiesBase)target, recordFactory, filter);

        /// <summary>
        /// Applies the properties of this object to a target object of the same type. This includes nested structures.
        /// Note! Immutable collections are NOT copied, only referenced.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="recordFactory"></param>
        /// <param name="filter">An optional filter with signature (owner, propertyName),
        /// which returns true if the property should be copied or false otherwide.</param>
        /// <exception cref="ArgumentNullException">source or target is null.</exception>
        public virtual void ApplyTo(ListChannelPropertiesBase target, IRecordFactory recordFactory, Func<object, string, bool>? filter = null)
		{
            if (target == null)
                throw new ArgumentNullException(nameof(target));

            
            // MacroArguments is not copied; it has no setter and is left as each instance holds
            // it.
            if (filter == null || filter(this, nameof(Expression)))
                target.Expression = Expression;            
            
            if (filter == null || filter(this, nameof(Description)))
                target.Description = Description;            
            
            if (filter == null || filter(this, nameof(ExpressionError)))
                target.ExpressionError = ExpressionError;            
            
            if (filter == null || filter(this, nameof(IsDiscontinued)))
                target.IsDiscontinued = IsDiscontinued;            
            
            if (filter == null || filter(this, nameof(DefaultExpression)))
                target.DefaultExpression = DefaultExpression;            
            
            if (filter == null || filter(this, nameof(ActualIdentifier)))
                target.ActualIdentifier = ActualIdentifier;
		}

        private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, ZallaRen.Common.IConverter __converter)
        {
        }

        #endregion

        #region IGeneratedLoadRecord Members

        void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
            => LoadRecordFromStoreGenerated(__store, __converter, __factory);

        /// <summary>
        /// Unconditionally loads a record into this item. Derived implementations override this.
        /// </summary>
        /// <param name="__store">The record.</param>
        /// <param name="__converter">The converter.</param>
        /// <param name="__factory">The factory.</param>
        protected virtual void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, ZallaRen.Common.IConverter __converter, IRecordFactory __factory)
        {
            
            // Only Expression is loaded from a stored manuscript here; the other base properties
            // are presentation state and are not persisted.
            if (__store.GetPropertyObject("Expression") is { } __Expression)
            {
                if (__Expression is string __s)
                    Expression = __s;
                else
                    Expression = __converter.ChangeType<string?>(__Expression);
            }
            else
            {
                if (this is IPropertyDefault __d && __d.HasDefaultValue("Expression"))
                {
                    var __o = __d.GetDefaultValue("Expression");
                    if (__o is string __s)
                        Expression = __s;
                    else if (__o != null)
                        Expression = __converter.ChangeType<string?>(__o);
                    else
                        Expression = null;
                }
                else
                    Expression = null;
            }

            (this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();

        }

        #endregion
    }
}
