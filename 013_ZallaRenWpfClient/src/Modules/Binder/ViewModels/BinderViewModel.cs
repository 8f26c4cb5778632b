using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Binder;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.ViewModels;
using DocumentVariable = ZallaRen.AnalyticsProperties.Analyses.DocumentVariable;

namespace ZallaRen.WpfClient.Modules.Binder.ViewModels
{
	/// <summary>
	/// The view model of a binder document: its data model (the stored properties), the file it
	/// came from, the documents embedded in it, and the changes of its view properties, which are
	/// stored back into the data model as undoable steps.
	/// </summary>
	public sealed class BinderViewModel : ZallaRen.Utilities.PropertyChangedBase, IUndoTransactionTarget
	{
		private static readonly XName EmbeddedDocumentsName = BinderDataModel.DocumentXmlNamespace + "EmbeddedDocuments";
		private static readonly XName EmbeddedDocumentName = BinderDataModel.DocumentXmlNamespace + "EmbeddedDocument";

		private readonly IConverter m_converter;
		private readonly Func<IUndoManager> m_undoManager;
		private readonly RecursiveFlag m_isRestoring = new RecursiveFlag();
		private readonly List<(string Id, XElement Element)> m_embeddedDocuments = new();
		private int m_transactionDepth;
		private Mri? m_source;

		public BinderViewModel(BinderDataModel dataModel, IConverter converter, Func<IUndoManager> undoManager, IBinderWindowConfiguration configuration)
		{
			DataModel = dataModel;
			m_converter = converter;
			m_undoManager = undoManager;
			Configuration = configuration;
			dataModel.DataChanged += (s, e) => DataChanged?.Invoke(this, EventArgs.Empty);
			dataModel.IsDataDirtyChanged += (s, e) =>
			{
				IsDataDirtyChanged?.Invoke(this, EventArgs.Empty);
				OnPropertyChanged(nameof(IsDataDirty));
			};
		}

		/// <summary>
		/// Raised when the stored properties were replaced (loaded, undone, restyled): the view
		/// properties load themselves again from <see cref="GetPropertiesSnapshot"/>.
		/// </summary>
		public event EventHandler? DataChanged;

		public event EventHandler? IsDataDirtyChanged;

		public BinderDataModel DataModel { get; }

		public IBinderWindowConfiguration Configuration { get; }

		public bool IsDataDirty
		{
			get => DataModel.IsDataDirty;
			set => DataModel.IsDataDirty = value;
		}

		/// <summary>
		/// The file the binder was opened from or last saved to; none for a new binder.
		/// </summary>
		public Mri? Source
		{
			get => m_source;
			set => UpdateProperty(ref m_source, value);
		}

		/// <summary>
		/// The documents saved inside the binder file, by presentation document instance id, in
		/// file order.
		/// </summary>
		public IReadOnlyList<(string Id, XElement Element)> EmbeddedDocuments => m_embeddedDocuments;

		public bool IsUpdatingFromCalculationResult => m_isRestoring.IsClaimed;

		public AnalysisProperties GetPropertiesSnapshot() => new AnalysisProperties(Guid.Empty, DataModel.GetPropertiesSnapshot());

		/// <summary>
		/// Loads the binder and its embedded documents from a presentation document element (or a
		/// container holding one).
		/// </summary>
		public void Open(XContainer element)
		{
			var root = element as XElement is { } e && e.Name == BinderDataModel.DocumentXmlNamespace + "PresentationDocument"
				? e
				: element.ElementOrThrow(BinderDataModel.DocumentXmlNamespace + "PresentationDocument");
			m_embeddedDocuments.Clear();
			foreach (var document in root.Element(EmbeddedDocumentsName)?.Elements(EmbeddedDocumentName) ?? Enumerable.Empty<XElement>())
			{
				m_embeddedDocuments.Add(((string)document.Attribute("Id") ?? string.Empty, document.Elements().First()));
			}
			DataModel.LoadFromXml(root);
		}

		/// <summary>
		/// Writes the binder to the stream. Presentations listed in <paramref name="presentationIdToDocumentPath"/>
		/// take that path; with <paramref name="embeddedDocuments"/> the documents are written
		/// inside the binder file instead of being linked by path. The other arguments name the
		/// document paths and files saved along with the binder.
		/// </summary>
		public void Save(Stream stream, Dictionary<string, Mri> presentationIdToDocumentPath, IReadOnlyCollection<Mri> validPaths, IReadOnlyCollection<string> files, IReadOnlyDictionary<string, XElement> embeddedDocuments)
		{
			var embed = embeddedDocuments.Count > 0;
			var document = DataModel.SaveToXmlDocument(presentationIdToDocumentPath, embed);
			if (embed)
			{
				document.Root!.Add(new XElement(EmbeddedDocumentsName,
					embeddedDocuments.Select(d => new XElement(EmbeddedDocumentName, new XAttribute("Id", d.Key), d.Value))));
			}
			document.Save(stream);
		}

		/// <summary>
		/// Stores a changed record of the binder (the binder itself when no path is given).
		/// </summary>
		public void PropertiesChanged(object record, string? propertyName, string? changeDescription = null, IReadOnlyDictionary<string, DocumentVariable>? variables = null)
			=> PropertiesChanged(Array.Empty<string>(), new[] { record }, record, propertyName, changeDescription, variables);

		/// <summary>
		/// Stores a change made somewhere below the binder: the records in the path run from the
		/// binder (first) down to the changed record, and the binder is stored as a whole, so the
		/// change lands wherever it was made.
		/// </summary>
		public void PropertiesChanged(IReadOnlyCollection<string>? propertyPath, IReadOnlyCollection<object>? recordsInPath, object record, string? propertyName, string? changeDescription = null, IReadOnlyDictionary<string, DocumentVariable>? variables = null)
		{
			if (IsUpdatingFromCalculationResult)
				return;
			var root = recordsInPath?.FirstOrDefault() ?? record;
			var properties = GetPropertiesSnapshot();
			if (!properties.StoreNestedRecord(root, m_converter, variables))
				return;
			InTransaction(changeDescription ?? propertyName ?? "Binder", () => DataModel.UpdateManuscriptProperties(properties));
		}

		#region Undo

		public IUndoTransaction BeginUndoTransaction(string description) => new UndoTransaction(this, description);

		private void InTransaction(string description, Action change)
		{
			using var transaction = BeginUndoTransaction(description);
			change();
			transaction.Commit();
		}

		private void Restore(ZallaRen.Common.Collections.ImmutableSearchTree<string, object> snapshot)
		{
			using (m_isRestoring.Claim())
				DataModel.RestorePropertiesSnapshot(snapshot);
		}

		private sealed class UndoTransaction : IUndoTransaction
		{
			private readonly BinderViewModel m_owner;
			private readonly string m_description;
			private readonly ZallaRen.Common.Collections.ImmutableSearchTree<string, object>? m_snapshot;
			private bool m_done;

			public UndoTransaction(BinderViewModel owner, string description)
			{
				m_owner = owner;
				m_description = description;
				if (owner.m_transactionDepth++ == 0)
					m_snapshot = owner.DataModel.GetPropertiesSnapshot();
			}

			public void Commit()
			{
				if (m_done)
					return;
				End();
				if (m_snapshot != null && !ReferenceEquals(m_snapshot, m_owner.DataModel.GetPropertiesSnapshot()))
					m_owner.m_undoManager().Add(new SnapshotUndoUnit(m_owner, m_snapshot, m_description));
			}

			public void Dispose()
			{
				if (!m_done)
					End();
			}

			private void End()
			{
				m_done = true;
				m_owner.m_transactionDepth--;
			}
		}

		/// <summary>
		/// Undoes a step by restoring the binder as it was before it; the step it adds back is the
		/// redo.
		/// </summary>
		private sealed class SnapshotUndoUnit : IUndoUnit
		{
			private readonly BinderViewModel m_owner;
			private readonly ZallaRen.Common.Collections.ImmutableSearchTree<string, object> m_snapshot;

			public SnapshotUndoUnit(BinderViewModel owner, ZallaRen.Common.Collections.ImmutableSearchTree<string, object> snapshot, string description)
			{
				m_owner = owner;
				m_snapshot = snapshot;
				Description = description;
			}

			public string Description { get; }

			public void Execute(IUndoManager undoManager)
			{
				var current = m_owner.DataModel.GetPropertiesSnapshot();
				m_owner.Restore(m_snapshot);
				undoManager.Add(new SnapshotUndoUnit(m_owner, current, Description));
			}

			public void OnNextAdd()
			{
			}
		}

		#endregion
	}
}
