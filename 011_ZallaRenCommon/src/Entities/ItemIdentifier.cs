/*
 * Represents a parsed item name with an optional revision. The constructor keeps the raw text,
 * strips quoting for OriginalName, normalizes Name and splits it into prefix and remainder through
 * Identifier helpers. The Is* flags all classify the normalized Name, and equality and hashing use
 * only Name and Revision. FromContext returns new instances rather than mutating, so each
 * identifier stays immutable.
 */
using System.Runtime.CompilerServices;

namespace ZallaRen.Common.Entities
{
    public sealed class ItemIdentifier : IEquatable<ItemIdentifier>
    {
        public ItemIdentifier(string name, Revision? revision = null)
            : this(name, name, revision)
        {
        }

        /// <summary>
        /// Name is normalized before prefix parsing, so Prefix and NameWithoutPrefix derive from
        /// the normalized form, not the raw argument.
        /// </summary>
        public ItemIdentifier(string originalText, string name, Revision? revision)
        {
            OriginalText = originalText;
            OriginalName = Identifier.Unquote(name);
            Name = Identifier.Normalize(name);
            Revision = revision;

            Identifier.ParsePrefix(Name, out var p, out var n);
            Prefix = p;
            NameWithoutPrefix = n;
        }

        /// <summary>
        /// Copies the already parsed parts instead of re-running Identifier parsing, and replaces
        /// only the revision.
        /// </summary>
        private ItemIdentifier(ItemIdentifier source, Revision? revision)
        {
            OriginalText = source.OriginalText;
            OriginalName = source.OriginalName;
            Name = source.Name;
            Prefix = source.Prefix;
            NameWithoutPrefix = source.NameWithoutPrefix;
            Revision = revision;
        }

        public string Name { get; }

        public Revision? Revision { get; }

        public string? Prefix { get; }

        public string NameWithoutPrefix { get; }

        public bool HasRevision => Revision != null;

        public ItemIdentifier WithoutRevision => new(this, null);

        public string OriginalText { get; }

        public string OriginalName { get; }

        public bool IsMacro => Identifier.IsMacro(Name);

        public bool IsFormulaAlias => Identifier.IsFormulaAlias(Name);

        public bool IsDocumentList => Identifier.IsDocumentList(Name);

        public bool IsInHouseList => Identifier.IsInHouseList(Name);

        public bool IsDocumentSeries => Identifier.IsDocumentSeries(Name);

        public bool IsList => Identifier.IsInHouseList(Name);

        public bool IsVariable => Identifier.IsVariable(Name);

        public bool IsRelativeReferenceOrParameter => Identifier.IsRelativeReferenceOrParameter(Name);

        public bool IsEntityReference => Identifier.IsEntityReference(Name);

        public bool IsInHouse => Identifier.IsInHouse(Name);

        public bool IsCalculatedSeries => Identifier.IsCalculatedSeries(Name);

        /// <summary>
        /// Reparses the given name and keeps this revision, and the new name also becomes
        /// OriginalText.
        /// </summary>
        public ItemIdentifier WithId(string name) => new(name, name, Revision);

        /// <summary>
        /// A context revision fills in a missing one, and a relative revision is resolved against
        /// the context and the current time unless now is given. When both revisions are null, or
        /// the own revision is absolute, this same instance is returned.
        /// </summary>
        public ItemIdentifier FromContext(Revision? revision, DateTimeOffset? now = null)
        {
            if (Revision == null && revision != null)
            {
                return new ItemIdentifier(this, revision);
            }

            if (Revision is { } itemRevision && itemRevision.IsRelativeVintage)
            {
                return new ItemIdentifier(this, itemRevision.ResolveRelative(revision, now ?? DateTimeOffset.Now));
            }

            return this;
        }

        /// <summary>
        /// An absolute revision follows a space in its short form, a relative one is lowercased
        /// inside braces, and without a revision only Name is returned.
        /// </summary>
        public override string ToString() => $"{Name}{(Revision is not null ? (!Revision.Value.IsRelativeVintage ? " " + Revision?.ToShortString() : $"{{{Revision?.ToShortString().ToLowerInvariant()}}}") : null)}";

        public override bool Equals(object? obj) => Equals(obj as ItemIdentifier);

        /// <summary>
        /// Compares the normalized Name, so spellings that differ only in quoting or normalization
        /// are equal, and OriginalText is ignored.
        /// </summary>
        public bool Equals(ItemIdentifier? other) => other is not null && Name == other.Name && Revision.Equals(other.Revision);

        public static ItemIdentifier FromString(string name) => new(name, null);

        public override int GetHashCode() => (Name, Revision).GetHashCode();

        public static implicit operator ItemIdentifier(string name) => FromString(name);
    }
}
