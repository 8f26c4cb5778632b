using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZallaRen.WpfClient.Documents
{
	/// <summary>
	/// Holds document references for a while (documents opened in the background for a tool tip,
	/// a look-up or an upload), then releases them; <see cref="Clear"/> releases all of them at once,
	/// as when the program closes.
	/// </summary>
	public sealed class DocumentKeepAlive
	{
		private static readonly TimeSpan DefaultTime = TimeSpan.FromMinutes(5);

		private readonly object m_lock = new();
		private readonly HashSet<IDocumentReference> m_references = new();

		public void KeepAlive(IDocumentReference reference)
		{
			KeepAlive(reference, DefaultTime);
		}

		public async void KeepAlive(IDocumentReference reference, TimeSpan time)
		{
			lock (m_lock)
				m_references.Add(reference);

			await Task.Delay(time).ConfigureAwait(true);
			Release(reference);
		}

		public void Clear()
		{
			IDocumentReference[] references;
			lock (m_lock)
			{
				references = m_references.ToArray();
				m_references.Clear();
			}

			foreach (var reference in references)
				reference.Dispose();
		}

		private void Release(IDocumentReference reference)
		{
			bool held;
			lock (m_lock)
				held = m_references.Remove(reference);

			if (held)
				reference.Dispose();
		}
	}
}
