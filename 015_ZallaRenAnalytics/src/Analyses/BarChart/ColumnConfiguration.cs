/*
 * Pairs a column type, description and per-series flag with a callback that applies preset values
 * to an IColumnConfigurationTarget. The target exposes the default cell text and the custom cell
 * text flag. The constructor stores its arguments without checking them.
 */
using System;

namespace ZallaRen.Analytics.Analyses.BarChart
{
	public class ColumnConfiguration
	{
		public ColumnType ColumnType { get; }

		public string Description { get; }

		public bool ColumnPerSeries { get; }
		
		public Action<IColumnConfigurationTarget> Action { get; }

		public ColumnConfiguration(ColumnType columnType, string description, bool columnPerSeries, Action<IColumnConfigurationTarget> action)
		{
			ColumnType = columnType;
			Description = description;
			ColumnPerSeries = columnPerSeries;
			Action = action;
		}
	}

	public interface IColumnConfigurationTarget
	{
		string DefaultCellText { get; set; }
		bool UseCustomCellText { get; set; }
	}
}
