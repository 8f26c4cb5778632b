/*
 * An immutable set of bit flags stored as 64-bit words, where bit k lives in word k/64 at position
 * k%64. Set and Clear return new fields and leave the original unchanged. The default struct has a
 * null array, which every member treats as empty. A field can also be turned into a compact Base64
 * text and back.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZallaRen.Common.Utilities
{
    public readonly struct BitField : IEquatable<BitField>
    {
        /// <summary>
        /// Null for default(BitField). The length is significant: Equals and GetHashCode compare
        /// whole word arrays, so an extra all-zero word makes two fields unequal.
        /// </summary>
        private readonly long[] m_bits;

        public BitField(IEnumerable<bool> bits)
        {
            var list = new List<long>();

            int bitCount = 0;
            foreach (var bit in bits)
            {
                // A new word is appended whenever bitCount reaches a multiple of 64, so 65 bits
                // yield two words.
                if (bitCount % 64 == 0)
                {
                    // At the start of a word the shift is 0, so a set bit stores 1L.
                    list.Add(bit ? (1L << (bitCount % 64)) : 0);
                }
                else
                {
                    list[bitCount / 64] |= bit ? (1L << (bitCount % 64)) : 0;
                }

                bitCount++;
            }

            m_bits = list.ToArray();
        }

        public BitField(ICollection<bool> bits)
        {
            var count = bits.Count;
            // Sized to ceil(count/64) words up front; for example, 130 bits give 2 + 1 = 3 words.
            m_bits = new long[(count / 64) + (count % 64 != 0 ? 1 : 0)];

            int bitCount = 0;
            foreach (var bit in bits)
            {
                m_bits[bitCount / 64] |= bit ? 1L << (bitCount % 64) : 0;
                bitCount++;
            }
        }

        private BitField(long[] bits)
        {
            m_bits = bits;
        }

        public bool IsSet(int bit)
        {
            if (m_bits == null)
            {
                return false;
            }

            // Bits beyond the stored words read as false.
            return m_bits.Length > (bit / 64) && (m_bits[bit / 64] & (1L << (bit % 64))) != 0;
        }

        public BitField Set(int bit)
        {
            if (m_bits == null)
            {
                // Only as many words as reach the bit: Set(70) on an empty field gives two words
                // with bit 6 of word 1 set.
                var vec = new long[(bit / 64) + 1];
                vec[bit / 64] |= 1L << (bit % 64);
                return new BitField(vec);
            }
            else
            {
                var length = m_bits.Length;
                // The array grows only when the bit lies past the last word; otherwise it is
                // copied at its current length.
                if ((bit / 64) >= m_bits.Length)
                {
                    length = (bit / 64) + 1;
                }

                var newVec = new long[length];
                Array.Copy(m_bits, newVec, m_bits.Length);
                newVec[bit / 64] |= 1L << (bit % 64);

                return new BitField(newVec);
            }
        }

        public BitField Clear(int bit)
        {
            if (m_bits == null)
            {
                // Turns a default field into one with an empty, non-null array, which still equals
                // the default.
                return new BitField(Array.Empty<long>());
            }

            if ((bit / 64) >= m_bits.Length)
            {
                // A bit beyond the stored words is already clear, so the same field is returned.
                return this;
            }

            var newVec = new long[m_bits.Length];
            Array.Copy(m_bits, newVec, m_bits.Length);
            newVec[bit / 64] &= ~(1L << (bit % 64));

            // Trailing zero words are trimmed, so clearing the only set bit in the top word
            // shrinks the array.
            int i = newVec.Length;
            while (i > 0 && newVec[i - 1] == 0)
            {
                --i;
            }

            Array.Resize(ref newVec, i);

            return new BitField(newVec);
        }

        /// <summary>
        /// Parallel bit count that sums bits in pairs, then nibbles, then bytes; the multiply
        /// gathers the byte sums into the top byte, read by &gt;&gt; 56. Each mask has a clear top
        /// bit, and the total is at most 64, so the sign-extending shifts on long do not affect the
        /// result.
        /// </summary>
        private static long PopCount(long num)
        {
            num -= ((num >> 1) & 0x5555555555555555);
            num = (num & 0x3333333333333333) + ((num >> 2) & 0x3333333333333333);
            return ((((num + (num >> 4)) & 0xF0F0F0F0F0F0F0F) * 0x101010101010101) >> 56);
        }

        public int CountBits()
        {
            if (m_bits == null)
            {
                return 0;
            }

            int count = 0;
            for (int i = 0; i < m_bits.Length; i++)
            {
                count += (int)PopCount(m_bits[i]);
            }

            return count;
        }

        public override bool Equals(object obj)
        {
            if (obj is BitField bitField)
            {
                return Equals(bitField);
            }

            return false;
        }

        public override int GetHashCode()
        {
            var hash = 17;
            // A null array hashes like an empty one, matching Equals.
            foreach (var word in m_bits ?? Array.Empty<long>())
            {
                hash = (hash * 31) + word.GetHashCode();
            }

            return hash;
        }

        public bool Equals(BitField other)
        {
            return (m_bits ?? Array.Empty<long>()).SequenceEqual(other.m_bits ?? Array.Empty<long>());
        }

        public string ToBase64String()
        {
            // Both the default field and an empty one give an empty string.
            if (m_bits == null || m_bits.Length == 0)
            {
                return string.Empty;
            }

            var bytes = new List<byte>();
            for (int i = 0; i < m_bits.Length - 1; i++)
            {
                var b = BitConverter.GetBytes(m_bits[i]);
                bytes.AddRange(b);
            }

            var lastBytes = BitConverter.GetBytes(m_bits[m_bits.Length - 1]).AsSpan();
            // Trailing zero bytes of the last word are dropped, keeping at least one, so a last
            // word of 5 emits a single byte.
            while (lastBytes.Length > 1 && lastBytes[lastBytes.Length - 1] == 0)
            {
                lastBytes = lastBytes.Slice(0, lastBytes.Length - 1);
            }

            foreach (var b in lastBytes)
            {
                bytes.Add(b);
            }

            return Convert.ToBase64String(bytes.ToArray());
        }

        public static BitField FromBase64String(string s)
        {
            var allBytes = Convert.FromBase64String(s);
            // Rounds up to whole words: 9 bytes give 2 words, and an empty string gives none.
            var vec = new long[(allBytes.Length / 8) + (allBytes.Length % 8 != 0 ? 1 : 0)];

            int index = 0;
            for (int i = 0; i < vec.Length; i++)
            {
                for (int j = 0; j < 8 && index < allBytes.Length; j++)
                {
                    // Since index equals i*8+j, index%8 is the byte's place in its word, and bytes
                    // are read least significant first.
                    vec[i] |= (long)allBytes[index] << ((index % 8) * 8);
                    index++;
                }
            }

            return new BitField(vec);
        }

        public static bool operator ==(BitField left, BitField right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(BitField left, BitField right)
        {
            return !left.Equals(right);
        }
    }
}
