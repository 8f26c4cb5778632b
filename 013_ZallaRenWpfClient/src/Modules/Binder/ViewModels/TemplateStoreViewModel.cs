using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Communication;
using ZallaRen.FileStorage;
using ZallaRen.Settings2;
using ZallaRen.WpfClient.Modules.Binder.Views;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.WpfClient.ViewModels;

namespace ZallaRen.WpfClient.Modules.Binder.ViewModels
{
	/// <summary>
	/// The template store dialog: the folders of the template store and the templates of the
	/// selected folder. Open picks a template; Save takes a folder, a name and the group that the
	/// template is offered under. <see cref="Path"/> is the template chosen when the dialog closed
	/// with OK.
	/// </summary>
	public sealed class TemplateStoreViewModel : WindowViewModelBase<TemplateStoreView, TemplateStoreViewModel.TemplateStoreDialogState>
	{
		private readonly IStorageRepository m_repository;
		private readonly IErrorSink m_errorSink;
		private readonly IMessageBoxFacade m_messageBox;
		private IDirectoryItem? m_selectedDirectory;
		private IFileItem? m_selectedTemplate;
		private string m_newFileName = string.Empty;
		private string m_group = string.Empty;
		private string? m_errorMessage;

		public TemplateStoreViewModel(TemplateStoreView view, TemplateStoreMode mode, IStorageRepository repository, IErrorSink errorSink, IMessageBoxFacade messageBox)
			: base(view, nameof(TemplateStoreViewModel))
		{
			Mode = mode;
			m_repository = repository;
			m_errorSink = errorSink;
			m_messageBox = messageBox;
			OkCommand = new AsyncRelayCommand(ExecuteOk);
			Observe(nameof(SelectedDirectory), () => LoadTemplates().IgnoreExceptions());
			view.Model = this;
			LoadDirectories().IgnoreExceptions();
		}

		public TemplateStoreMode Mode { get; }

		public bool IsSave => Mode == TemplateStoreMode.Save;

		public ObservableCollection<IDirectoryItem> Directories { get; } = new();

		public ObservableCollection<IFileItem> Templates { get; } = new();

		public AsyncRelayCommand OkCommand { get; }

		public IDirectoryItem? SelectedDirectory
		{
			get => m_selectedDirectory;
			set => UpdateProperty(ref m_selectedDirectory, value);
		}

		/// <summary>
		/// Choosing a template to save over takes its name and group.
		/// </summary>
		public IFileItem? SelectedTemplate
		{
			get => m_selectedTemplate;
			set
			{
				if (UpdateProperty(ref m_selectedTemplate, value) && IsSave && value != null)
				{
					NewFileName = value.Path.FileNameWithoutExtension;
					Group = value.Metadata.TemplateFileMeta?.Group ?? Group;
				}
			}
		}

		public string NewFileName
		{
			get => m_newFileName;
			set => UpdateProperty(ref m_newFileName, value ?? string.Empty);
		}

		public string Group
		{
			get => m_group;
			set => UpdateProperty(ref m_group, value ?? string.Empty);
		}

		public string? ErrorMessage
		{
			get => m_errorMessage;
			private set => UpdateProperty(ref m_errorMessage, value);
		}

		public Mri Path { get; private set; } = null!;

		private async Task LoadDirectories()
		{
			try
			{
				Directories.AddRange(await m_repository.ListDirectories(StorageGroup.Templates, CachePreference.DownloadIfOlder).ConfigureAwait(true));
				SelectedDirectory = Directories.FirstOrDefault(d => !IsSave || !d.IsReadOnly) ?? Directories.FirstOrDefault();
			}
			catch (Exception ex)
			{
				m_errorSink.ReportError(ex, "Failed to list the template folders");
			}
		}

		private async Task LoadTemplates()
		{
			Templates.Clear();
			if (SelectedDirectory is not { } directory)
				return;

			try
			{
				var files = await directory.ListFiles(CachePreference.DownloadIfOlder).ConfigureAwait(true);
				Templates.AddRange(files.OrderBy(f => f.Title, StringComparer.CurrentCultureIgnoreCase));
			}
			catch (Exception ex)
			{
				m_errorSink.ReportError(ex, "Failed to list templates");
			}
		}

		private async Task ExecuteOk()
		{
			ErrorMessage = null;
			if (!IsSave)
			{
				if (SelectedTemplate == null)
					return;

				Path = SelectedTemplate.Path;
				View.Close(true);
				return;
			}

			if (SelectedDirectory is not { IsReadOnly: false, IsRecycleBin: false } directory)
			{
				ErrorMessage = "Select a folder that you can save in.";
				return;
			}

			var name = NewFileName.Trim();
			ErrorMessage = Mri.ValidateName(name);
			if (ErrorMessage != null)
				return;

			var path = directory.Path.Combine(name + WellKnownFileExtensions.QuanovelPresentation);
			if (await m_repository.Exists(path, CancellationToken.None).ConfigureAwait(true) &&
				m_messageBox.ShowDialog($"'{name}' already exists. Do you want to replace it?", "Save template", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) != System.Windows.MessageBoxResult.Yes)
				return;

			Path = path;
			View.Close(true);
		}

		/// <summary>
		/// The dialog's window position.
		/// </summary>
		public sealed class TemplateStoreDialogState : WindowPositionConfiguration
		{
		}
	}
}
