/*
 * UpdateRange hands a consumer its provider. GetRange receives the asking consumer, so a provider
 * can answer differently for each consumer.
 */
using ZallaRen.Common;

namespace ZallaRen.WpfClient.Controls.Chart;

public interface IRangeConsumer<TValue> where TValue : struct, IEquatable<TValue>, IComparable<TValue>
{
	void UpdateRange(IRangeProvider<TValue> provider);
}

public interface IRangeProvider<TValue> where TValue : struct, IEquatable<TValue>, IComparable<TValue>
{
	DataRange<TValue> GetRange(IRangeConsumer<TValue> rangeConsumer);
}
