using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.TimeChart;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;

namespace ZallaRen.AnalyticsProperties.Analyses.TimeChart
{
	public partial class SubtitleProperties

	{
		static SubtitleProperties()
		{
			ManuscriptUtilities.RegisterApplyVariables<SubtitleProperties>(ApplyVariablesGenerated);
		}


		public override void ApplyTo(FontPropertiesBase target, IRecordFactory recordFactory, Func<Object, String, Boolean> filter = null)
		{
			if (target == null)
			{
				throw new ArgumentNullException("target");
			}
			base.ApplyTo(target, recordFactory, filter);
			var typed_target = target as SubtitleProperties;
			if (typed_target == null)
			{
				return;
			}
			if (filter == null || filter(this, "Title"))
			{
				typed_target.Title = this.Title;
			}
			if (filter == null || filter(this, "TitleSource"))
			{
				typed_target.TitleSource = this.TitleSource;
			}

		}

		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
		{
			ManuscriptUtilities.ApplyVariables(typeof(TitlePropertiesBase), __store, __variables, __converter);
			var variableTitle = __store.GetProperty<string>("TitleSource");
			if (variableTitle != null && variableTitle.StartsWith("Variable\\", StringComparison.Ordinal))
			{
				DocumentVariable variable;
				if (!__variables.TryGetValue(variableTitle, out variable))
				{
					__store.StoreProperty("TitleSource", null);
				}
				else
				{
					var value = variable.ValueFromField(typeof(System.String), null);
					if (value != null)
					{
						if (!(value is System.String))
						{
							value = (System.String)__converter.ChangeType(typeof(System.String), value);
						}
						__store.StoreProperty("Title", value);
					}	
				}
			}
		}

		protected override void LoadRecordFromStoreGenerated(ManuscriptPropertiesBase __store, IConverter __converter, IRecordFactory __factory)
		{
			base.LoadRecordFromStoreGenerated(__store, __converter, __factory);
			var valueOfTitle = __store.GetPropertyObject("Title");
			if (valueOfTitle != null)
			{
				if (valueOfTitle is System.String typed_Title)
				{
					this.Title = typed_Title;
				}
				else
				{
					this.Title = __converter.ChangeType<System.String>(valueOfTitle);
				}
			}
			else
			{
				if (this is IPropertyDefault __hasdefault && __hasdefault.HasDefaultValue("Title"))
				{
					var defaultTitle = __hasdefault.GetDefaultValue("Title");
					if (defaultTitle is System.String __default_Title)
					{
						this.Title = __default_Title;
					}
					else if (defaultTitle != null)
					{
						this.Title = __converter.ChangeType<System.String>(defaultTitle);
					}
					else
					{
						this.Title = null;
					}
				}
				else
				{
					this.Title = null;
				}
			}
			var valueOfTitleSource = __store.GetPropertyObject("TitleSource");
			if (valueOfTitleSource != null)
			{
				if (valueOfTitleSource is string typed_TitleSource)
				{
					this.TitleSource = typed_TitleSource;
				}
				else
				{
					this.TitleSource = __converter.ChangeType<string>(valueOfTitleSource);
				}
			}
			else
			{
				this.TitleSource = null;
			}
			(this as IManuscriptPropertiesState)?.DoneSettingPropertiesFromSet();
		}
	}

}
