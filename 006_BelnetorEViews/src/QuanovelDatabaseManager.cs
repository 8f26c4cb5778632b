/*
 * COM-registered EViews database manager. It forwards opening databases, reading attributes and
 * showing settings to the add-in held by an AddInSource, and answers the other calls itself. It
 * reports a single database id, "Quanovel", and returns false for copy, delete, rename and name
 * proposals.
 */
using System;
using System.Runtime.InteropServices;
using EViewsEdx;
using IDatabase = EViewsEdx.IDatabase;

namespace Belnetor.EViews
{
    /// <summary>
    /// ClassInterfaceType.None exposes only the implemented interface to COM clients, which create
    /// this class through its GUID or ProgId.
    /// </summary>
    [Guid("BB4BBE6D-65FA-4C04-9161-95234523F21A")]
    [ProgId("Belnetor.EViewsDBManager")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public sealed class QuanovelDatabaseManager : IDatabaseManager
    {
        private readonly AddInSource m_addInSource = new AddInSource();

        void IDatabaseManager.AdjustSearchNamePattern(ref string objectIdPattern)
        {
        }

        void IDatabaseManager.Close()
        {
            // Shuts the add-in down first, then forces a collection of every generation.
            m_addInSource?.Shutdown();
            GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
        }

        bool IDatabaseManager.ConfigurePreferences(string server, string username, string password, out string prefs)
        {
            // Shows the add-in's settings and reports success with null preferences.
            // SetPreferences ignores whatever it is given.
            m_addInSource.AddIn.ShowSettings();
            prefs = null!;
            return true;
        }

        bool IDatabaseManager.CopyDb(string srcDatabaseId, string destDatabaseId, string server, string username, string password, bool overwrite)
        {
            return false;
        }

        bool IDatabaseManager.DeleteDb(string databaseId, string server, string username, string password)
        {
            return false;
        }

        object IDatabaseManager.GetAttributes(string clientInfo)
        {
            return m_addInSource.AddIn.GetAttributes();
        }

        object IDatabaseManager.GetDatabaseIds(string server, string username, string password)
        {
            return new[] { "Quanovel" };
        }

        IDatabase IDatabaseManager.OpenDb(string databaseId, OpenCreateMode ocMode, ReadWriteMode rwMode, string server, string username, string password)
        {
            return m_addInSource.AddIn.OpenDb(databaseId, ocMode, rwMode, server, username, password);
        }

        bool IDatabaseManager.ProposeName(ref string objectId, DbFormat destFormat, string destFreqInfo)
        {
            return false;
        }

        bool IDatabaseManager.RenameDb(string srcDatabaseId, string destDatabaseId, string server, string username, string password)
        {
            return false;
        }

        void IDatabaseManager.SetPreferences(string prefs)
        {
        }
    }
}
