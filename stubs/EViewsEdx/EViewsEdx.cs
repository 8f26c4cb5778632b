// Stand-in for the EViews database extension interop types (EViewsEdx), which no registry serves.
// It holds only the interfaces, enums and error codes that the add-in (part 006) and the EViews host
// stand-in use: EViews calls IDatabaseManager and IDatabase, and the add-in answers with ErrorCode
// HRESULTs in COMExceptions.
namespace EViewsEdx
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// EDX database type.
    /// </summary>
    public enum DbFormat
    {
        SameAsSelf = 0,
        EViewsDatabase = 1,
        EViewsWorkfile = 18,
        ResetLink = -1,
    }

    /// <summary>
    /// How a database is opened.
    /// </summary>
    public enum OpenCreateMode
    {
        FileOpen = 0,
        FileCreate = 1,
    }

    /// <summary>
    /// Access the host asks for when it opens a database.
    /// </summary>
    public enum ReadWriteMode
    {
        FileReadOnly = 0,
        FileReadWrite = 1,
    }

    /// <summary>
    /// How a written object treats one that already exists.
    /// </summary>
    public enum WriteType
    {
        WriteOverwrite = 0,
        WriteProtect = 1,
    }

    /// <summary>
    /// HRESULTs that the host understands. The add-in reports a cancelled operation as
    /// EFCANCEL + EFUSERCODE.
    /// </summary>
    public enum ErrorCode
    {
        EFUSERCODE = 0x200,
        EFARG = unchecked((int)0x80040584),
        EFCANCEL = unchecked((int)0x80040386),
        EFWRONGRECORD = unchecked((int)0x800403F5),
        DISSPECPARM = unchecked((int)0x800407F4),
    }

    /// <summary>
    /// The database manager that EViews creates by its ProgId; it hands out databases.
    /// </summary>
    [ComVisible(true)]
    public interface IDatabaseManager
    {
        void AdjustSearchNamePattern(ref string objectIdPattern);

        void Close();

        bool ConfigurePreferences(string server, string username, string password, out string prefs);

        bool CopyDb(string srcDatabaseId, string destDatabaseId, string server, string username, string password, bool overwrite);

        bool DeleteDb(string databaseId, string server, string username, string password);

        object GetAttributes(string clientInfo);

        object GetDatabaseIds(string server, string username, string password);

        IDatabase OpenDb(string databaseId, OpenCreateMode ocMode, ReadWriteMode rwMode, string server, string username, string password);

        bool ProposeName(ref string objectId, DbFormat destFormat, string destFreqInfo);

        bool RenameDb(string srcDatabaseId, string destDatabaseId, string server, string username, string password);

        void SetPreferences(string prefs);
    }

    /// <summary>
    /// An open database: EViews searches it, reads objects (attributes, values and observation
    /// ids) from it and writes objects to it.
    /// </summary>
    [ComVisible(true)]
    public interface IDatabase
    {
        void Close();

        void CopyObject(string srcObjectId, ref string destObjectId, bool overwrite);

        void DeleteObject(string objectId);

        object GetAttributes();

        void ListObjectAttributes(ref string attributeList, string delim, ref bool scanForCustom);

        void ReadObject(string objectId, string destFreqInfo, out object attr, out object vals, out object ids);

        void ReadObjectAttributes(string objectId, string destFreqInfo, out object attr);

        void ReadObjects(object objectIds, object destFreqInfo, out object attr, out object vals, out object ids);

        void RenameObject(string srcObjectId, string destObjectId);

        void SearchAbort();

        void SearchByAttributes(string searchExpression, string attrNames);

        object SearchByBrowser(object browserArgs, out string attrNames);

        bool SearchNext(out string objectId, out object attr);

        void SetAttributes(object attr);

        void WriteObject(ref string objectId, object attr, object vals, object ids, WriteType overwriteMode);

        void WriteObjects(out object errors, ref object objectIds, object attr, object vals, object ids, WriteType overwriteMode);

        void BeginWrite(string label);

        object DoCommand(string commandId, object args);

        void EndWrite(int reserved);

        object GetCommandIds();
    }
}
