/*
 * Writes or locates a file and passes it to the system's Simple MAPI mail call, which opens a new
 * message in the default mail program with that one file attached. The two overloads that produce
 * a document first write it to a fresh temporary path from the temporary file manager. All three
 * end in Send, which marshals the attachment description into unmanaged memory for the duration of
 * the call.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32;
using ZallaRen.Analytics.Document;
using ZallaRen.Common;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Documents;

namespace ZallaRen.WpfClient.Infrastructure
{
	/// <summary>
	/// Opens a new e-mail in the user's mail program with the document attached, through Simple
	/// MAPI; the file is attached under the document's name.
	/// </summary>
	public sealed class SendDocumentAsEmailController : ISendDocumentAsEmailController
	{
		/// <summary>
		/// Logon UI lets the mail program ask the user to log on if needed; the dialog flag shows
		/// the message to the user instead of sending it at once.
		/// </summary>
		private const int MapiLogonUi = 0x1;
		private const int MapiDialog = 0x8;
		/// <summary>
		/// Returned when the user closes the message without sending; Send treats it like success.
		/// </summary>
		private const int MapiUserAbort = 1;

		private readonly ITemporaryFileManager m_temporaryFileManager;

		public SendDocumentAsEmailController(ITemporaryFileManager temporaryFileManager)
		{
			m_temporaryFileManager = temporaryFileManager;
		}

		/// <summary>
		/// True when a mail program is set as the system's default.
		/// </summary>
		public bool CanSend => OperatingSystem.IsWindows() && Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Clients\Mail")?.GetValue(null) is string { Length: > 0 };

		public void SendDocument(Mri localPath, string fileName) => Send(localPath.LocalPath, fileName);

		/// <summary>
		/// Attaches a copy of the document as it is now, saved or not.
		/// </summary>
		public void SendDocument(ISaveDocumentCopy document, string extension)
		{
			// The document must also be an IFileDocument, otherwise this cast throws before any
			// file is made.
			var file = (IFileDocument)document;
			var path = m_temporaryFileManager.GenerateTemporaryFilePath(extension);
			using (var stream = File.Create(path))
				file.Store(stream, false, true, null).GetAwaiter().GetResult();
			Send(path, file.Name + extension);
		}

		public async Task SendDocument(ManuscriptDataModel model, string name, string extension, CancellationToken cancellationToken)
		{
			var path = m_temporaryFileManager.GenerateTemporaryFilePath(extension);
			var document = model.SaveToXmlDocument(null);
			await using (var stream = File.Create(path))
				await document.SaveAsync(stream, System.Xml.Linq.SaveOptions.None, cancellationToken).ConfigureAwait(true);
			// Checked after writing, so a cancelled request never opens the mail window.
			cancellationToken.ThrowIfCancellationRequested();
			Send(path, name + extension);
		}

		private static void Send(string path, string fileName)
		{
			// Position -1 keeps the attachment out of the message text; FileName is the name the
			// recipient sees, PathName the file on disk.
			var attachment = new MapiFileDesc { Position = -1, PathName = path, FileName = fileName };
			var size = Marshal.SizeOf<MapiFileDesc>();
			var files = Marshal.AllocHGlobal(size);
			try
			{
				Marshal.StructureToPtr(attachment, files, false);
				// The subject is the attachment name without its extension, e.g. "Budget.xlsx"
				// gives "Budget".
				var message = new MapiMessage { Subject = Path.GetFileNameWithoutExtension(fileName), FileCount = 1, Files = files };
				var result = MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MapiLogonUi | MapiDialog, 0);
				if (result != 0 && result != MapiUserAbort)
					throw new InvalidOperationException($"The mail program could not create the e-mail (MAPI error {result}).");
			}
			finally
			{
				// Frees the strings that StructureToPtr marshaled before the block itself is
				// released.
				Marshal.DestroyStructure<MapiFileDesc>(files);
				Marshal.FreeHGlobal(files);
			}
		}

		[DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
		private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		private sealed class MapiMessage
		{
			public int Reserved;
			public string? Subject;
			public string? NoteText;
			public string? MessageType;
			public string? DateReceived;
			public string? ConversationId;
			public int Flags;
			public IntPtr Originator;
			public int RecipientCount;
			public IntPtr Recipients;
			public int FileCount;
			public IntPtr Files;
		}

		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		private struct MapiFileDesc
		{
			public int Reserved;
			public int Flags;
			public int Position;
			public string PathName;
			public string FileName;
			public IntPtr FileType;
		}
	}
}
