#nullable enable
using System.Globalization;

namespace ZallaRen.Utilities
{
    /// <summary>
    /// Checks a primary name (an in-house series or list name, or one part of an "ih:mb:" name
    /// between colons): it starts with a letter and holds only letters, digits and underscores, up
    /// to the given length. The result tells whether it is valid, with a full message and a short
    /// one for a field beside the input.
    /// </summary>
    public readonly record struct PrimaryNameValidator(bool IsValid, string? ErrorMessage, string? ShortErrorMessage)
    {
        public static PrimaryNameValidator IsPrimaryNameValid(string? name, int primaryNameLength = 32)
        {
            if (string.IsNullOrEmpty(name))
            {
                return new(false, "The name cannot be empty.", "required");
            }

            if (name.Length > primaryNameLength)
            {
                return new(false,
                    string.Format(CultureInfo.CurrentCulture, "The name can be at most {0} characters long.", primaryNameLength),
                    "too long");
            }

            if (!char.IsAsciiLetter(name[0]))
            {
                return new(false, "The name must start with a letter (a-z).", "must start with a letter");
            }

            foreach (var c in name)
            {
                if (!char.IsAsciiLetter(c) && !char.IsAsciiDigit(c) && c != '_')
                {
                    return new(false,
                        string.Format(CultureInfo.CurrentCulture, "The name can only hold letters (a-z), digits and underscores; '{0}' is not allowed.", c),
                        "invalid character");
                }
            }

            return new(true, null, null);
        }
    }
}
