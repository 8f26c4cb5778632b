using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.Common;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Modules.SearchFiltering
{
	/// <summary>
	/// The recently used and pinned files of one repository (the search filter sets): each file
	/// with the time it was last used or pinned. The ranked list holds the pinned files first, then
	/// the others, newest first within each.
	/// </summary>
	public sealed class PinnableMruRepositoryManager : IPinnableMruRepositoryManager, INotifyPropertyChanged
	{
		private readonly IRemoteMruRepository m_repository;
		private readonly IClock m_clock;

		public PinnableMruRepositoryManager(IRemoteMruRepository repository, IClock clock)
		{
			m_repository = repository;
			m_clock = clock;
		}

		public event PropertyChangedEventHandler? PropertyChanged;

		public IEnumerable<Mri> RecentlyUsedFiles => m_repository.RecentlyUsedFiles.Keys;

		public void Add(Mri file)
		{
			m_repository.RecentlyUsedFiles[file] = m_clock.Now;
			OnRecentlyUsedFilesChanged();
		}

		public void Remove(Mri file)
		{
			m_repository.RecentlyUsedFiles.Remove(file);
			m_repository.PinnedFiles.Remove(file);
			OnRecentlyUsedFilesChanged();
		}

		public void TogglePin(PinnableMri mri)
		{
			if (!m_repository.PinnedFiles.Remove(mri.Mri))
				m_repository.PinnedFiles[mri.Mri] = m_clock.Now;
		}

		public Task Load() => m_repository.Load();

		public IReadOnlyCollection<PinnableMri> CreateRankedMruCollection()
		{
			return m_repository.PinnedFiles.OrderByDescending(p => p.Value).Select(p => (p.Key, IsPinned: true))
				.Concat(m_repository.RecentlyUsedFiles.OrderByDescending(p => p.Value).Select(p => (p.Key, IsPinned: false)))
				.DistinctBy(p => p.Key)
				.Select(p => new PinnableMri(p.Key) { IsPinned = p.IsPinned })
				.ToList();
		}

		private void OnRecentlyUsedFilesChanged() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(RecentlyUsedFiles)));
	}
}
