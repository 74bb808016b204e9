/*
 * Gives float arrays value equality and an element-wise hash, so two arrays with the same contents
 * act as the same key in hash-based collections. Also defines a record of valve indices for two
 * zones.
 */
using Valrolor.Cyvelin.Calculations;
using Valrolor.Cyvelin.Predictions;

using System;
using System.Collections.Concurrent;
using System.Linq;

namespace Valrolor.Cyvelin.FlowsCorrection
{
    /// <summary>
    /// اسطوانه برای داشتن همون مشخصات آرایه فلوت که به کلاس دیتکشنری خورانده میشه
    /// </summary>
    public struct FloatArrayWrapper : IEquatable<FloatArrayWrapper>
    {
        /// <summary>
        /// The array is held by reference, so its contents must not change while the wrapper serves
        /// as a key.
        /// </summary>
        public readonly float[] Values;

        public FloatArrayWrapper(float[] values)
        {
            Values = values ?? throw new ArgumentNullException(nameof(values));
        }

        public bool Equals(FloatArrayWrapper other)
        {
            // AsSpan on a null array gives an empty span, so a default wrapper equals a wrapper of
            // an empty array.
            return Values.AsSpan().SequenceEqual(other.Values);
        }

        public override bool Equals(object obj)
        {
            return obj is FloatArrayWrapper other && Equals(other);
        }

        public override int GetHashCode()
        {
            return HashSpan(Values.AsSpan());
        }

        private static int HashSpan(ReadOnlySpan<float> span)
        {
            unchecked
            {
                // Starts at 17 and folds in each element times 31; unchecked makes overflow wrap
                // instead of throw, and an empty span hashes to 17.
                int hash = 17;
                foreach (var item in span)
                    hash = hash * 31 + item.GetHashCode();
                return hash;
            }
        }
    }

    public record IsoThermalValveIndices(int FirstZoneLastValve, int SecondZoneFirstIndex)
    {
        /// <summary>
        /// For example, FirstZoneLastValve 5 and SecondZoneFirstIndex 9 give 4.
        /// </summary>
        public int ShutoffShowersCount => SecondZoneFirstIndex - FirstZoneLastValve;
    }
}
