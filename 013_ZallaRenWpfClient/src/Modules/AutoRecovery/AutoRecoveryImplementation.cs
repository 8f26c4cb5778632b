using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.Modules.AutoRecovery
{
	/// <summary>
	/// The auto-recovery of one activity (named by its registration): the savers of the changed
	/// items, in the order in which they first changed, written out together through the
	/// persistence. Between two persists only the latest saver of an item counts.
	/// </summary>
	public sealed class AutoRecoveryImplementation : IAutoRecovery
	{
		private readonly string m_name;
		private readonly IAutoRecoveryPersistence m_persistence;
		private readonly IErrorSink m_errorSink;
		private readonly List<(object Item, IAutoSaver Saver)> m_items = new();
		private bool m_isTerminated;

		public AutoRecoveryImplementation(string name, IAutoRecoveryPersistence persistence, IErrorSink errorSink)
		{
			m_name = name;
			m_persistence = persistence;
			m_errorSink = errorSink;
		}

		public void DocumentChanged(object item, IAutoSaver saver)
		{
			lock (m_items)
			{
				if (m_isTerminated)
					return;

				var index = m_items.FindIndex(i => ReferenceEquals(i.Item, item));
				if (index < 0)
					m_items.Add((item, saver));
				else
					m_items[index] = (item, saver);
			}
		}

		public void DocumentClosed(object item)
		{
			lock (m_items)
				m_items.RemoveAll(i => ReferenceEquals(i.Item, item));
		}

		public async void DocumentSaved()
		{
			try
			{
				await PersistAndFlush().ConfigureAwait(false);
			}
			catch (System.Exception ex)
			{
				m_errorSink.ReportError(ex, "Auto-recovery of {0} could not be written.", m_name);
			}
		}

		public Task PersistAndFlush()
		{
			IAutoSaver[] savers;
			lock (m_items)
				savers = m_items.Select(i => i.Saver).ToArray();

			return m_persistence.Store(savers.Select(s => s.Generate()).ToArray());
		}

		public void Clear()
		{
			lock (m_items)
				m_items.Clear();
			m_persistence.Clear();
		}

		public void Terminate()
		{
			lock (m_items)
				m_isTerminated = true;
		}
	}
}
