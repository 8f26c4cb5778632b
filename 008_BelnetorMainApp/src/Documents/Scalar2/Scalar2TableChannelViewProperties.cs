/*
 * Builds the cells of one Scalar2 table column and keeps one cell view model per label key. Update
 * picks each label's input channel from the column's constant channel first, then a per-key
 * override, then the list's merge map, and rewrites the matching cell's text, tooltip and flags.
 * SetValue and Reset add, change or remove overrides, and the shared restore command calls Reset.
 * Parent must be set before Initialize or Update. Initialize only pre-creates empty cells so that
 * GetValue finds them before the first Update.
 */
using ZallaRen.AnalyticsProperties.Analyses.Scalar2;
using ZallaRen.AnalyticsProperties.Analyses;
using Prism.Commands;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System;
using ZallaRen.AnalyticsProperties;

namespace Belnetor.MainApp.Documents.Scalar2
{
	public class Scalar2TableChannelViewProperties : Scalar2TableChannelProperties
	{
		private readonly Scalar2ViewProperties m_viewProperties;
		private readonly ICommand m_restoreCommand;

		private readonly Dictionary<string, Scalar2CellViewModel> m_viewModels = new Dictionary<string, Scalar2CellViewModel>();
		public Scalar2TableChannelViewProperties(Scalar2ViewProperties viewProperties)
		{
			m_viewProperties = viewProperties;
			m_restoreCommand = new DelegateCommand<string>(Reset);
			// Keeps Description equal to Name whenever Name changes.
			Observe(nameof(Scalar2TableChannelViewProperties.Name), () => Description = Name);
		}

		private string m_name;
		public string Name { get => m_name; set => UpdateProperty(ref m_name, value); }
		private bool m_canBeSorted;
		public bool CanBeSorted { get => m_canBeSorted; set => UpdateProperty(ref m_canBeSorted, value); }

		public void Initialize()
		{
			foreach (var label in Parent.Labels.Items)
			{
				m_viewModels[label.Key] = new Scalar2CellViewModel(label.Key, null, m_restoreCommand, null);
			}
		}

		public void Update()
		{
			var listCalculationResult = m_viewProperties.GetListCalculationResult();
			// With no ListChannelId there is no list, so only a constant channel or an override
			// can give a cell a channel.
			var list = ListChannelId != null ? listCalculationResult.ListFromListId(ListChannelId) : null;
			// Falls back to the current Description, which the Name observer then sets to the same
			// value.
			Name = list?.Description ?? Description;
			foreach (var label in Parent.Labels.Items)
			{
				Update(label.Key, label.CalculationIndex);

			}

			void Update(string key, int index)
			{
				var (channelId, isOverride) = GetChannelId();
				var c = m_viewProperties.Channels.FirstOrDefault(c => c.AnalysisChannelId == channelId);
				var cDescription = c?.Description;
				// The tooltip appends the description of the first list result whose channel ids
				// contain this channel. Example: "Pressure, Run list".
				var lDescription = listCalculationResult.ListChannelCalculationResults.FirstOrDefault(l => l.ChannelIds.Contains(channelId))?.Description;
				var tooltip = lDescription == null ? cDescription : cDescription + ", " + lDescription;

				// A list channel cannot feed a cell, so its tooltip is replaced and the cell is
				// flagged as an error.
				if (c?.IsList == true)
					tooltip = $"'{c?.Description}' is a list and not a time series.";

				if (m_viewModels.ContainsKey(key))
				{
					var vm = m_viewModels[key];
					vm.InputChannelId = channelId;
					vm.IsOverride = isOverride;
					vm.Text = cDescription;
					vm.ToolTip = tooltip;
					vm.IsError = c?.IsList ?? false;
				}
				else
				{
					m_viewModels[key] = new Scalar2CellViewModel(key, cDescription, m_restoreCommand, channelId) { IsOverride = isOverride, ToolTip = tooltip, IsError = c?.IsList ?? false };
				}

				(string ChannelId, bool IsByProxy) GetChannelId()
				{
					if (ConstantChannelId != null)
						return (ConstantChannelId, false);

					var o = Overrides.Items.FirstOrDefault(v => v.Key == key);
					if (o != null)
						return (o.OverrideId, list != null ? true : false);

					if (list == null || Parent.MergeMap == null)
						return (null, false);

					// Example: a label with CalculationIndex 2 in a column with MergeMapIndex 0,
					// where MergeMap[2][0] is 5, takes list.ChannelIds[5]. A null entry leaves the
					// cell without a channel.
					var listIndex = Parent.MergeMap[index][MergeMapIndex];
					if (listIndex == null)
						return (null, false);

					return (list.ChannelIds[listIndex.Value], false);
				}
			}
		}

		public Scalar2CellViewModel GetValue(string key) => m_viewModels.TryGetValue(key, out var c) ? c : null;

		public void SetValue(string key, Scalar2ChannelViewProperties value)
		{
			// An existing override for the key is repointed rather than a second one added; value
			// must not be null.
			var v = Overrides.Items.FirstOrDefault(v => v.Key == key);
			if (v != null)
				v.OverrideId = value.AnalysisChannelId;
			else
				Overrides.Items.Add(new Scalar2TableChannelOverride() { Key = key, OverrideId = value.AnalysisChannelId });
		}

		public void Reset(string key)
		{
			// A null command parameter is ignored.
			if (key == null)
				return;

			var v = Overrides.Items.FirstOrDefault(v => v.Key == key);
			if (v != null)
				Overrides.Items.Remove(v);
		}
	}
}
