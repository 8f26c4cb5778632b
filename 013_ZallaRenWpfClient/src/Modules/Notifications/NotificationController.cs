using System;
using System.Collections.Generic;
using Prism.Regions;

namespace ZallaRen.WpfClient.Modules.Notifications
{
	/// <summary>
	/// Knows the regions that notifications go to: those of the main region manager, or, while a
	/// dialog with regions of its own is open, those of the dialog (the last one handed in).
	/// </summary>
	public sealed class NotificationController
	{
		private readonly List<IRegionManager> m_regionManagers = new List<IRegionManager>();

		public NotificationController(IRegionManager regionManager)
		{
			m_regionManagers.Add(regionManager);
		}

		/// <summary>
		/// The region manager whose regions notifications go to now.
		/// </summary>
		public IRegionManager RegionManager => m_regionManagers[m_regionManagers.Count - 1];

		/// <summary>
		/// Notifications go to the regions of <paramref name="regionManager"/> until the returned
		/// object is disposed.
		/// </summary>
		public IDisposable UseRegionManager(IRegionManager regionManager)
		{
			m_regionManagers.Add(regionManager);
			return new Token(this, regionManager);
		}

		private sealed class Token : IDisposable
		{
			private NotificationController? m_owner;
			private readonly IRegionManager m_regionManager;

			public Token(NotificationController owner, IRegionManager regionManager)
			{
				m_owner = owner;
				m_regionManager = regionManager;
			}

			public void Dispose()
			{
				// Removes the last use of this region manager once, even when the uses end out of order.
				if (m_owner == null)
					return;
				m_owner.m_regionManagers.RemoveAt(m_owner.m_regionManagers.LastIndexOf(m_regionManager));
				m_owner = null;
			}
		}
	}
}
