/*
 * Implements IFileAccessor on the .NET file APIs, mostly as direct calls. Create and
 * CreateButDoNotOverwrite can make the parent folder first. In all three stream methods, share
 * gives a mode that lets other handles read, write and delete. Open reports a sharing conflict as
 * SharingIOException and lets other IOExceptions pass through unchanged. The nested information
 * classes wrap FileInfo and DirectoryInfo; file entries read their size once, when built.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZallaRen.Common;
using ZallaRen.FileStorage;

namespace ZallaRen.Utilities
{
	/// <summary>
	/// IFileAccessor on the local file system.
	/// </summary>
	public sealed class FileOnDisk : IFileAccessor
	{
		// ERROR_SHARING_VIOLATION as an HRESULT: another handle's share mode forbids this open.
		// On Linux .NET keeps the share mode as a lock and reports a held one with EWOULDBLOCK.
		private const int SharingViolationHResult = unchecked((int)0x80070020);
		private const int LinuxWouldBlock = 11;

		public Stream CreateButDoNotOverwrite(string path, bool share, bool createDirectories)
		{
			CreateParent(path, createDirectories);
			// CreateNew throws IOException when the file exists, so an existing file is never
			// replaced.
			return new FileStream(path, FileMode.CreateNew, FileAccess.ReadWrite, share ? FileShare.ReadWrite | FileShare.Delete : FileShare.None);
		}

		public Stream Create(string path, bool share, bool createDirectories)
		{
			CreateParent(path, createDirectories);
			// FileMode.Create truncates an existing file to zero length.
			return new FileStream(path, FileMode.Create, FileAccess.ReadWrite, share ? FileShare.ReadWrite | FileShare.Delete : FileShare.None);
		}

		public Stream Open(string path, bool onlyForReading, bool share)
		{
			// Without share, a reader still lets others read (FileShare.Read), while a writer
			// holds the file alone (FileShare.None).
			var fileShare = share ? FileShare.ReadWrite | FileShare.Delete : onlyForReading ? FileShare.Read : FileShare.None;
			try
			{
				return new FileStream(path, FileMode.Open, onlyForReading ? FileAccess.Read : FileAccess.ReadWrite, fileShare);
			}
			catch (IOException e) when (e.HResult == SharingViolationHResult || (OperatingSystem.IsLinux() && e.HResult == LinuxWouldBlock))
			{
				// Only these two codes become SharingIOException; any other IOException, such as a
				// missing file, reaches the caller as it is.
				throw new SharingIOException(string.Format(ErrorFormatStrings.SharingViolation, path), e);
			}
		}

		public void DeleteDirectory(string directoryPath, bool recursive) => Directory.Delete(directoryPath, recursive);

		public void RenameFile(string path, string targetPath, bool overwrite) => File.Move(path, targetPath, overwrite);

		public void RenameDirectory(string path, string targetPath, bool overwrite)
		{
			// Directory.Move throws when the target exists, so with overwrite the whole target
			// tree is deleted first.
			if (overwrite && Directory.Exists(targetPath))
				Directory.Delete(targetPath, true);
			Directory.Move(path, targetPath);
		}

		public void DeleteFile(string path) => File.Delete(path);

		public long GetFileSize(string path) => new FileInfo(path).Length;

		public void SetLastAccessTime(string path, DateTime time) => File.SetLastAccessTime(path, time);

		public void SetCreationTime(string path, DateTime time) => File.SetCreationTime(path, time);

		/// <summary>
		/// Writes the Zone.Identifier stream that Windows reads as "from the internet" (zone 3).
		/// </summary>
		public void MarkAsDownloadedFromInternet(string path)
		{
			// On other systems the colon would be part of a file name, so nothing is written
			// there.
			if (!OperatingSystem.IsWindows())
				return;
			File.WriteAllText(path + ":Zone.Identifier", "[ZoneTransfer]\r\nZoneId=3\r\n");
		}

		public bool Exists(string path) => File.Exists(path);

		public bool DirectoryExists(string path) => Directory.Exists(path);

		public void CreateDirectory(string path) => Directory.CreateDirectory(path);

		/// <summary>
		/// Unlike RenameFile this never overwrites: File.Move throws when the target exists.
		/// </summary>
		public void Move(string source, string target) => File.Move(source, target);

		/// <summary>
		/// File.Copy without overwrite throws when the target exists.
		/// </summary>
		public void CopyFile(string source, string target) => File.Copy(source, target);

		public void Flush(Stream stream, bool flushToDisk)
		{
			// Flush(true) also asks the operating system to write its buffers to the disk; other
			// streams only flush their own buffers.
			if (stream is FileStream fileStream)
				fileStream.Flush(flushToDisk);
			else
				stream.Flush();
		}

		/// <summary>
		/// The defaults differ: files are listed from all subfolders, directories only from the top
		/// level.
		/// </summary>
		public IEnumerable<string> EnumerateFiles(string directoryPath, string pattern = "*", SearchOption options = SearchOption.AllDirectories)
			=> Directory.EnumerateFiles(directoryPath, pattern, options);

		public IEnumerable<string> EnumerateDirectories(string directoryPath, string pattern = "*", SearchOption options = SearchOption.TopDirectoryOnly)
			=> Directory.EnumerateDirectories(directoryPath, pattern, options);

		public IEnumerable<IFileItemInformation> EnumerateFileInformation(string directoryPath)
			=> new DirectoryInfo(directoryPath).EnumerateFiles().Select(f => (IFileItemInformation)new FileInformation(f));

		public IEnumerable<IItemInformation> EnumerateDirectoryInformation(string directoryPath)
			=> new DirectoryInfo(directoryPath).EnumerateDirectories().Select(d => (IItemInformation)new ItemInformation(d));

		public IFileItemInformation GetFileInformation(string path) => new FileInformation(new FileInfo(path));

		private static void CreateParent(string path, bool createDirectories)
		{
			var directory = Path.GetDirectoryName(path);
			// A bare file name has no directory part, so there is nothing to create.
			if (createDirectories && !string.IsNullOrEmpty(directory))
				Directory.CreateDirectory(directory);
		}

		private class ItemInformation : IItemInformation
		{
			private readonly FileSystemInfo m_info;

			public ItemInformation(FileSystemInfo info) => m_info = info;

			public string FullName => m_info.FullName;
			public DateTime CreationTime => m_info.CreationTime;
			public DateTime LastWriteTime => m_info.LastWriteTime;
			public DateTime LastAccessTime => m_info.LastAccessTime;
		}

		private sealed class FileInformation : ItemInformation, IFileItemInformation
		{
			/// <summary>
			/// Size is read here once, so it doesn't follow later changes to the file.
			/// </summary>
			public FileInformation(FileInfo info) : base(info) => Size = info.Length;

			public long Size { get; }
		}
	}
}
