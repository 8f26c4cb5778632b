using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.Common;

namespace ZallaRen.WpfClient.Documents
{
	/// <summary>
	/// Calculates the documents of an activity.
	/// </summary>
	public interface IDocumentCalculator
	{
		/// <summary>
		/// Starts calculating the documents that need it, now and whenever one does.
		/// </summary>
		void Run();
	}

	/// <summary>
	/// Calculates each document of the collection that needs a calculation (<see cref="ICalculationTarget"/>),
	/// the active one first and one at a time: when it runs, when a document is added, and when a
	/// document reports that its calculation became dirty.
	/// </summary>
	public sealed class DocumentCalculator : IDocumentCalculator
	{
		private readonly IDocumentCollection m_documents;
		private readonly IErrorSink m_errorSink;
		private readonly List<ICalculationTarget> m_targets = new();
		private bool m_calculating;
		private bool m_calculateAgain;

		public DocumentCalculator(IDocumentCollection documents, IErrorSink errorSink)
		{
			m_documents = documents;
			m_errorSink = errorSink;
		}

		public void Run()
		{
			m_documents.CollectionChanged += OnDocumentsChanged;
			m_documents.PropertyChanged += OnDocumentsPropertyChanged;
			Connect();
			CalculateDirty();
		}

		private void OnDocumentsChanged(object? sender, NotifyCollectionChangedEventArgs e)
		{
			Connect();
			CalculateDirty();
		}

		private void OnDocumentsPropertyChanged(object? sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(IDocumentCollection.ActiveDocument))
				CalculateDirty();
		}

		private void Connect()
		{
			foreach (var target in m_targets)
				target.IsCalculationDirtyChanged -= OnCalculationDirtyChanged;
			m_targets.Clear();
			m_targets.AddRange(m_documents.OfType<ICalculationTarget>());
			foreach (var target in m_targets)
				target.IsCalculationDirtyChanged += OnCalculationDirtyChanged;
		}

		private void OnCalculationDirtyChanged(object? sender, EventArgs e) => CalculateDirty();

		private async void CalculateDirty()
		{
			if (m_calculating)
			{
				m_calculateAgain = true;
				return;
			}

			m_calculating = true;
			try
			{
				do
				{
					m_calculateAgain = false;
					var active = m_documents.ActiveDocument as ICalculationTarget;
					foreach (var target in m_targets.OrderBy(t => t == active ? 0 : 1).Where(t => t.IsCalculationDirty && !t.IsCalculating).ToList())
					{
						try
						{
							await target.CalculateWithPriorityAsync(null, CancellationToken.None).ConfigureAwait(true);
						}
						catch (OperationCanceledException)
						{
						}
						catch (Exception ex)
						{
							m_errorSink.ReportError(ex, "Failed to calculate document");
						}
					}
				}
				while (m_calculateAgain);
			}
			finally
			{
				m_calculating = false;
			}
		}
	}
}
