using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using ZallaRen.Common.Extensions;
using System.Linq;
using System;
using System.ComponentModel;

namespace ZallaRen.Common.Entities
{
    /// <summary>
    /// Identifies either a specific vintage or a specific release.
    /// </summary>
    [TypeConverter(typeof(RevisionConverter))]
    public readonly struct Revision : IEquatable<Revision>
    {
        // Builds a new revision designator for a specified vintage point in time. The vintage may be adjusted to point to a value slightly
        // further in the future in situations where the underlying storage can't address the exact vintage requested.

        public Revision(DateTimeOffset vintage, int adjustment = 0)
        {
            _vintage = vintage;

            // Only a nonzero adjustment marks a timestamp as relative. With 0 the result is a
            // plain absolute vintage, equal to one built without the argument, and ToString prints
            // just the timestamp.
            if (adjustment != 0)
            {
                _relativeVintageAdjustment = adjustment;
                _isRelativeVintage = true;
            }
        }

        // Builds a new revision designator for a specified release number.

        public Revision(int release)
        {
            // All other fields keep their defaults, so a release revision has no vintage and no
            // base, and is never relative.
            _release = release;
        }

        // Builds a new revision designator for a specified relative vintage point. Examples : "LatestRevision - 30" would be a vintage that
        // is 30 releases before the latest revision as of you call the access the data. "FirstVintage + 3" would be 3 releases beyond the
        // first ever vintage on record.

        public Revision(RelativeRevisionStartPoint relativeVintageBase, int adjustment = 0)
        {
            // Unlike the timestamp constructor, this one is relative even with an adjustment of 0.
            // ToString then prints "Now, 0" rather than "Now", and that text parses back to an
            // equal revision.
            _relativeVintageBase = relativeVintageBase;
            _relativeVintageAdjustment = adjustment;
            _isRelativeVintage = true;
        }

        /// <summary>
        /// Gets the vintage (if fully specified)
        /// </summary>

        public DateTimeOffset? Vintage => _vintage;

        /// <summary>
        /// Gets the release number (if fully specified)
        /// </summary>

        public int? Release => _release;

        /// <summary>
        /// A boolean value that indicates that the revision was created as a vintage revision and is relative to some reference point.
        /// </summary>

        public bool IsRelativeVintage => _isRelativeVintage;

        /// <summary>
        /// An integer that indicates the positive or negative shift from the reference point. This may be 0 to indicate no shift.
        /// </summary>

        public int RelativeVintageAdjustment => _relativeVintageAdjustment;

        /// <summary>
        /// Gets the type of reference point the vintage is relative to.
        /// </summary>

        public RelativeRevisionStartPoint? RelativeVintageBase => _relativeVintageBase;

        /// <summary>
        /// Builds a revision from a vintage timestamp.
        /// </summary>

        public static Revision? FromVintage(DateTimeOffset? vintage)
        {
            return vintage.HasValue ? new Revision(vintage.Value, adjustment: 0) : (Revision?)null;
        }

        /// <summary>
        /// Resolves a relative vintage to an absolute vintage. If the revision is already absolute or doesn't specify any of the
        /// reference vintages, then the same revision is returned.
        /// </summary>

        public Revision ResolveRelative(Revision? revision, DateTimeOffset now)
        {
            // If we're already absolute, or if we're a relative release, then just return.

            if (RelativeVintageBase is RelativeRevisionStartPoint b)
            {
                // Only Now ignores the supplied revision. Every other base takes that revision's
                // vintage, or falls back to now when the revision is null or carries no vintage.
                DateTimeOffset startPoint = b switch
                {
                    RelativeRevisionStartPoint.Now => now,
                    _ => revision?.Vintage ?? now
                };

                // The adjustment is kept against a concrete timestamp; with 0 the result is a
                // plain absolute vintage. A timestamp with an adjustment has no base, so the else
                // branch returns it unchanged.
                return new Revision(startPoint, RelativeVintageAdjustment);
            }
            else return this;
        }

        /// <summary>
        /// Attempts to parse the input string as a serialized revision. This can either be a number (to indicate a release), a timestamp (to
        /// indicate an absolute vintage), or a relative vintage expression.
        /// </summary>

        public static bool TryParse(
            string input,
            IFormatProvider formatProvider,
            [NotNullWhen(true)] out Revision? revision)
        {
            // Null or empty input yields false with a null revision.
            if (input.IsNullOrEmpty())
            {
                revision = null;
                return false;
            }

            // Attempt to parse as a release number. A release is simply a relative integer representing some discrete point in time when
            // data can be recorded. There's no connection between releases and date/time -- it represents a different axis of data will
            // be rebuilt along.

            if (int.TryParse(input, NumberStyles.Integer, formatProvider, out int release))
            {
                // This check runs before the other forms, so text that is a whole integer is
                // always a release, never a relative expression.
                revision = new Revision(release);
                return true;
            }

            // Attempt to parse as an absolute vintage. An absolute vintage can be any relatively arbitrary date and time in the past
            // (or if the storage allows it, the future) and represents the entire database state as it was immediately prior to writing
            // the particular vintage.

            if (DateTimeOffset.TryParseExact(input, "o", formatProvider, DateTimeStyles.RoundtripKind, out DateTimeOffset vintage))
            {
                // Only the exact "o" form is accepted, which is what ToString writes for absolute
                // vintages. ToShortString output does not parse here.
                revision = new Revision(vintage);
                return true;
            }

            // Attempt to parse as a relative vintage. A relative vintage is a vintage that is expressed relative to some other point in
            // time. For example, the last vintage would be a vintage expressed relative to "latest". Another example is the second
            // vintage expressed relative to the first.

            if (TryParseRelativeVintage(input, formatProvider, out revision))
            {
                return true;
            }

            // No luck.

            else
            {
                revision = null;
                return false;
            }
        }

        // Attempts to parse a relative vintage expression.

        private static bool TryParseRelativeVintage(
            string input,
            IFormatProvider formatProvider,
            [NotNullWhen(true)] out Revision? revision)
        {
            // Separate the primary part of the expression from the adjustment part.

            string[] parts = input.Split(',').Select(x => x.Trim()).ToArray();

            // The current, first, and latest, don't take adjustments, they simply designate vintages.

            if (parts.Length == 1 && Enum.TryParse<RelativeRevisionStartPoint>(parts[0], ignoreCase: true, out var vintageBase))
            {
                // A lone base name gets adjustment 0 but is still relative.
                revision = new Revision(vintageBase);
                return true;
            }

            // We can also have vintages that are both relative to a specific point in time, and that are adjusted a certain number of
            // individual vintages back or forward.

            else if (parts.Length == 2 && int.TryParse(parts[1], out int adjustment))
            {
                // Parse the relative vintage portion of the expression.

                if (Enum.TryParse(parts[0], ignoreCase: true, out vintageBase))
                {
                    revision = new Revision(vintageBase, adjustment);
                    return true;
                }

                // Maybe the part is a timestamp instead.

                else if (DateTimeOffset.TryParseExact(parts[0], "o", formatProvider, DateTimeStyles.RoundtripKind, out DateTimeOffset vintage))
                {
                    // With an adjustment of 0 this yields a plain absolute vintage, not a relative
                    // one.
                    revision = new Revision(vintage, adjustment);
                    return true;
                }
            }

            // If we didn't understand it, then just say so. The server will complain later if we're wrong.

            revision = null;
            // Three or more comma-separated parts, or a second part that isn't an integer, end up
            // here.
            return false;
        }

        /// <summary>
        /// Formats this instance as a text string that TryParse can understand.
        /// </summary>

        public override string ToString()
        {
            // Relative forms are built with the invariant culture, so the current culture only
            // shapes releases and absolute timestamps.
            return ToString(CultureInfo.CurrentCulture);
        }

        // Returns a text string representation of this instance.

        public string ToString(IFormatProvider formatProvider)
        {
            if (IsRelativeVintage)
            {
                if (RelativeVintageBase is RelativeRevisionStartPoint r)
                {
                    // The text is already built invariantly, and calling ToString on a string
                    // returns the same string, so the provider has no effect here.
                    return FormattableString.Invariant($"{r}, {RelativeVintageAdjustment}").ToString(formatProvider);
                }
                else
                {
                    // A relative revision without a base can only be a timestamp with a nonzero
                    // adjustment. It prints as the "o" timestamp, a comma and the adjustment, e.g.
                    // "<timestamp>, -2".
                    return FormattableString.Invariant($"{Vintage:o}, {RelativeVintageAdjustment}").ToString(formatProvider);
                }
            }
            else if (Vintage is DateTimeOffset v)
            {
                // "o" keeps full tick precision and the offset, so TryParse reads back an equal
                // value.
                return v.ToString("o", formatProvider);
            }
            else
            {
                // A default(Revision) has no release and reaches this branch. Outside debug
                // builds, Release.Value then throws InvalidOperationException.
                Debug.Assert(Release != null, "A revision can be created from a release number, a vintage timestamp, or an adjusted relative vintage.");
                return Release.Value.ToString(formatProvider);
            }
        }

        // Returns a text string representation of this instance.

        public string ToShortString()
        {
            // Vintage is checked first, so a timestamp with an adjustment takes this branch rather
            // than the base branch.
            if (Vintage is DateTimeOffset v)
            {
                var s = GetVintageShortString(v);

                // Here IsRelativeVintage already implies a nonzero adjustment. An absolute vintage
                // prints only the short timestamp.
                if (IsRelativeVintage && RelativeVintageAdjustment != 0)
                {
                    return FormattableString.Invariant($"{s}, {RelativeVintageAdjustment}");
                }

                return s ?? "";
            }
            else if (RelativeVintageBase is RelativeRevisionStartPoint r)
            {
                // Unlike ToString, a base with adjustment 0 prints only its name, e.g. "Now"
                // rather than "Now, 0".
                if (RelativeVintageAdjustment != 0)
                {
                    return FormattableString.Invariant($"{r}, {RelativeVintageAdjustment}");
                }

                return FormattableString.Invariant($"{r}");
            }
            else
            {
                // As in ToString, a default(Revision) throws here.
                Debug.Assert(Release != null, "A revision can be created from a release number, a vintage timestamp, or an adjusted relative vintage.");
                return FormattableString.Invariant($"{Release.Value}");
            }
        }

        // Gets the string representation of the vintage timestamp.

        public static string GetVintageShortString(DateTimeOffset dt)
        {
            // Offsets in whole hours use "z", which prints only the hour, e.g. "+2" or "-5".
            // TimeSpan.Minutes is the minute component, so -05:00 counts as whole hours, while
            // +05:30 falls through to "zzz" and prints "+05:30".
            if (dt.Offset.Seconds == 0)
            {
                if (dt.Offset.Minutes == 0)
                {
                    // Exact midnight, with no ticks at all, prints the date alone. Precision never
                    // goes below whole seconds: a nonzero millisecond part selects the seconds
                    // form, but the milliseconds themselves are not printed.
                    if (dt.TimeOfDay.TotalMilliseconds == 0)
                    {
                        return dt.ToString("yyyy'-'MM'-'ddz", CultureInfo.InvariantCulture);
                    }
                    else if ((dt.TimeOfDay.Milliseconds == 0) && (dt.TimeOfDay.Seconds == 0))
                    {
                        return dt.ToString("yyyy'-'MM'-'dd HH':'mmz", CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        return dt.ToString("yyyy'-'MM'-'dd HH':'mm':'ssz", CultureInfo.InvariantCulture);
                    }
                }
            }

            // Same precision ladder as above, with the full hours-and-minutes offset.
            if (dt.TimeOfDay.TotalMilliseconds == 0)
            {
                return dt.ToString("yyyy'-'MM'-'ddzzz", CultureInfo.InvariantCulture);
            }
            else if ((dt.TimeOfDay.Milliseconds == 0) && (dt.TimeOfDay.Seconds == 0))
            {
                return dt.ToString("yyyy'-'MM'-'dd HH':'mmzzz", CultureInfo.InvariantCulture);
            }
            else
            {
                return dt.ToString("yyyy'-'MM'-'dd HH':'mm':'sszzz", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>

        public bool Equals(Revision other)
        {
            // IsRelativeVintage isn't compared directly. It is true exactly when a base is set or
            // the adjustment is nonzero, so comparing base and adjustment covers it. Vintages
            // compare by UTC instant, so the same moment under different offsets is equal even
            // though ToString differs.
            return
                RelativeVintageBase == other.RelativeVintageBase &&
                RelativeVintageAdjustment == other.RelativeVintageAdjustment &&
                Object.Equals(Vintage, other.Vintage) &&
                Release == other.Release;
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>

        public override bool Equals(object? obj)
        {
            if (obj is Revision revision) return Equals(revision);
            else return false;
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>

        public override int GetHashCode()
        {
            // This must hash the same fields Equals compares. DateTimeOffset hashes by UTC
            // instant, which matches its equality.
            return (
                Vintage,
                Release,
                RelativeVintageBase,
                RelativeVintageAdjustment).GetHashCode();
        }

        /// <summary>
        /// Determines whether the specified Revision instances are considered equal.
        /// </summary>

        public static bool operator ==(Revision left, Revision right)
        {
            return left.Equals(right);
        }

        /// <summary>
        /// Determines whether the specified Revision instances are considered not equal.
        /// </summary>

        public static bool operator !=(Revision left, Revision right)
        {
            return !(left == right);
        }

        // State.

        private readonly DateTimeOffset? _vintage;
        private readonly int? _release;
        /// <summary>
        /// Set only by the base constructor, or by the timestamp constructor with a nonzero
        /// adjustment; never for a release.
        /// </summary>
        private readonly bool _isRelativeVintage;
        private readonly int _relativeVintageAdjustment;
        private readonly RelativeRevisionStartPoint? _relativeVintageBase;
    }
}
