/*
 * Keeps a chart presentation's list of activatable variables in step with the document's
 * variables, and defines a document variable that holds one color. Configure matches each variable
 * to a list entry by channel id, appends disabled entries for unmatched variables, then drops
 * entries nothing matched, raising SaveAllProperties when the list changed. ColorVariable exposes
 * its color through ValueFromField, UpdateValue and ApplyTo, and reports changes through
 * AddUpdateCallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.PersistenceInfrastructure.Generator;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using System.Diagnostics.CodeAnalysis;
using ZallaRen.Analyses;

namespace ZallaRen.AnalyticsProperties.Variables
{
    public static class ActivatedVariableHelper
    {
        public static void Configure(IChartPresentation properties, IReadOnlyDictionary<string, DocumentVariable> variableLookup)
        {
#pragma warning disable CS8604 // Possible null reference argument.
            var configuredVariables = new List<ActivatableVariable>();

            foreach (var variable in variableLookup.Values)
            {
                // If two variables share a channel id, both match the same entry, and the later
                // one ends up in its Variable.
                var activatableVariable = properties.ActivatedVariableIds.Items.FirstOrDefault(a => a.Id == variable.ChannelId);
                if (activatableVariable != null)
                {
                    configuredVariables.Add(activatableVariable);
                    activatableVariable.Variable = variable;
                }
                else
                {
                    var newVariable = new ActivatableVariable()
                    {
                        Id = variable.ChannelId,
                        Variable = variable,
                        Enabled = false,
                        Index = properties.ActivatedVariableIds.Items.Count
                    };
                    properties.ActivatedVariableIds.Items.Add(newVariable);
                    configuredVariables.Add(newVariable);
                    properties.SaveAllProperties = true;
                }
            }

            // Counted after the additions above, so the comparison below only detects removed
            // entries.
            var originalCount = properties.ActivatedVariableIds.Items.Count;
            properties.ActivatedVariableIds.Items.RemoveAll(properties.ActivatedVariableIds.Items.Except(configuredVariables).ToList());
            if (originalCount != properties.ActivatedVariableIds.Items.Count)
            {
                properties.SaveAllProperties = true;
            }
        }
    }

	[GenerateApplyVariablesMethod(GenerateOnlyNonDefaultProperties = false)]
	public partial class ColorVariable : DocumentVariable
	{
		public ColorVariable()
        {
		}

		#region Color
		/// <summary>
		/// Starts as white until a value is set.
		/// </summary>
		private Color m_color = Colors.White;
		[ManuscriptProperty("Color")]
		public Color Color
        {
			get { return m_color; }
            set { UpdateProperty(ref m_color, value); }
		}
		#endregion Color

		public override string TypeName { get { return "Color"; } }

		public override VariableType InstanceType
		{
			get { return VariableType.Color; }
		}

		public override object ValueFromField(Type type, string field)
		{
			// A GradientColor request gets the single color wrapped in a new GradientColor; any
			// other type gets the Color itself, and the field name is ignored.
			if (type == typeof(GradientColor))
			{
				return new GradientColor(Color);
			}

			return Color;
		}

		public override void UpdateValue(DocumentVariable variable)
		{
			// Variables of other types are ignored, leaving the color unchanged.
			if (variable is ColorVariable colorVariable)
			{
				Color = colorVariable.Color;
			}
		}

		// UpdateCallback Implementation
		public override void AddUpdateCallback(Action action)
        {
            Observe(nameof(Color), action);
		}

		public override void ApplyTo(DocumentVariable target, IRecordFactory recordFactory, Func<object, string, bool> filter = null)
		{
			if (target == null)
			{
				throw new ArgumentNullException(nameof(target));
			}
			base.ApplyTo(target, recordFactory, filter);

			if (!(target is ColorVariable declColor)) return;

			// A null filter copies the color unconditionally; otherwise the filter decides from
			// this instance and the property name.
			if (filter == null || filter(this, nameof(Color)))
			{
				declColor.Color = Color;
			}
		}
	}
}
