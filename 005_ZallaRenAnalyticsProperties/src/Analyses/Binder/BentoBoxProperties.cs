/*
 * Holds an id and four integer layout values: Row, Column, RowSpan and ColumnSpan. Each setter
 * raises changing and changed notifications only when the value really differs. ApplyTo copies the
 * four layout values, but not the id, onto another instance, skipping any that a caller's filter
 * rejects. Loading from a store fills each value from the stored entry, or else from a declared
 * default, or else from an int made by the converter. After loading it notifies the instance if it
 * tracks state. The static constructor registers a variable hook for this type with
 * ManuscriptUtilities.
 */
#nullable enable
#pragma warning disable CS0108
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
	public partial class BentoBoxProperties : ZallaRen.AnalyticsProperties.PropertyChangedBase, ZallaRen.AnalyticsProperties.IChannelItem, ZallaRen.AnalyticsProperties.IGeneratedApplyProperties<global::ZallaRen.AnalyticsProperties.Analyses.Binder.BentoBoxProperties>, ZallaRen.AnalyticsProperties.IGeneratedLoadRecord
	{
		private string id;
		private int row;
		private int column;
		/// <summary>
		/// Both spans start at 1 while Row and Column start at 0, so a fresh instance covers one
		/// slot until a load or ApplyTo replaces these values.
		/// </summary>
		private int rowSpan = 1;
		private int columnSpan = 1;

		/// <inheritdoc/>
		string ZallaRen.AnalyticsProperties.IChannelItem.AnalysisChannelId
		{
			// Reads and writes go through Id rather than the field, so setting the channel id
			// through the interface also raises Id's change notifications.
			get => Id;
			set => Id = value;
		}

		[global::CommunityToolkit.Mvvm.ComponentModel.ObservablePropertyAttribute] 
		[ZallaRen.AnalyticsProperties.ManuscriptChannelIdProperty] 
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("CommunityToolkit.Mvvm.SourceGenerators.ObservablePropertyGenerator", "8.4.0.0")]
		[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
		public string Id
		{
			get => this.id;
			set
			{
				// The default string comparer is ordinal and treats two nulls as equal, so
				// assigning the same text again, or null over null, raises no events.
				if (!global::System.Collections.Generic.EqualityComparer<string>.Default.Equals(this.id, value))
				{
					// The changing event fires before the field is written and the changed event
					// after it, so handlers of the first still read the old value.
					this.OnPropertyChanging(global::CommunityToolkit.Mvvm.ComponentModel.__Internals.__KnownINotifyPropertyChangingArgs.Id);
					this.id = value;
					this.OnPropertyChanged(global::CommunityToolkit.Mvvm.ComponentModel.__Internals.__KnownINotifyPropertyChangedArgs.Id);
				}
			}
		}

		/// <summary>
		/// Row, Column, RowSpan and ColumnSpan follow the same compare, notify, store and notify
		/// pattern as Id, and differ only in the label passed to the ManuscriptProperty attribute.
		/// </summary>
		[global::CommunityToolkit.Mvvm.ComponentModel.ObservablePropertyAttribute] 
		[ZallaRen.AnalyticsProperties.ManuscriptProperty("Row")] 
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("CommunityToolkit.Mvvm.SourceGenerators.ObservablePropertyGenerator", "8.4.0.0")]
		[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
		public int Row
		{
			get => this.row;
			set
			{
				if (!global::System.Collections.Generic.EqualityComparer<int>.Default.Equals(this.row, value))
				{
					this.OnPropertyChanging(global::CommunityToolkit.Mvvm.ComponentModel.__Internals.__KnownINotifyPropertyChangingArgs.Row);
					this.row = value;
					this.OnPropertyChanged(global::CommunityToolkit.Mvvm.ComponentModel.__Internals.__KnownINotifyPropertyChangedArgs.Row);
				}
			}
		}

		[global::CommunityToolkit.Mvvm.ComponentModel.ObservablePropertyAttribute] 
		[ZallaRen.AnalyticsProperties.ManuscriptProperty("Column")] 
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("CommunityToolkit.Mvvm.SourceGenerators.ObservablePropertyGenerator", "8.4.0.0")]
		[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
		public int Column
		{
			get => this.column;
			set
			{
				if (!global::System.Collections.Generic.EqualityComparer<int>.Default.Equals(this.column, value))
				{
					this.OnPropertyChanging(global::CommunityToolkit.Mvvm.ComponentModel.__Internals.__KnownINotifyPropertyChangingArgs.Column);
					this.column = value;
					this.OnPropertyChanged(global::CommunityToolkit.Mvvm.ComponentModel.__Internals.__KnownINotifyPropertyChangedArgs.Column);
				}
			}
		}

		[global::CommunityToolkit.Mvvm.ComponentModel.ObservablePropertyAttribute] 
		[ZallaRen.AnalyticsProperties.ManuscriptProperty("Row span")] 
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("CommunityToolkit.Mvvm.SourceGenerators.ObservablePropertyGenerator", "8.4.0.0")]
		[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
		public int RowSpan
		{
			get => this.rowSpan;
			set
			{
				if (!global::System.Collections.Generic.EqualityComparer<int>.Default.Equals(this.rowSpan, value))
				{
					this.OnPropertyChanging(global::CommunityToolkit.Mvvm.ComponentModel.__Internals.__KnownINotifyPropertyChangingArgs.RowSpan);
					this.rowSpan = value;
					this.OnPropertyChanged(global::CommunityToolkit.Mvvm.ComponentModel.__Internals.__KnownINotifyPropertyChangedArgs.RowSpan);
				}
			}
		}

		[global::CommunityToolkit.Mvvm.ComponentModel.ObservablePropertyAttribute] 
		[ZallaRen.AnalyticsProperties.ManuscriptProperty("Column span")] 
		[global::System.CodeDom.Compiler.GeneratedCodeAttribute("CommunityToolkit.Mvvm.SourceGenerators.ObservablePropertyGenerator", "8.4.0.0")]
		[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute]
		public int ColumnSpan
		{
			get => this.columnSpan;
			set
			{
				if (!global::System.Collections.Generic.EqualityComparer<int>.Default.Equals(this.columnSpan, value))
				{
					this.OnPropertyChanging(global::CommunityToolkit.Mvvm.ComponentModel.__Internals.__KnownINotifyPropertyChangingArgs.ColumnSpan);
					this.columnSpan = value;
					this.OnPropertyChanged(global::CommunityToolkit.Mvvm.ComponentModel.__Internals.__KnownINotifyPropertyChangedArgs.ColumnSpan);
				}
			}
		}

		#region IGeneratedApplyProperties<BentoBoxProperties> implementation

		void ZallaRen.AnalyticsProperties.IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, global::ZallaRen.AnalyticsProperties.IRecordFactory recordFactory, System.Func<object, string, bool>? filter)
		{
			// A null target casts to null and then fails in ApplyTo with ArgumentNullException,
			// while an object of another type fails here with InvalidCastException.
			this.ApplyTo((global::ZallaRen.AnalyticsProperties.Analyses.Binder.BentoBoxProperties)target, recordFactory, filter);
		}

		/// <summary>
		/// Only the four layout values are copied and recordFactory is not read here. Because the
		/// method is virtual, a subclass can copy more.
		/// </summary>
		public virtual void ApplyTo(global::ZallaRen.AnalyticsProperties.Analyses.Binder.BentoBoxProperties target, global::ZallaRen.AnalyticsProperties.IRecordFactory recordFactory, System.Func<object, string, bool>? filter = null)
		{
			if (target is null)
			{
				throw new System.ArgumentNullException(nameof(target));
			}

			// With no filter, null != false is true, so the value is copied. With a filter, Row is
			// copied unless the filter returns false for the pair (this, "Row").
			if (filter?.Invoke(this, nameof(Row)) != false)
			{
				// Assigning through the target's setter means the target raises its own
				// notifications, and only for values that change, e.g. copying Row 2 onto a target
				// whose Row is already 2 raises nothing.
				target.Row = this.Row;
			}

			if (filter?.Invoke(this, nameof(Column)) != false)
			{
				target.Column = this.Column;
			}

			if (filter?.Invoke(this, nameof(RowSpan)) != false)
			{
				target.RowSpan = this.RowSpan;
			}

			if (filter?.Invoke(this, nameof(ColumnSpan)) != false)
			{
				target.ColumnSpan = this.ColumnSpan;
			}
		}

		#endregion

		#region ManuscriptUtilities.RegisterApplyVariables registration

		/// <summary>
		/// The runtime runs this once, before the type is first used, so the hook is registered
		/// before any instance exists.
		/// </summary>
		static BentoBoxProperties()
		{
			global::ZallaRen.AnalyticsProperties.ManuscriptUtilities.RegisterApplyVariables<global::ZallaRen.AnalyticsProperties.Analyses.Binder.BentoBoxProperties>(ApplyVariablesGenerated);
		}

		#endregion

		#region ApplyVariables

		/// <summary>
		/// The body is empty, so for this type the store, the variables and the converter are left
		/// untouched.
		/// </summary>
		private static void ApplyVariablesGenerated(global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, global::System.Collections.Generic.IReadOnlyDictionary<string, DocumentVariable> __variables, global::ZallaRen.Common.IConverter __converter)
		{
		}

		#endregion

		#region LoadRecordFromStore implementation.

		void global::ZallaRen.AnalyticsProperties.IGeneratedLoadRecord.LoadRecordFromStore(
			global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, global::ZallaRen.Common.IConverter __converter,
			global::ZallaRen.AnalyticsProperties.IRecordFactory __factory)
		{
			// Forwarding to a protected virtual method lets a subclass replace or extend loading
			// while callers still go through the interface.
			this.LoadRecordFromStoreGenerated(__store, __converter, __factory);
		}

		protected virtual void LoadRecordFromStoreGenerated(
			global::ZallaRen.AnalyticsProperties.ManuscriptPropertiesBase __store, global::ZallaRen.Common.IConverter __converter,
			global::ZallaRen.AnalyticsProperties.IRecordFactory __factory)
		{
			{
				// Each block checks in order: the store's value, then a default the instance
				// declares, then a converter-made int.
				object? value = __store.GetPropertyObject(nameof(Row));
				if (value is not null)
				{
					// A boxed int is unboxed directly. Any other non-null stored value goes
					// through the converter, so the store may keep a different representation.
					this.Row = value is int v ? v : __converter.ChangeType<int>(value);
				}
				else if (this is global::ZallaRen.AnalyticsProperties.IPropertyDefault pd && pd.HasDefaultValue(nameof(Row)))
				{
					// If a default is declared but comes back null, Row is not assigned and keeps
					// its current value.
					object? rawDefault = pd.GetDefaultValue(nameof(Row));
					if (rawDefault is int iDefault)
					{
						this.Row = iDefault;
					}
					else if (rawDefault is not null) this.Row = __converter.ChangeType<int>(rawDefault);
				}
				else this.Row = (int)__converter.CreateType(typeof(int));
			}

			{
				// Column is loaded exactly as Row is, under its own key.
				object? value = __store.GetPropertyObject(nameof(Column));
				if (value is not null)
				{
					this.Column = value is int v ? v : __converter.ChangeType<int>(value);
				}
				else if (this is global::ZallaRen.AnalyticsProperties.IPropertyDefault pd && pd.HasDefaultValue(nameof(Column)))
				{
					object? rawDefault = pd.GetDefaultValue(nameof(Column));
					if (rawDefault is int iDefault)
					{
						this.Column = iDefault;
					}
					else if (rawDefault is not null) this.Column = __converter.ChangeType<int>(rawDefault);
				}
				else this.Column = (int)__converter.CreateType(typeof(int));
			}

			{
				// If the stored RowSpan is missing and a declared default is null, RowSpan keeps
				// its current value, which is 1 from the field initializer on an instance that has
				// not been changed.
				object? value = __store.GetPropertyObject(nameof(RowSpan));
				if (value is not null)
				{
					this.RowSpan = value is int v ? v : __converter.ChangeType<int>(value);
				}
				else if (this is global::ZallaRen.AnalyticsProperties.IPropertyDefault pd && pd.HasDefaultValue(nameof(RowSpan)))
				{
					object? rawDefault = pd.GetDefaultValue(nameof(RowSpan));
					if (rawDefault is int iDefault)
					{
						this.RowSpan = iDefault;
					}
					else if (rawDefault is not null) this.RowSpan = __converter.ChangeType<int>(rawDefault);
				}
				else this.RowSpan = (int)__converter.CreateType(typeof(int));
			}

			{
				// ColumnSpan is the last value loaded. After it, an instance that implements
				// IManuscriptPropertiesState is told that setting properties is done, so that call
				// sees all four values.
				object? value = __store.GetPropertyObject(nameof(ColumnSpan));
				if (value is not null)
				{
					this.ColumnSpan = value is int v ? v : __converter.ChangeType<int>(value);
				}
				else if (this is global::ZallaRen.AnalyticsProperties.IPropertyDefault pd && pd.HasDefaultValue(nameof(ColumnSpan)))
				{
					object? rawDefault = pd.GetDefaultValue(nameof(ColumnSpan));
					if (rawDefault is int iDefault)
					{
						this.ColumnSpan = iDefault;
					}
					else if (rawDefault is not null) this.ColumnSpan = __converter.ChangeType<int>(rawDefault);
				}
				else this.ColumnSpan = (int)__converter.CreateType(typeof(int));
			}

			(this as ZallaRen.AnalyticsProperties.IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}

		#endregion
	}
}
#pragma warning restore CS0108
#nullable restore
