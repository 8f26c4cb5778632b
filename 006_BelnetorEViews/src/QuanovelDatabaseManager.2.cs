/*
 * COM-registered database manager that the host creates by its ProgId; it offers one database id
 * and forwards opening, attribute reads and preference configuration to the add-in held by an
 * AddInSource, which it shuts down on close.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using EViewsEdx;

namespace Belnetor.EViews;

/// <inheritdoc />
[Guid("BB4BBE6D-65FA-4C04-9161-95234523F21A")]
[ClassInterface(ClassInterfaceType.None)]
[ComVisible(true)]
[ProgId("Belnetor.EViewsDBManager")]
[SuppressMessage("Interoperability", "CA1416:Validate platform compatibility", Justification = "<Pending>")]
public sealed class QuanovelDatabaseManager : IDatabaseManager
{
    /// <summary>
    /// Created with the manager; each forwarding call goes through its AddIn.
    /// </summary>
    private readonly AddInSource m_addInSource = new();

     void IDatabaseManager.AdjustSearchNamePattern(ref string objectIdPattern) { }

    void IDatabaseManager.Close()
    {
        m_addInSource?.Shutdown();
        // Right after the add-in shuts down, a forced full collection of every generation runs.
        GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
    }

    bool IDatabaseManager.ConfigurePreferences(string server, string username, string password, out string prefs)
    {
        // Server, user name and password are ignored; the add-in's settings are shown, prefs is
        // null, and the result is always true.
        m_addInSource.AddIn.ShowSettings();
        prefs = null!;
        return true;
    }

    bool IDatabaseManager.CopyDb(string srcDatabaseId, string destDatabaseId, string server, string username, string password, bool overwrite) { return false; }

    bool IDatabaseManager.DeleteDb(string databaseId, string server, string username, string password) { return false; }

    object? IDatabaseManager.GetAttributes(string clientInfo)
    {
        return m_addInSource.AddIn.GetAttributes()!;
    }

    /// <summary>
    /// The only database id this manager reports.
    /// </summary>
    object IDatabaseManager.GetDatabaseIds(string server, string username, string password) { return new[] { "Quanovel" }; }

    /// <summary>
    /// All arguments go unchanged to the add-in, which creates the database object.
    /// </summary>
    IDatabase? IDatabaseManager.OpenDb(string databaseId, OpenCreateMode ocMode, ReadWriteMode rwMode, string server,
        string username, string password) =>
        m_addInSource.AddIn.OpenDb(databaseId, ocMode, rwMode, server, username, password);

    bool IDatabaseManager.ProposeName(ref string objectId, DbFormat destFormat, string destFreqInfo) { return false; }

    bool IDatabaseManager.RenameDb(string srcDatabaseId, string destDatabaseId, string server, string username,
        string password) { return false; }

    void IDatabaseManager.SetPreferences(string prefs) { }
}
