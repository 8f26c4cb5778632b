/*
 * Path helpers on `Mri` for display naming, renaming within the same parent, truncating to leading
 * segments, and root checks.
 */
using System;
using System.Text;
using System.Linq;
using ZallaRen.FileStorage;

namespace ZallaRen.Utilities.Extensions
{
    public static class MriExtensions
    {
        /// <summary>
        /// A directory yields its last segment name; a file yields its name without extension.
        /// </summary>
        public static string FileOrFolderName(this Mri @this)
        {
            return @this.IsDirectory
                ? @this.SegmentNames.Last()
                : @this.FileNameWithoutExtension;
        }

        public static Mri Rename(this Mri @this, string newName)
        {
            // A slash is appended when renaming a directory, so the result is still a directory.
            return @this.ParentPath().Combine(newName + (@this.IsDirectory ? "/" : ""));
        }

        public static Mri? Take(this Mri @this, int segmentCount)
        {
            var segmentNames = @this.EscapedSegmentNames.ToList();
            if (segmentNames.Count == 0)
            {
                return null;
            }

            if (segmentNames.Count == 1 && segmentNames[0].Length == 2 && segmentNames[0][1] == ':')
            {
                return null;
            }

            var stringBuilder = new StringBuilder(@this.Scheme)
                .Append(Uri.SchemeDelimiter)
                .Append(@this.Host);
            for (int i = 0; i < segmentCount; i++)
            {
                stringBuilder.Append('/').Append(segmentNames[i]);
            }

            return new Mri(stringBuilder.Append("/").ToString());
        }

        public static bool IsQuanovelRemoteRoot(this Mri @this)
        {
            // A remote root has at most two segment names.
            return @this.IsQuanovel && !@this.IsQuanovelLocal && !@this.SegmentNames.Skip(2).Any();
        }

        public static bool IsQuanovelLocalRoot(this Mri @this)
        {
            return @this.IsQuanovelLocal && !@this.SegmentNames.Any();
        }
    }
}
