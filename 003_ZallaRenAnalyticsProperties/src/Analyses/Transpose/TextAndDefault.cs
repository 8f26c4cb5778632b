using System;
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.Transpose
{
	/// <summary>
	/// This class holds property <see cref="Text"/> and <see cref="Default"/> for an item.
	/// </summary>
	public sealed class TextAndDefault
		: PropertyChangedBase
		  , IChannelItem
		  , IGeneratedApplyProperties<global::ZallaRen.AnalyticsProperties.Analyses.Transpose.TextAndDefault>
		  , IGeneratedLoadRecord
	{
		private string m_text;
		private string m_default;

		public TextAndDefault()
		{
			// Actual derives from Text and Default, so a change to either raises a change notice
			// for Actual.
			Observe(nameof(Text), () => { OnPropertyChanged(nameof(Actual)); });
			Observe(nameof(Default), () => { OnPropertyChanged(nameof(Actual)); });
		}

		/// <summary>
		/// Only the default is given here; Text stays null, so Actual returns the default.
		/// </summary>
		public TextAndDefault(string id, string defaultText) : this()
		{
			Id      = id;
			Default = defaultText;
		}

		// The ID of the property owner e.g. analysis channel.
		string IChannelItem.AnalysisChannelId { get => Id; set => Id = value; }
		[ManuscriptChannelIdProperty]
		public string Id { get; set; }

		[ManuscriptProperty("Text")]
		public string Text
		{
			get { return m_text; }
			set { this.UpdateProperty(ref m_text, value, nameof(Text)); }
		}

		// The default value
		[PresentationProperty]
		public string Default
		{
			get { return m_default; }
			set { this.UpdateProperty(ref m_default, value, nameof(Default)); }
		}

		public string Actual
		{
			// A null Text falls back to Default; an empty string does not fall back.
			get { return m_text == null ? m_default : m_text; }
			// Writing a value equal to the default stores null, so the item keeps following later
			// changes to its default. Example: with Default "Mean", setting "Mean" clears Text.
			set { Text = value == m_default ? null : value; }
		}

		#region Generated code

		static TextAndDefault()
		{
			ManuscriptUtilities.RegisterApplyVariables<global::ZallaRen.AnalyticsProperties.Analyses.Transpose.TextAndDefault>(ApplyVariablesGenerated);
		}

		void IGeneratedApplyProperties.ApplyPropertiesToTarget(object target, IRecordFactory recordFactory, Func<object, string, bool> filter)
		{
			ApplyTo((global::ZallaRen.AnalyticsProperties.Analyses.Transpose.TextAndDefault)target, recordFactory, filter);
		}

		/// <summary>
		/// Applies all generated and non-generated property values from this instance to other instance of the same type.
		/// </summary>
		/// <param name="target">The instance of target types.</param>
		/// <param name="recordFactory">Factory used to create and manage channel items.</param>
		/// <param name="filter">A filter function to control which properties are applied. If not defined all properties are applied.</param>
		public void ApplyTo(global::ZallaRen.AnalyticsProperties.Analyses.Transpose.TextAndDefault target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
		{
			if (target == null) { throw new ArgumentNullException(nameof(target)); }

			// Apply nested channel properties.
			if (filter == null || filter(this, "Text"))
			{
				target.Text = Text;
			}

			if (filter == null || filter(this, "Default"))
			{
				// Default is copied here but never loaded from the store, since it is a
				// presentation property.
				target.Default = Default;
			}
		}

		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
		{
		}

		#endregion

		#region Load State

		void IGeneratedLoadRecord.LoadRecordFromStore(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			LoadRecordFromStoreGenerated(__store, __converter, __factory);
		}

		/// <summary>
		/// This generated method loads the record from the storage.
		/// </summary>
		/// <param name="__store"></param>
		/// <param name="__converter"></param>
		/// <param name="__factory"></param>
		private void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			// Record properties.
			var __value_Text = __store.GetPropertyObject("Text");
			if (__value_Text != null)
			{
				if (__value_Text is String __typed_value_Text)
				{
					Text = __typed_value_Text;
				}
				else
				{
					Text = __converter.ChangeType<global::System.String>(__value_Text);
				}
			}
			else
			{
				// A missing stored Text resets to null, so Actual shows Default again.
				Text = null;
			}
		}

		#endregion

	}
}
