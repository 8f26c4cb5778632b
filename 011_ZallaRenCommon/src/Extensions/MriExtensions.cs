namespace ZallaRen.Common.Extensions;

/// <summary>
/// Extensions for the <see cref="Mri"/> type.
/// </summary>
public static class MriExtensions
{
	/// <summary>
	/// The version separator in the filename.
	/// </summary>
	public const string VersionSeparator = "___";

	/// <summary>
	/// Gets a value indicating whether a Mri is in the special Quanovel-Premium revision controlled part of Quanovel Datastore.
	/// </summary>
	/// <param name="mri">The Mri to check.</param>
	/// <returns>True if the Mri refers to a file in the Quanovel-Premium revision controlled part of Quanovel Datastore, false othervise.</returns>
	public static bool IsQuanovelPremiumStore(this Mri mri)
		=> !mri.IsLocal && mri.ServerPath.StartsWith("/quanovel-premium", StringComparison.OrdinalIgnoreCase);

	/// <summary>
	/// Gets a value indicating whether a Mri is in the revision controlled part of Quanovel Datastore.
	/// </summary>
	/// <param name="mri">The Mri to check.</param>
	/// <returns>True if the Mri refers to a file in the revision controlled part of Quanovel Datastore, false othervise.</returns>
	public static bool IsQuanovelStore(this Mri mri)
		=> !mri.IsLocal && mri.ServerPath.StartsWith("/quanovel", StringComparison.OrdinalIgnoreCase);

	/// <summary>
	/// Prunes the version part from a template Mri filename.
	/// </summary>
	/// <param name="mri">The Mri to prune.</param>
	/// <returns>The Mri with the version part removed from the filename.</returns>
	public static Mri PruneTemplateVersion(this Mri mri)
	{
		// Only datastore paths are pruned, and IsQuanovelStore also matches the premium paths
		// because it is a prefix test. A local path, a name without the separator, or one whose
		// separator starts at index 0 or 1 is returned unchanged.
		if (IsQuanovelStore(mri) &&
			mri.FileName?.IndexOf(VersionSeparator, StringComparison.OrdinalIgnoreCase) is int versionSeparatorIndex &&
			versionSeparatorIndex > 1)
		{
			// Everything from the first separator on is dropped, so a file named report___3
			// becomes report with the same extension. A missing parent adds nothing before the
			// name.
			return new Mri(mri.ParentPath()?.ToString() + mri.FileNameWithoutExtension[..versionSeparatorIndex] + mri.FileExtension);
		}

		return mri;
	}

	/// <summary>
	/// Appends the templateVersion number to a template Mri filename.
	/// </summary>
	/// <param name="mri">The Mri to extend.</param>
	/// <param name="version">The version to append.</param>
	/// <returns>The Mri with the version part appended to the filename, or the Mri itself if the version is 1.</returns>
	public static Mri AppendTemplateVersion(this Mri mri, int version)
	{
		// Version 1 keeps the plain name, so it matches the name PruneTemplateVersion produces.
		// Any other value, including 0 and negatives, gets a suffix, e.g. version 2 turns report
		// into report___2.
		if (version != 1)
		{
			// No datastore check is made here, and an existing suffix is kept, so report___2 with
			// version 3 becomes report___2___3.
			return new Mri(mri.ParentPath()?.ToString() + mri.FileNameWithoutExtension + VersionSeparator + version.ToString() + mri.FileExtension);
		}

		return mri;
	}

	/// <summary>
	/// Changes the filename of a Mri.
	/// </summary>
	/// <param name="mri">The Mri to change.</param>
	/// <param name="filename">The new filename without the file extension.</param>
	/// <returns>The Mri with a new filename.</returns>
	/// <exception cref="InvalidOperationException">The Mri was a root Mri.</exception>
	public static Mri WithNewFilename(this Mri mri, string filename)
		=> mri.ParentPath()?.Combine(filename + mri.FileExtension) ?? throw new InvalidOperationException("Path must not be root to change the filename");
}
