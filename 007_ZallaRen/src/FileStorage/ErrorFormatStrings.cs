/*
 * Composite format strings for file storage error messages, filled through string.Format. Each one
 * takes the affected path or name as {0}.
 */
using System.IO;
using ZallaRen.Common;
namespace ZallaRen.FileStorage
{
    public static class ErrorFormatStrings
    {
        public const string CouldNotFindPartOfPath = "File or directory not found '{0}'.";
        public const string PermissionDenied = "You do not have permission to access '{0}'.";
        public const string ReferredDocument = "The file '{0}' is referred to by another document.";
        /// <summary>
        /// Needs two arguments, {0} and {1}; supplying only one makes string.Format throw a
        /// FormatException.
        /// </summary>
        public const string PermissionDeniedTwoPossiblePaths = "You do not have permission to access '{0}' or '{1}'.";
        public const string PermissionDeniedWhenDeleting = "You do not have permission to delete '{0}'.";
        public const string TargetAlreadyExists = "The target name '{0}' already exists.";
        public const string DeleteNotEmptyDirectory = "Failed to delete non-empty directory '{0}'.";
        public const string SharingViolation = "Sharing violation accessing '{0}', most likely another program has it open.";
    }
}
