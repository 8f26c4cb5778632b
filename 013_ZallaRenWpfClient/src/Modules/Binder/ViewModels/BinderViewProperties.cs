using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Binder;
using ZallaRen.AnalyticsProperties.Binder;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient.Modules.Binder.ViewModels;
using DocumentVariable = ZallaRen.AnalyticsProperties.Analyses.DocumentVariable;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace ZallaRen.WpfClient.Modules.Binder.ViewModels
{
	/// <summary>
	/// Implements the binder view properties. These properties are part of the visual presentation
	/// layer.
	/// </summary>

	public sealed class BinderViewProperties : BinderProperties, IUndoTransactionSource
	{
		#region Fields

		private readonly IConverter m_converter;

		private readonly RecordFactory m_recordFactory;

		private readonly IPerDocumentResolver m_resolver;

		private readonly RecursiveFlag m_isDoingInternalUpdates = new RecursiveFlag();

		private readonly BinderViewModel m_viewModel;

		private bool m_normalStyleNameChanged;

		private bool m_showChartText;
        private bool m_saveAll;
		#endregion //Fields

		#region Constructors

		/// <summary>
		/// Initializes an instance of the BinderViewProperties class.
		/// </summary>
		/// <param name="converter">Converts user entity properties to name/value pairs.</param>
		/// <param name="recordFactory">Creates the records when loading the properties.</param>
		/// <param name="resolver">Resolves the per document services.</param>
		/// <param name="viewModel">The binder view model.</param>

		public BinderViewProperties(IConverter converter, RecordFactory recordFactory, IPerDocumentResolver resolver, BinderViewModel viewModel)
			:
			base(new BinderDefaultViewProperties(), new BinderTemplateProperties())
		{
			m_converter = converter;
			m_recordFactory = recordFactory;
			m_resolver = resolver;
			m_viewModel = viewModel;

			// Created only on first use, when a setting of a folder with automatic pages changes.
			var paginatorRecordFactory = new Lazy<IRecordFactory>(CreatePaginatorRecordFactory);

			DefaultsView.BinderViewProperties = this;
			DefaultsView.Template = base.Template;

			// Unknown item, block or inline types stop loading with a user error rather than
			// producing a partial record.
			recordFactory.RegisterType<BinderItemPropertiesBase>((name, properties) =>
			{
				var itemType = properties.GetProperty<BinderItemType>("ItemType", m_converter);
				switch (itemType)
				{
					case BinderItemType.Folder:
						return new FolderViewProperties(this, DefaultsView.PageView);
					case BinderItemType.Page:
						return new PageViewProperties(this, DefaultsView.PageView);
					case BinderItemType.Presentation:
						return new PresentationViewProperties(this);
					default:
						throw new UserErrorException("An unknown item type was found: '" + itemType.ToString() + "'. This document is probably created for a newer version of the application.");
				}
			});
			recordFactory.RegisterType<BlockProperties>((name, properties) =>
			{
				var blockType = properties.GetProperty<BlockType>("BlockType", m_converter);
				switch (blockType)
				{
					case BlockType.Section:
						return new SectionProperties();
					case BlockType.Paragraph:
						return new ParagraphProperties();
					case BlockType.List:
						return new ListProperties();
					case BlockType.Table:
						return new TableProperties();
					default:
						throw new UserErrorException("An unknown block type was found: '" + blockType.ToString() + "'. This document is probably created for a newer version of the application.");
				}
			});
			recordFactory.RegisterType<InlineProperties>((name, properties) =>
			{
				var inlineType = properties.GetProperty<InlineType>("InlineType", m_converter);
				switch (inlineType)
				{
					case InlineType.Run:
						return new RunProperties();
					case InlineType.Span:
						return new SpanProperties();
					case InlineType.LineBreak:
						return new LineBreakProperties();
					default:
						throw new UserErrorException("An unknown inline type was found: '" + inlineType.ToString() + "'. This document is probably created for a newer version of the application.");
				}
			});
			recordFactory.RegisterType<StyleProperties>((name, properties) => new StyleViewProperties(this));
			// Every created record that needs the binder gets this instance.
			recordFactory.RegisterCreatedCallback<IRequiresObject<BinderViewProperties>>(x =>
			{
				x.Requirement = this;
			});

			// Added before the property listener is attached, so these additions are not reported
			// as user edits.
			ApplyDefaultTextStyles();

			// Listen for property changes.

			PropertyChangeListener.Listen(this, (path, itemsInPath, propertyName, source) =>
			{
				// Changes made while loading or while copying folder settings onto pages are not
				// forwarded.
				if (m_isDoingInternalUpdates.IsClaimed)
					return; // Ignore change as this indicates that we're already applying internal updates.
				// Raised before every forwarded change, as in BeginUndoTransaction.
				OnPersistingChanges();
				if (m_saveAll)
				{
                    m_viewModel.PropertiesChanged(this, null, null, VariableLookup);
                    m_saveAll = false;
					return;
				}
				var folder = itemsInPath.OfType<FolderViewProperties>().LastOrDefault();
				if (folder != null && folder.AutomaticPages)
				{
					// The claim keeps the property changes made by this copying from re-entering
					// this listener.
					using (m_isDoingInternalUpdates.Claim())
					{
						// We need this, so the deletion is done when the setting is changed, instead of when saving.
						foreach (var page in folder.Channels.OfType<PageViewProperties>())
						{
							// Copies the folder's settings onto each of its pages right away.
							// Index, AnalysisChannelId, ItemType, Name and Channels are excluded
							// so each page keeps its identity, position, name and presentations.
							ManuscriptUtilities.ApplyProperties2<PageProperties>(folder, page, paginatorRecordFactory.Value, (filterSource, b) =>
							{
								if (filterSource is PageProperties)
								{
									if (b == nameof(PageProperties.Index) || b == nameof(PageProperties.AnalysisChannelId) || b == nameof(PageProperties.ItemType)
										|| (b == nameof(PageProperties.Name)) || b == nameof(PageProperties.Channels))
									{
										return false;
									}
								}
								return true;
							});
						}
					}
				}
				else
					folder = null;
				// Set when a style without a name was renamed to "Normal" during loading. That is
				// reported once as a change of the whole binder.
				if (m_normalStyleNameChanged)
				{
					m_normalStyleNameChanged = false;
					m_viewModel.PropertiesChanged(this, null, null, VariableLookup);
				}
				else if (folder != null)
				{
					// itemsInPath starts with this binder and has one entry more than path. For a
					// folder at itemsInPath[2], the view model gets path[0..1] and items[0..2], so
					// the whole folder is refreshed.
					var index = itemsInPath.IndexOf(folder);
					itemsInPath = itemsInPath.Take(index + 1).ToArray();
					path = path.Take(index).ToArray();
					m_viewModel.PropertiesChanged(path, itemsInPath, folder, null, null, VariableLookup);
				}
				else if (source is StyleViewProperties styleSheet && styleSheet.IsDefaultInstance)
				{
					// The first edit to a built-in style reports the whole style sheet. Clearing
					// IsDefaultInstance on every style then makes them count as loaded styles, so
					// a later load neither deletes nor replaces them.
					m_viewModel.PropertiesChanged([nameof(Template), nameof(Template.StyleSheet)], [this, Template, Template.StyleSheet], Template.StyleSheet, null, null, null);
					Template.StyleSheet.Channels.Cast<StyleViewProperties>().ForEach(x => x.IsDefaultInstance = false);
				}
				else
					m_viewModel.PropertiesChanged(path, itemsInPath, source, propertyName, null, VariableLookup);
			});

			// Listen for data changed events that are raised by the view model when loading from the binder resource.

			viewModel.DataChanged += HandleDataChanged;

			// Update the binder view model from the loaded properties.

			UpdateFromProperties();
		}

		#endregion //Constructors

		#region Events

		public event EventHandler PersistingChanges;

		private void OnPersistingChanges()
		{
			PersistingChanges?.Invoke(this, EventArgs.Empty);
		}

		#endregion //Events

		#region Properties

		/// <summary>
		/// Gets and sets if the chart text should be shown.
		/// </summary>

		public bool ShowChartText
		{
			get => m_showChartText;
			set => UpdateProperty(ref m_showChartText, value);
		}

		/// <summary>
		/// Gets an indicator that the rich text of the pages is read only.
		/// </summary>
		
		public bool IsRichTextReadOnly
		{
			// A missing configuration leaves the text editable; only an explicit false makes it
			// read only.
			get => ViewModel.Configuration?.CanEditPageOrChartTexts == false;
		}

		#endregion //Properties

		#region Public Methods

		/// <summary>
		/// Unlike the main factory, this one reads BlockType and InlineType straight from the
		/// source objects instead of converting stored values.
		/// </summary>
		private IRecordFactory CreatePaginatorRecordFactory()
		{
			var factory = new RecordFactory(m_resolver);
			factory.RegisterType<BlockProperties, BlockProperties>((name, properties) =>
			{
				var blockType = properties.BlockType;
				switch (blockType)
				{
					case BlockType.Section:
						return new SectionProperties();
					case BlockType.Paragraph:
						return new ParagraphProperties();
					case BlockType.List:
						return new ListProperties();
					case BlockType.Table:
						return new TableProperties();
					default:
						throw new UserErrorException("An unknown block type was found: '" + blockType.ToString() + "'. This document is probably created for a newer version of the application.");
				}
			});
			factory.RegisterType<InlineProperties, InlineProperties>((name, properties) =>
			{
				var inlineType = properties.InlineType;
				switch (inlineType)
				{
					case InlineType.Run:
						return new RunProperties();
					case InlineType.Span:
						return new SpanProperties();
					case InlineType.LineBreak:
						return new LineBreakProperties();
					default:
						throw new UserErrorException("An unknown inline type was found: '" + inlineType.ToString() + "'. This document is probably created for a newer version of the application.");
				}
			});
			return factory;
		}

		#endregion //Public Methods

		#region Private Methods

		private void ApplyDefaultTextStyles()
		{
			var styleSheet = Template.StyleSheet;
			var fontFamily = new FontFamily("Segoe UI");
			styleSheet.Channels.Add(CreateStyleSheet("Normal", "Normal", fontFamily, 12));
			styleSheet.Channels.Add(CreateStyleSheet("Title", "Title", fontFamily, 28));
			styleSheet.Channels.Add(CreateStyleSheet("Heading 1", "Heading1", fontFamily, 16));
			styleSheet.Channels.Add(CreateStyleSheet("Heading 2", "Heading2", fontFamily, 14));
		}

		private StyleProperties CreateStyleSheet(string description, string name, FontFamily fontFamily, double fontSize)
		{
			var properties = new StyleViewProperties(this)
			{
				AnalysisChannelId = Manuscript.CreateChannelId(),
				Name = name,
				Description = description,
				IsDefaultInstance = true,
			};
			properties.Span.FontFamily = fontFamily;
			properties.Span.FontSize = fontSize;
			return properties;
		}

		private void HandleDataChanged(object sender, EventArgs e)
		{
			UpdateFromProperties();
		}

		/// <summary>
		/// Updates this binder view model using data from properties.
		/// </summary>

		private void UpdateFromProperties()
		{
			using (m_isDoingInternalUpdates.Claim())
			{
				// Raised inside and again after the claim, so listeners read
				// IsUpdatingFromCalculationResult first as true and then, once the claim is
				// released, as false.
				OnPropertyChanged("IsUpdatingFromCalculationResult");
				// Header and footer text of every page is put into a change batch before loading
				// and released after the update event.
				var visitor = new TextVisitor(x => x.BeginChange());
				Channels.Accept(visitor);
				var snapshot = ViewModel.GetPropertiesSnapshot();
				// Records missing from the snapshot are deleted, except the built-in default
				// styles, which are decided on below.
				using (m_recordFactory.UseShouldDeleteCallback(x => !(x is StyleViewProperties y && y.IsDefaultInstance)))
				{
					snapshot.LoadRecord(this, m_converter, m_recordFactory);
				}
				
				// If new rich text styles has been added, we should use the ones on disk, instead of the hardcoded defaults.
				// NOTE: Be carefull about the removal. What would happend if we use a global user setting template, across document?

				if (Template.StyleSheet.Channels.Cast<StyleViewProperties>().Any(x => !x.IsDefaultInstance))
				{
					Template.StyleSheet.Channels.Cast<StyleViewProperties>().Where(x => x.IsDefaultInstance).ToArray().ForEach(x => Template.StyleSheet.Channels.Remove(x));
				}
				else if (Template.StyleSheet.Channels.Count == 0)
				{
					ApplyDefaultTextStyles();
				}

				// Only the first style without a name is treated as the normal style.
				var normalTextStyle = (StyleViewProperties)Template.StyleSheet.Channels.FirstOrDefault(x => x.Name == null);
				if (normalTextStyle != null)
				{
					normalTextStyle.Name = "Normal";
					m_normalStyleNameChanged = true;
				}

				OnUpdatingProperties();
				visitor = new TextVisitor(x => x.EndChange());
				Channels.Accept(visitor);
			}
			OnPropertyChanged("IsUpdatingFromCalculationResult");
		}

		/// <summary>
		/// Arranges all automatically generated paginator folders.
		/// </summary>
		
		public void ArrangeAutomaticFolders()
		{
			var visitor = new AutomaticFolderVisitor(this);
			Channels.Accept(visitor);
		}

		private sealed class AutomaticFolderVisitor : ItemPropertiesVisitor
		{
			private readonly BinderViewProperties m_properties;

			public AutomaticFolderVisitor(BinderViewProperties properties)
			{
				m_properties = properties;
			}

			public override void Visit(FolderProperties folder)
			{
				base.Visit(folder);
				if (folder.AutomaticPages)
				{
					(folder as FolderViewProperties)?.UpdatePreviewItems();
					// In Bento layout a page holds one presentation per layout box; otherwise it
					// holds the folder's fixed count. For example, a folder with 3 boxes and 7
					// loose presentations ends up with pages of 3, 3 and 1.
					var presentationsPerPage = folder.LayoutMode == LayoutMode.Bento
						? folder.BentoLayout.Boxes.Count
						: folder.PresentationsPerPage;
					List<PresentationViewProperties> presentations = null;
					for (var i = 0; i < folder.Channels.Count; i++)
					{
						var item = folder.Channels[i];
						if (item is PresentationViewProperties presentation)
						{
							// If presentation, it should be moved into a page.
							presentations ??= new List<PresentationViewProperties>(presentationsPerPage);
							presentations.Add(presentation);
							// The presentation is taken out of the folder and buffered here; the
							// i-- at the end of this branch makes the next pass look at whatever
							// now sits at index i.
							folder.Channels.RemoveAt(i);
							if (presentations.Count == presentationsPerPage)
							{
								// If page, and a full page exists, it should be added.
								var page = new PageViewProperties(this.m_properties, m_properties.DefaultsView.PageView)
								{
									AnalysisChannelId = Manuscript.CreateChannelId(),
									Name = "Page",
								};
								page.Channels.AddRange(presentations);
								// The full page takes the removed presentation's slot. After the
								// i-- the loop revisits this page, but it is already full, so
								// nothing more is moved.
								folder.Channels.Insert(i, page);
								presentations.Clear();
							}
							i--;
						}
						else if (item is PageViewProperties page)
						{
							// Presentations buffered before this page go to its front, so they
							// keep their order relative to its own children.
							if (presentations != null)
							{
								// If page, but we already started on a new page, we should prepend.
								var j = 0;
								foreach (var pendingPresentation in presentations)
								{
									page.Channels.Insert(j++, pendingPresentation);
								}
								presentations.Clear();
							}
							// Overflow is taken from position presentationsPerPage onward, in
							// order. A partial batch left in the buffer is prepended to the next
							// page visited or ends up in the final page.
							var insertAt = i + 1;
							while (page.Channels.Count > presentationsPerPage)
							{
								// If page, and it contains too many child presentations, a new page should be inserted.
								var overflowPresentation = (PresentationViewProperties)page.Channels[presentationsPerPage];
								page.Channels.RemoveAt(presentationsPerPage);
								presentations ??= new List<PresentationViewProperties>(presentationsPerPage);
								presentations.Add(overflowPresentation);
								if (presentations.Count == presentationsPerPage)
								{
									var newPage = new PageViewProperties(this.m_properties, m_properties.DefaultsView.PageView)
									{
										AnalysisChannelId = Manuscript.CreateChannelId(),
										Name = "Page",
									};
									newPage.Channels.AddRange(presentations);
									folder.Channels.Insert(insertAt++, newPage);
									presentations.Clear();
								}
							}
							// The loop goes on after the new full pages, so a partial batch goes
							// to the page after them and the order is kept.
							i = insertAt - 1;
							// If page, but it contains too few child presentations, we need to pull out a new item from the next pages.
							var n = i + 1;
							for (; n < folder.Channels.Count && page.Channels.Count < presentationsPerPage; n++)
							{
								if (folder.Channels[n] is PresentationViewProperties otherPresentation)
								{
									folder.Channels.RemoveAt(n);
									page.Channels.Add(otherPresentation);
									// The RemoveAt shifted the next item into index n, so n is
									// stepped back before the loop increments it.
									n--;
									continue;
								}
								if (folder.Channels[n] is PageViewProperties nextPage)
								{
									while (nextPage.Channels.Count > 0 && page.Channels.Count < presentationsPerPage)
									{
										otherPresentation = (PresentationViewProperties)nextPage.Channels[0];
										nextPage.Channels.RemoveAt(0);
										page.Channels.Add(otherPresentation);
									}
								}
							}
							// A page left empty, for example after its presentations were pulled
							// into an earlier page, is dropped. The i-- keeps the following item
							// from being skipped.
							if (page.Channels.Count == 0)
							{
								folder.Channels.RemoveAt(i);
								i--;
							}
						}
					}
					// Leftovers that never filled a page become one last, partial page at the end
					// of the folder.
					if (presentations?.Count > 0)
					{
						var page = new PageViewProperties(this.m_properties, m_properties.DefaultsView.PageView)
						{
							AnalysisChannelId = Manuscript.CreateChannelId(),
							Name = "Page",
						};
						page.Channels.AddRange(presentations);
						folder.Channels.Add(page);
						presentations.Clear();
					}
					// Update all the page names.
					folder.Channels.OfType<PageViewProperties>().ForEachWithIndex((p, i) => p.Name = "Page " + (i + 1));
					// Update all the binder item indexes.
					UpdateIndexes(folder.Channels);
				}
			}

			public override void Visit(PresentationProperties presentation)
			{
			}
		}

		/// <summary>
		/// Update all the indexes in sequence.
		/// </summary>
		/// <param name="items">The items to loop through.</param>
		public static void UpdateIndexes(IReadOnlyCollection<BinderItemPropertiesBase> items)
		{
			// Indexes restart at 0 on every level, and children are numbered before their group.
			// For [page(a, b), c], a=0 and b=1, then page=0 and c=1.
			var i = 0;
			foreach (var item in items)
			{
				if (item is BinderItemGroupPropertiesBase group)
				{
					UpdateIndexes(group.Channels);
				}
				item.Index = i++;
			}
		}

		private sealed class TextVisitor : ItemPropertiesVisitor
		{
			private readonly Action<DocumentProperties> m_action;

			public TextVisitor(Action<DocumentProperties> action)
			{
				m_action = action;
			}

			public override void Visit(PageProperties page)
			{
				m_action(page.Header.Content);
				m_action(page.Footer.Content);
			}

			public override void Visit(PresentationProperties presentation)
			{
			}
		}

		/// <summary>
		/// Broadcasts that something has happened to the properties of the binder.
		/// </summary>

		public event EventHandler UpdatingProperties;
		private void OnUpdatingProperties()
		{
			UpdatingProperties?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Gets an indicator that the updates are coming from the view model as opposed to the user.
		/// </summary>
		
		public bool IsUpdatingFromCalculationResult => m_isDoingInternalUpdates.IsClaimed;

		/// <summary>
		/// Gets the view model from which the properties were derived.
		/// </summary>
		
		public BinderViewModel ViewModel => m_viewModel;

		/// <summary>
		/// Gets the default view properties.
		/// </summary>
		
		public BinderDefaultViewProperties DefaultsView => (BinderDefaultViewProperties)Defaults;

		public IUndoTransaction BeginUndoTransaction(string description)
		{
			// PersistingChanges is raised before the transaction begins, just as for user edits.
			OnPersistingChanges();
			return new ManuscriptViewModelUndoTransaction(ViewModel, description);
		}

		#endregion //Public Methods

		#region Generated

		private static void ApplyVariablesGenerated(ManuscriptPropertiesBase __store, IReadOnlyDictionary<string, DocumentVariable> __variables, IConverter __converter)
		{
			ManuscriptUtilities.ApplyVariables(typeof(BinderProperties), __store, __variables, __converter);
		}

		static BinderViewProperties()
		{
			// Variables are applied using the BinderProperties type rather than this derived type.
			ManuscriptUtilities.RegisterApplyVariables<BinderViewProperties>(ApplyVariablesGenerated);
		}

		#endregion
	}
}
