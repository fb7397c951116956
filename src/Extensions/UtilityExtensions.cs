/*
 * Extension helpers for mapping a 0 to 1 level to decibels and for shuffling sequences.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Extensions
{
    public static class UtilityExtensions
    {
        public static float Remap01ToDb(this float v)
        {
            // The exponent is 1/log4(10), about 0.602, and Lerp clamps the result to the range -80
            // to 0. For example, 0 gives -80, 1 gives 0, and 0.5 gives 0.5^0.602 ≈ 0.659, which
            // maps to about -27.3.
            return Mathf.Lerp(-80, 0, Mathf.Pow(v, 1 / Mathf.Log(10, 4)));
        }

        public static IEnumerable<T> Shuffle<T>(this IEnumerable<T> source)
        {
            return source.Shuffle(new System.Random());
        }

        public static IEnumerable<T> Shuffle<T>(this IEnumerable<T> source, System.Random rand)
        {
            if (source == null) throw new ArgumentNullException("source");
            if (rand == null) throw new ArgumentNullException("rand");

            // The argument checks run right away because this method is not an iterator; the
            // iterator it returns only shuffles when it is enumerated.
            return source.ShuffleIterator(rand);
        }

        private static IEnumerable<T> ShuffleIterator<T>(this IEnumerable<T> source, System.Random rand)
        {
            // This is a lazy Fisher–Yates shuffle over a copy of the source. Each step draws j
            // from the unpicked tail [i, Count), yields buffer[j], and moves buffer[i] into slot j
            // so the tail still holds only unpicked items.
            var buffer = source.ToList();
            for (int i = 0; i < buffer.Count; i++)
            {
                int j = rand.Next(i, buffer.Count);
                yield return buffer[j];

                buffer[j] = buffer[i];
            }
        }
    }
}
