using System.Threading.Tasks;
using System.Xml.Linq;

namespace ZallaRen.WpfClient.Modules.AutoRecovery
{
	/// <summary>
	/// The auto-recovery of one activity: it holds, per document (or other item), the saver of its
	/// latest state and writes them all to the activity's auto-recovery folder.
	/// </summary>
	public interface IAutoRecovery
	{
		/// <summary>
		/// The item changed; its state is written with the next persist.
		/// </summary>
		void DocumentChanged(object item, IAutoSaver saver);

		/// <summary>
		/// The item is gone; its state is no longer kept.
		/// </summary>
		void DocumentClosed(object item);

		/// <summary>
		/// A document was saved; the states are written again.
		/// </summary>
		void DocumentSaved();

		/// <summary>
		/// Writes the states of all items, replacing the files of the previous persist.
		/// </summary>
		Task PersistAndFlush();

		/// <summary>
		/// Forgets all items and deletes their files.
		/// </summary>
		void Clear();

		/// <summary>
		/// Takes no more changes (the application closes).
		/// </summary>
		void Terminate();
	}

	public interface IAutoRecoveryManager
	{
		/// <summary>
		/// Reopens what the previous session left (where the manager restores) and starts writing
		/// the activity's state every five minutes.
		/// </summary>
		void Start();
	}

	/// <summary>
	/// The files of one activity's auto-recovery.
	/// </summary>
	public interface IAutoRecoveryPersistence
	{
		Task<XDocument[]> Load();

		Task Store(XDocument[] documents);

		void Clear();
	}
}
