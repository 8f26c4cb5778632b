/*
 * Header model for one Scalar2 table column. It wraps the column's channel and re-raises the
 * channel's Name, IsSortSource and CanBeSorted changes as its own. CanEditName holds only for
 * columns without a list channel, and CanDoFillDown only for columns without a constant channel.
 * Id, CanEditName and CanDoFillDown raise no change notices here.
 */
using ZallaRen.AnalyticsProperties;
using System.ComponentModel;

namespace Belnetor.MainApp.Documents.Scalar2
{
	public class Scalar2TableColumnSpecification : PropertyChangedBase
	{
		public Scalar2TableColumnSpecification(Scalar2TableChannelViewProperties channel)
		{
			Channel = channel;
			// PropertyChangedEventManager subscribes weakly, so the channel does not keep this
			// header alive.
			PropertyChangedEventManager.AddHandler(Channel, (o, e) => OnPropertyChanged(nameof(IsSortSource)), nameof(IsSortSource));
			PropertyChangedEventManager.AddHandler(Channel, (o, e) => OnPropertyChanged(nameof(CanBeSorted)), nameof(CanBeSorted));
			Channel.Observe(nameof(Channel.Name), () => OnPropertyChanged(nameof(Name)));
		}

		public Scalar2TableChannelViewProperties Channel { get; }
		public string Name { get => Channel.Name; set => Channel.Name = value; }

		public string Id => Channel.ChannelId;
		public bool CanEditName => Channel != null && Channel.ListChannelId == null;
		public bool CanBeSorted => Channel.CanBeSorted;
		public bool CanDoFillDown => Channel.ConstantChannelId == null;
		public bool IsSortSource { get => Channel.IsSortSource; set => Channel.IsSortSource = value; }
	}
}
