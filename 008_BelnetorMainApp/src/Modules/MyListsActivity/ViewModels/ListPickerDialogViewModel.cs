/*
 * Lets the user pick a list from a tree of repositories headed by a synthetic "Document lists"
 * directory. The last selected repository path is persisted in ListPickerDialogState. Init builds
 * and loads the repositories, then restores the selection. OnStateSet runs the same restore, which
 * covers state arriving before or after the repositories load. CommunityToolkit source generators
 * produce the observable properties and OkCommand.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ZallaRen.AnalyticsProperties.Analyses.SeriesList;
using ZallaRen.Common;
using ZallaRen.Settings2;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient;
using ZallaRen.WpfClient.Modules.DocumentVariables.ViewModels;
using ZallaRen.WpfClient.ViewModels;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace Belnetor.MainApp.Modules.MyListsActivity.ViewModels
{
	public sealed class ListPickerDialogState : WindowPositionConfiguration
	{
		[Setting]
		public Mri? SelectedRepository
		{
			get => GetValue<Mri?>();
			set => SetValue(value);
		}
	}

	public sealed partial class ListPickerDialogViewModel : WindowViewModelBase<IDialogView<ListPickerDialogViewModel>, ListPickerDialogState>
	{
		private readonly MyListsRepository m_myListsRepository;
		private readonly IErrorSink m_errorSink;

		public ListPickerDialogViewModel(IDialogView<ListPickerDialogViewModel> view, MyListsRepository myListsRepository, IErrorSink errorSink) : base(view, "ListPickerDialogViewModel")
		{
			m_myListsRepository = myListsRepository;
			m_errorSink = errorSink;
			View.Model = this;
		}

		protected override void OnStateSet()
		{
			SelectRepositoryFromState();
		}

		/// <summary>
		/// Does nothing until both state and repositories exist. With no saved path, the first
		/// repository is selected. Otherwise the code walks down from the top-level ancestor of the
		/// saved path and expands each ancestor. For a saved A/B/C: A matches, A is expanded, A/B
		/// matches, A/B is expanded, A/B/C matches and has no matching child, so A/B/C is selected.
		/// </summary>
		private void SelectRepositoryFromState()
		{
			if (State == null || Repositories is { Count: 0 })
			{
				return;
			}

			if (State.SelectedRepository == null)
			{
				SelectedRepository = Repositories[0];
				return;
			}

			var selectedRepository =
				Repositories.FirstOrDefault(r => r.Path?.IsParentOfOrSame(State.SelectedRepository) ?? false) ??
				Repositories[0];

			while (true)
			{
				var matchingChild =
					selectedRepository.LocalChildren.FirstOrDefault(r =>
						r.Path.IsParentOfOrSame(State.SelectedRepository));
				if (matchingChild == null)
				{
					break;
				}

				selectedRepository.IsExpanded = true;
				selectedRepository = matchingChild;
			}

			SelectedRepository = selectedRepository;
		}

		internal async void Init(IReadOnlyList<ListProperties>? documentLists, bool onlyShowDocumentLists = false)
		{
			TaskUtilities.VerifyAccess();
			try
			{
				m_canPickChildLists = !onlyShowDocumentLists;
				// In document-only mode, child lists cannot be picked, and the stored repositories
				// are never loaded.
				var docs = (documentLists ?? Array.Empty<ListProperties>()).Select(l => new DocumentListFileItemViewModel(l));
				var documentsDirectory = new MyListsDirectoryViewModel(null, "Document lists", null,
					Array.Empty<MyListsDirectoryViewModel>(), new ObservableCollection<MyListsFileItemViewModelBase>(docs));
				// The synthetic directory has no filter of its own, so every file is shown.
				documentsDirectory.VisibleFiles.AddRange(documentsDirectory.AllFiles);
				if (onlyShowDocumentLists)
				{
					Repositories = new[] { documentsDirectory };
					SelectRepositoryFromState();
					return;
				}

				Repositories = new[] { documentsDirectory }.Concat(await m_myListsRepository.Load()).ToList();
				SelectRepositoryFromState();
			}
			catch (Exception e)
			{
				m_errorSink.ReportError(e, "Failed to load list repositories.");
			}
		}

		/// <summary>
		/// Regular files qualify unless they are "Of Regions". Document lists qualify when addable
		/// or External. When child lists are disallowed, only a top-level document list passes.
		/// </summary>
		public bool CanOk => (SelectedList switch
			{
				MyListsFileItemViewModel { ListTypeDescription: not "Of Regions" } => true,
				DocumentListFileItemViewModel document => document.CanBeAddedToDocument || document.ListTypeDescription == "External",
				_ => false
			}) && (m_canPickChildLists || SelectedList is DocumentListFileItemViewModel { IsChildList: false });

		[CommunityToolkit.Mvvm.Input.RelayCommandAttribute(CanExecute =nameof(CanOk))]
		private void Ok()
		{
			// Repeats the CanExecute check. Any list that passes has a non-null PickedList, so the
			// dialog closes with true.
			if (!CanOk)
			{
				return;
			}
			View.Close(PickedList != null);
		}


		[ObservableProperty] [NotifyPropertyChangedFor(nameof(Lists))]
		private IReadOnlyList<MyListsDirectoryViewModel> repositories = Array.Empty<MyListsDirectoryViewModel>();

		/// <summary>
		/// Placeholder files for missing or inaccessible parents are hidden, and "Of Regions" files
		/// appear only when they have child lists.
		/// </summary>
		public IEnumerable<MyListsFileItemViewModelBase> Lists =>
			SelectedRepository?.VisibleFiles.Where(f => f is not MissingParentFile and not InaccessibleParentFile && ((f.ListTypeDescription != "Of Regions") || f.ChildLists.Any()))
			?? Array.Empty<MyListsFileItemViewModelBase>();

		[ObservableProperty] [NotifyPropertyChangedFor(nameof(Lists))]
		private MyListsDirectoryViewModel selectedRepository;

		[ObservableProperty]
		[NotifyCanExecuteChangedFor(nameof(OkCommand))]
		private MyListsFileItemViewModelBase? selectedList;
		private bool m_canPickChildLists;

		public PickedList? PickedList => SelectedList == null ? null : new PickedList(SelectedList.PrimaryName, SelectedList.Name);

		/// <summary>
		/// A null selection is not stored. Selecting "Document lists" stores its null Path, so the
		/// next restore falls back to the first repository, which is that same directory.
		/// </summary>
		partial void OnSelectedRepositoryChanged(MyListsDirectoryViewModel value)
		{
			if (value != null)
			{
				State.SelectedRepository = value.Path;
			}
		}


	}
}
