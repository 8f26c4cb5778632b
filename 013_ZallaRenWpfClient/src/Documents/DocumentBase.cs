using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Input;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Unity;
using ZallaRen.WpfClient.Utilities;
using Unity;

namespace ZallaRen.WpfClient.Documents
{
	/// <summary>
	/// Base of the documents: the document's container (made for it by its factory) becomes its
	/// <see cref="IDocument.Resolver"/> and is disposed with it. As a command target the document
	/// offers a routed command first to <see cref="ChildCommandTarget"/>, then to the handlers added
	/// through <see cref="AddHandler"/>.
	/// </summary>
	public abstract class DocumentBase : PropertyChangedBase, IDocument, ICommandTarget
	{
		private readonly IUnityContainer m_container;
		private readonly CommandHandlers m_handlers = new();
		private string m_id = Guid.NewGuid().ToString();
		private string? m_name;
		private DocumentState m_state;
		private string? m_errorMessage;
		private bool m_isDocumentDirty;
		private bool m_showInDocumentList = true;
		private bool m_isHighlighted;
		private bool m_isPreview;
		private bool m_isDisposed;
		private int m_referenceCount;

		protected DocumentBase(IUnityContainer container)
		{
			m_container = container;
			Resolver = new UnityContainerAdapter(container);
		}

		public abstract string DocumentType { get; }

		public IResolver Resolver { get; }

		public string Id
		{
			get => m_id;
			protected set => UpdateProperty(ref m_id, value);
		}

		public string? Name
		{
			get => m_name;
			set => UpdateProperty(ref m_name, value);
		}

		public DocumentState State
		{
			get => m_state;
			protected set => UpdateProperty(ref m_state, value);
		}

		/// <summary>
		/// Why the document is in the error state.
		/// </summary>
		public string? ErrorMessage
		{
			get => m_errorMessage;
			protected set => UpdateProperty(ref m_errorMessage, value);
		}

		public bool IsDocumentDirty
		{
			get => m_isDocumentDirty;
			protected set => UpdateProperty(ref m_isDocumentDirty, value);
		}

		public bool ShowInDocumentList
		{
			get => m_showInDocumentList;
			set => UpdateProperty(ref m_showInDocumentList, value);
		}

		public bool IsHighlighted
		{
			get => m_isHighlighted;
			set => UpdateProperty(ref m_isHighlighted, value);
		}

		public bool IsPreview
		{
			get => m_isPreview;
			set => UpdateProperty(ref m_isPreview, value);
		}

		public virtual bool IsLocked => false;

		public int ReferenceCount => m_referenceCount;

		public IDocumentReference Share()
		{
			Interlocked.Increment(ref m_referenceCount);
			OnPropertyChanged(nameof(ReferenceCount));
			return new DocumentReference(this);
		}

		private void Release()
		{
			Interlocked.Decrement(ref m_referenceCount);
			OnPropertyChanged(nameof(ReferenceCount));
		}

		public virtual void StartAutoSave()
		{
		}

		/// <summary>
		/// The target that gets the routed commands before the document's own handlers (the view
		/// model of the part that has the focus); none by default.
		/// </summary>
		protected virtual ICommandTarget? ChildCommandTarget => null;

		/// <summary>
		/// Handles the command while this document is the target; without canExecute it can always
		/// execute.
		/// </summary>
		protected void AddHandler(ICommand command, Action<object?> execute, Func<object?, bool>? canExecute = null)
		{
			m_handlers.Add(command, execute, canExecute);
		}

		public void PreviewExecute(ExecutedRoutedEventArgs e)
		{
			ChildCommandTarget?.PreviewExecute(e);
		}

		public void Execute(ExecutedRoutedEventArgs e)
		{
			m_handlers.Execute(ChildCommandTarget, e);
		}

		public void CanExecute(CanExecuteRoutedEventArgs e)
		{
			m_handlers.CanExecute(ChildCommandTarget, e);
		}

		public bool Disposed => m_isDisposed;

		public void Dispose()
		{
			if (m_isDisposed)
				return;

			m_isDisposed = true;
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
				m_container.Dispose();
		}

		private sealed class DocumentReference : IDocumentReference
		{
			private readonly DocumentBase m_document;
			private int m_isDisposed;

			public DocumentReference(DocumentBase document)
			{
				m_document = document;
			}

			public IDocument Document => m_document;

			public IFileDocument FileDocument => (IFileDocument)m_document;

			public void Dispose()
			{
				if (Interlocked.Exchange(ref m_isDisposed, 1) == 0)
					m_document.Release();
			}
		}
	}
}
