// Stand-in for the VistaBridge sample library: a file dialog filter, a display name and extensions.
using System.Collections.ObjectModel;

namespace Microsoft.SDK.Samples.VistaBridge.Library
{
    public class CommonFileDialogFilter
    {
        public CommonFileDialogFilter()
        {
        }

        /// <summary>Takes the extensions as a list separated by commas or semicolons, with or without "*." before them.</summary>
        public CommonFileDialogFilter(string displayName, string extensionList)
        {
            DisplayName = displayName;
            foreach (var extension in extensionList.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                Extensions.Add(extension.TrimStart('*').TrimStart('.'));
        }

        public string DisplayName { get; set; } = string.Empty;

        public Collection<string> Extensions { get; } = new();

        public bool ShowExtensions { get; set; } = true;

        /// <summary>The display name, followed by the extensions in brackets unless they are hidden.</summary>
        public override string ToString() =>
            ShowExtensions && Extensions.Count > 0
                ? $"{DisplayName} ({string.Join(", ", Extensions.Select(e => "*." + e))})"
                : DisplayName;
    }
}
