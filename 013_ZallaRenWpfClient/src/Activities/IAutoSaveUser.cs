/*
 * Lets an activity take part in auto-save and recovery. It reopens saved XML documents, lists
 * unsaved items, reports whether anything is open and supplies its recovery handler.
 */
using System.Collections.Generic;
using System.Windows;
using System.Xml.Linq;
using ZallaRen.Common;
using ZallaRen.WpfClient.Modules.AutoRecovery;

namespace ZallaRen.WpfClient.Activities
{
    public interface IAutoSaveUser
    {
        void OpenAutoSave(XDocument[] documents);
        IEnumerable<IDirtyItem> GetUnsavedItems();
        bool HasOpenItems { get; }
        IAutoRecovery GetAutoRecovery();
        string ItemDescription { get; }
    }
}
