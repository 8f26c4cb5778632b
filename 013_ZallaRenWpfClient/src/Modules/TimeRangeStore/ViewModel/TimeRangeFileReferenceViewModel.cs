/*
 * Wraps one IFileItem as a list entry for the time-range dialogs and shows its Description as the
 * name without extension.
 */
using System;
using ZallaRen.FileStorage;

namespace ZallaRen.WpfClient.Modules.TimeRangeStore.ViewModel
{
    public sealed class TimeRangeFileReferenceViewModel
    {
        public TimeRangeFileReferenceViewModel(IFileItem fileReference)
        {
            // A null file item throws here, so FileReference is never null afterwards.
            FileReference = fileReference ?? throw new ArgumentNullException(nameof(fileReference));
        }

        public string FileNameWithoutExtension
        {
            get
            {
                return FileReference.Description;
            }
        }

        public IFileItem FileReference { get; }
    }
}
