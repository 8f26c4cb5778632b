using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Extensions;
using ZallaRen.Common.Utilities;
using ZallaRen.Communication;
using ZallaRen.FileStorage;
using ZallaRen.Utilities.Async;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.FileStore.ViewModels;
using Prism.Commands;
using static System.FormattableString;

namespace Belnetor.MainApp.Modules.AnalyticsActivity.ViewModels;

/// <summary>
/// Chooses the destination folder and renaming rule for several analysis documents, and previews a
/// unique output name for each. Also validates the replace pattern through IDataErrorInfo.
/// </summary>
public sealed class MultipleDocumentsChangeRegionDestinationViewModel : PropertyChangedBase, IDataErrorInfo
{
	public record struct NameReplacementDefinition(string Old, string Replacement, string FileExtension);

	private readonly SingleTaskRunner m_taskRunner = new();

	private readonly IStorageRepository m_storageRepository;

	private readonly IErrorSink m_errorSink;

	private readonly IResolver m_resolver;

	private readonly IProgressTrackerController m_progressTracker;

	/// <summary>
	/// Holds one entry per input file in input order. NameReplacementDefinitions pairs OutputNames
	/// with this list by position, so the order must stay the same.
	/// </summary>
	private readonly List<(string Name, string Extension)> m_existingFiles = new();

	private Task m_task;

	private string m_regionName;

	private string m_textToReplace;

	private string m_replacementText;

	private DirectoryViewModel m_selectedDirectory;

	private ChangeRegionNameOption m_changeRegionNameOption;

	private bool m_isLoading;

	private IList<string> m_expandPath;

	public ObservableCollection<DirectoryViewModel> Directories { get; } = new ObservableCollection<DirectoryViewModel>();


	public IList<string> OutputNames { get; } = new List<string>();


	public ObservableCollection<NameReplacementDefinition> NameReplacementDefinitions { get; } = new ObservableCollection<NameReplacementDefinition>();


	public MultipleDocumentsChangeRegionDestinationViewModel(IStorageRepository storageRepository, IErrorSink errorSink, IResolver resolver, IProgressTrackerController progressTracker, MultipleChangeDocumentRegionViewModelState state)
	{
		m_storageRepository = storageRepository;
		m_errorSink = errorSink;
		m_resolver = resolver;
		m_progressTracker = progressTracker;
		State = state;
		NewFolderCommand = new DelegateCommand(ExecuteNewFolderCommand, IsNotRecycleBin).ObservesProperty(() => SelectedDirectory);
		DeleteFolderCommand = new DelegateCommand(ExecuteDeleteFolderCommand, IsNotRecycleBin).ObservesProperty(() => SelectedDirectory);
	}

	/// <summary>
	/// Must run on the UI thread. ReplacementText is set after m_existingFiles is filled, so the
	/// recalculation it triggers already sees every file.
	/// </summary>
	public async Task Initialize(IReadOnlyList<string> existingFiles, string regionName, Mri startDirectory)
	{
		TaskUtilities.VerifyAccess();
		await LoadDirectories(startDirectory).ConfigureAwait(continueOnCapturedContext: true);
		m_regionName = regionName;
		foreach (string existingFile in existingFiles)
		{
			var (name, extension) = (Path.GetFileNameWithoutExtension(existingFile), Path.GetExtension(existingFile));
			m_existingFiles.Add((Name: name, Extension: extension));
		}
		ReplacementText = m_regionName;
		// ExistingNames has no setter. Raising its change here makes the view refresh and also
		// starts a recalculation through OnPropertyChanged.
		OnPropertyChanged("ExistingNames");
	}

	private async Task LoadDirectories(Mri startDirectory)
	{
		TaskUtilities.VerifyAccess();
		IEnumerable<IDirectoryItem> directories = await m_storageRepository.ListDirectories(StorageGroup.Main, CachePreference.DownloadIfExpired).ConfigureAwait(continueOnCapturedContext: true);
		Directories.Clear();
		// Read-only directories are left out, so only folders that can take output files are
		// offered.
		foreach (IDirectoryItem item in directories.Where((IDirectoryItem d) => d != null && !d.IsReadOnly))
		{
			Directories.Add(new DirectoryViewModel(CachePreference.DownloadIfExpired, m_errorSink, useFilter: true, m_resolver, item, m_progressTracker));
		}
		string[] expandPath = await m_storageRepository.GetFormattedSegments(startDirectory).ConfigureAwait(continueOnCapturedContext: true);
		ExpandPath = expandPath;
	}

	public IList<string> ExpandPath
	{
		get
		{
			return m_expandPath;
		}
		private set
		{
			if (value != m_expandPath)
			{
				m_expandPath = value;
				OnPropertyChanged("ExpandPath");
			}
		}
	}

	public DelegateCommand DeleteFolderCommand { get; }

	private async void ExecuteDeleteFolderCommand()
	{
		TaskUtilities.VerifyAccess();
		// The parent path is captured before deleting, so the tree can be reloaded and expanded at
		// the parent. Without a selection, or without a parent, nothing happens.
		Mri mri = SelectedDirectory?.DirectoryItem.Path.ParentPath();
		if (mri == null)
		{
			return;
		}
		try
		{
			if (SelectedDirectory.Delete() == true)
			{
				await LoadDirectories(mri).ConfigureAwait(continueOnCapturedContext: true);
			}
		}
		catch (Exception ex)
		{
			m_errorSink.ReportUserError(ex, "Failed to delete directory {0}", SelectedDirectory.DirectoryItem.Path);
		}
	}

	public DelegateCommand NewFolderCommand { get; }

	private async void ExecuteNewFolderCommand()
	{
		TaskUtilities.VerifyAccess();
		if (SelectedDirectory == null)
		{
			return;
		}
		try
		{
			// A null task from the prompt means no folder was created, so nothing is reloaded.
			ConfiguredTaskAwaitable<string>? obj = (SelectedDirectory.CreateNewFolderWithPrompt()?.ConfigureAwait(continueOnCapturedContext: true));
			if (!obj.HasValue)
			{
				return;
			}
			await obj.Value;
			await LoadDirectories(SelectedDirectory.DirectoryItem.Path).ConfigureAwait(continueOnCapturedContext: true);
		}
		catch (Exception ex)
		{
			m_errorSink.ReportUserError(ex, "Failed to create new directory");
		}
	}

	private bool IsNotRecycleBin()
	{
		// This is false when nothing is selected, so both folder commands stay disabled until a
		// directory is chosen.
		return SelectedDirectory?.DirectoryItem.IsRecycleBin == false;
	}

	public DirectoryViewModel SelectedDirectory
	{
		get
		{
			return m_selectedDirectory;
		}
		set
		{
			UpdateProperty(ref m_selectedDirectory, value, "SelectedDirectory");
		}
	}

	public IEnumerable<string> ExistingNames => m_existingFiles.Select(((string Name, string Extension) x) => x.Name);

	[StringSyntax(StringSyntaxAttribute.Regex)]
	public string TextToReplace
	{
		get
		{
			return m_textToReplace;
		}
		set
		{
			UpdateProperty(ref m_textToReplace, value, "TextToReplace");
		}
	}

	public string ReplacementText
	{
		get
		{
			return m_replacementText;
		}
		set
		{
			UpdateProperty(ref m_replacementText, value, "ReplacementText");
		}
	}

	public Task LastCalculation => m_task;

	public bool IsLoading
	{
		get
		{
			return m_isLoading;
		}
		set
		{
			UpdateProperty(ref m_isLoading, value, "IsLoading");
		}
	}

	protected override void OnPropertyChanged(PropertyChangedEventArgs e)
	{
		base.OnPropertyChanged(e);
		// Any input that changes the preview restarts the calculation. Output is never a trigger,
		// so no loop can form.
		switch (e.PropertyName)
		{
		case "ExistingNames":
		case "TextToReplace":
		case "ReplacementText":
		case "ChangeRegionNameOption":
		case "SelectedDirectory":
			BeginCalculateOutput();
			break;
		}
	}

	private async void BeginCalculateOutput()
	{
		TaskUtilities.VerifyAccess();
		try
		{
			// Each new run goes through m_taskRunner. m_task keeps the latest run so callers can
			// await it through LastCalculation.
			await m_taskRunner.Run((CancellationToken token) => m_task = CalculateOutput(token)).ConfigureAwait(continueOnCapturedContext: true);
		}
		catch (Exception ex)
		{
			m_errorSink.ReportError(ex, "Failed to generate output file names");
		}
	}

	private async Task CalculateOutput(CancellationToken token)
	{
		TaskUtilities.VerifyAccess();
		IsLoading = true;
		OutputNames.Clear();
		NameReplacementDefinitions.Clear();
		// Treating a null replacement as empty keeps the prefix and suffix checks simple.
		string replacement = ReplacementText ?? string.Empty;
		HashSet<Mri> existingMri = null;
		if (SelectedDirectory != null)
		{
			// Only analyses already in the target folder count as collisions.
			existingMri = (from f in await m_storageRepository.ListFiles(SelectedDirectory.DirectoryItem.Path, onlyAnalyses: true, CachePreference.DownloadIfOlder, token).ConfigureAwait(continueOnCapturedContext: true)
				select f.Path).ToHashSet();
		}
		foreach (var (name, extension) in m_existingFiles)
		{
			string old = name;
			string newName = old;
			if (ChangeRegionNameOption == ChangeRegionNameOption.Replace)
			{
				if (!TextToReplace.IsNullOrEmpty())
				{
					// An invalid pattern leaves the name unchanged. The pattern error is shown by
					// the indexer, not here.
					try
					{
						newName = DoRegexReplace(name, TextToReplace, replacement);
					}
					catch (Exception)
					{
					}
				}
			}
			else if (ChangeRegionNameOption == ChangeRegionNameOption.Prefix)
			{
				if (!string.IsNullOrEmpty(replacement))
				{
					newName = replacement + " " + newName;
				}
			}
			else if (ChangeRegionNameOption == ChangeRegionNameOption.Suffix && !string.IsNullOrEmpty(replacement))
			{
				newName += " " + replacement;
			}
			string outputName = newName;
			int counter = 1;
			if (SelectedDirectory != null)
			{
				Mri localMri = SelectedDirectory.DirectoryItem.Path.Combine(outputName + extension);
				// Comparison against names in this batch ignores case, while the check against
				// files on disk uses Mri equality. For example, if "Sales EU" is already taken,
				// the candidates "Sales EU 1", "Sales EU 2" and so on are tried until one is free.
				while (OutputNames.Contains(outputName, StringComparer.OrdinalIgnoreCase) || existingMri.Contains(localMri))
				{
					outputName = Invariant($"{newName} {counter++}");
					localMri = SelectedDirectory.DirectoryItem.Path.Combine(outputName + extension);
				}
			}
			// The check happens before Add, so a cancelled run stops without adding a name for
			// that file.
			token.ThrowIfCancellationRequested();
			OutputNames.Add(outputName);
		}
		// Pairs outputs with inputs by position. This works because every file adds exactly one
		// output name.
		NameReplacementDefinitions.AddRange(OutputNames.Zip(m_existingFiles, (string o, (string Name, string Extension) e) => new NameReplacementDefinition(e.Name, o, e.Extension)));
		IsLoading = false;
	}

	public ChangeRegionNameOption ChangeRegionNameOption
	{
		get
		{
			return m_changeRegionNameOption;
		}
		set
		{
			UpdateProperty(ref m_changeRegionNameOption, value, "ChangeRegionNameOption");
		}
	}

	public MultipleChangeDocumentRegionViewModelState State { get; }

	public string Error => string.Empty;

	public string this[string columnName]
	{
		get
		{
			// Only the fields that affect the pattern are validated. Prefix and suffix modes never
			// report an error.
			if (columnName == "TextToReplace" || columnName == "ReplacementText" || columnName == "ChangeRegionNameOption")
			{
				if (ChangeRegionNameOption != ChangeRegionNameOption.Replace)
				{
					return string.Empty;
				}
				if (ReplacementText.IsNullOrEmpty() || TextToReplace.IsNullOrEmpty())
				{
					return string.Empty;
				}
				try
				{
					// The pattern is compiled against a fixed sample so the user sees the regex
					// parse error message.
					DoRegexReplace("sample", TextToReplace, ReplacementText);
				}
				catch (Exception ex)
				{
					return ex.Message;
				}
			}
			return string.Empty;
		}
	}

	private static string DoRegexReplace(string name, string text, string replacement)
	{
		// The replacement follows Regex substitution syntax, so "$1" and "$$" have special
		// meaning.
		return Regex.Replace(name, text, replacement, RegexOptions.None);
	}
}
