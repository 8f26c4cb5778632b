/*
 * Compares ValueLabels instances under one fixed language by passing it to ValueLabels.Equals;
 * Default fixes that language to English.
 */
using System.Collections.Generic;
using ZallaRen.Common.Translations;

namespace ZallaRen.Common.Entities
{
    public sealed class ValueLabelLanguageComprarer : IEqualityComparer<ValueLabels>
    {
        public static ValueLabelLanguageComprarer Default { get; } = new ValueLabelLanguageComprarer(Language.English);
        private Language language;

        public ValueLabelLanguageComprarer(Language language)
        {
            this.language = language;
        }

        /// <summary>
        /// When x is null the operands swap, so two nulls are equal and otherwise y decides.
        /// </summary>
        public bool Equals(ValueLabels x, ValueLabels y) => x == null ? y == null || y.Equals(x, language) : x.Equals(y, language);
        public int GetHashCode(ValueLabels obj) => obj == null? 0 : obj.GetHashCode();
    }
}
