/*
 * Describes one Scalar2 calculation: the operation applied, its input and output channel ids, the
 * output description and list id, and the table it belongs to.
 */
using System.Collections.Generic;
using ZallaRen.AnalyticsProperties.Analyses.Scalar.Operations;

namespace ZallaRen.Analytics.Analyses.Scalar2;

public class PerCalculationSettings
{
	public PerCalculationSettings(string inputChannelId, string outputChannelId, string outputDescription, string outputListId, ChannelCalculationResult inputChannel, ScalarOperation operation, string tableName, string tableId)
	{
		InputChannelId = inputChannelId;
		OutputChannelId = outputChannelId;
		OutputDescription = outputDescription;
		OutputListId = outputListId;
		// The given input channel is placed first in InputChannels; the list has no setter, so
		// further channels are added to this same list.
		InputChannels.Add(inputChannel);
		Operation = operation;
		TableName = tableName;
		TableId = tableId;
	}

	public string InputChannelId { get; set; }
	public string OutputChannelId { get; set; }
	public string OutputDescription { get; set; }
	public string OutputListId { get; set; }
	public string TableName { get; set; }
	public string TableId { get; set; }
	public ScalarOperation Operation { get; set; }
	public List<ChannelCalculationResult> InputChannels { get; } = new List<ChannelCalculationResult>();
}
