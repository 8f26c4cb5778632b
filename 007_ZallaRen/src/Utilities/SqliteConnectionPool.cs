using System;
using System.Collections.Generic;
using System.Data.SQLite;

namespace ZallaRen.Utilities
{
	/// <summary>
	/// Pool of open SQLite connection handles per database file. A handle given back with an older
	/// pool version (the pool of its file was cleared since it was taken) is closed, not kept.
	/// </summary>
	public sealed class SqliteConnectionPool : ISQLiteConnectionPool
	{
		private readonly object m_lock = new object();
		private readonly Dictionary<string, Pool> m_pools = new Dictionary<string, Pool>(StringComparer.OrdinalIgnoreCase);
		private int m_openCount;
		private int m_closeCount;

		public void GetCounts(string fileName, ref Dictionary<string, int> counts, ref int openCount, ref int closeCount, ref int totalCount)
		{
			lock (m_lock)
			{
				counts ??= new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
				totalCount = 0;
				foreach (var pair in m_pools)
				{
					if (fileName != null && !string.Equals(fileName, pair.Key, StringComparison.OrdinalIgnoreCase))
						continue;
					counts[pair.Key] = pair.Value.Handles.Count;
					totalCount += pair.Value.Handles.Count;
				}

				openCount = m_openCount;
				closeCount = m_closeCount;
			}
		}

		public void ClearPool(string fileName)
		{
			lock (m_lock)
			{
				if (m_pools.TryGetValue(fileName, out var pool))
					pool.Clear();
			}
		}

		public void ClearAllPools()
		{
			lock (m_lock)
			{
				foreach (var pool in m_pools.Values)
					pool.Clear();
				m_pools.Clear();
			}
		}

		public void Add(string fileName, object handle, int version)
		{
			lock (m_lock)
			{
				if (m_pools.TryGetValue(fileName, out var pool) && pool.Version == version)
				{
					pool.Handles.Enqueue(handle);
					m_closeCount++;
					return;
				}
			}

			(handle as IDisposable)?.Dispose();
		}

		public object Remove(string fileName, int maxPoolSize, out int version)
		{
			lock (m_lock)
			{
				if (!m_pools.TryGetValue(fileName, out var pool))
					m_pools.Add(fileName, pool = new Pool());

				version = pool.Version;
				while (pool.Handles.Count > Math.Max(maxPoolSize, 0))
					(pool.Handles.Dequeue() as IDisposable)?.Dispose();

				if (pool.Handles.Count == 0)
					return null!;

				m_openCount++;
				return pool.Handles.Dequeue();
			}
		}

		private sealed class Pool
		{
			public Queue<object> Handles { get; } = new Queue<object>();

			public int Version { get; private set; } = 1;

			public void Clear()
			{
				Version++;
				while (Handles.Count > 0)
					(Handles.Dequeue() as IDisposable)?.Dispose();
			}
		}
	}
}
