/*
 * Declares one dialog call that takes file metadata, an embed flag and a required version, and
 * returns metadata with an embedded flag.
 */
using ZallaRen.FileStorage;
using System;

namespace Belnetor.MainApp.Modules.AnalyticsActivity
{
    public interface IEditDocumentPropertiesController
    {
        (FileMetadata fileMetadata, bool embedded)
            ShowDialog(FileMetadata fileMetadata, bool embedInHouseSeries, Version requiredVersion);
    }
}
