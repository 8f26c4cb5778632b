/*
 * Puts "a" or "an" in front of a noun.
 */
using System;

namespace ZallaRen.Common.Utilities
{
    public static class EnglishGrammar
    {
        public static string GetIndefiniteForm(string noun)
        {
            // Empty text, and text that starts with a non-letter such as "8-bit", is returned
            // unchanged.
            if (noun.Length == 0)
            {
                return noun;
            }
            var letter = char.ToLowerInvariant(noun[0]);

            if (!char.IsLetter(letter))
            {
                return noun;
            }

            // Chosen by the first letter alone, ignoring case: "apple" gives "an apple" and "Box"
            // gives "a Box".
            switch (letter)
            {
                case 'a':
                case 'e':
                case 'i':
                case 'o':
                case 'u':
                    return "an " + noun;
                default:
                    return "a " + noun;
            }
        }
    }
}
