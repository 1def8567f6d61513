/*
 * Offers two random helpers driven by UnityEngine.Random. One is an in-place Fisher–Yates shuffle
 * extension for any IList. The other picks a uniformly random element from a non-empty list.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Utils
{
    public static class CollectionUtil
    {
        /// <summary>
        /// Shuffles list's values.
        /// </summary>
        public static void Shuffle<T>(this IList<T> list)
        {
            int n = list.Count;
            while (n > 1)
            {
                n--;
                // Range's int upper bound is exclusive, so k spans 0..n inclusive and an element
                // may stay where it is. Lists of zero or one item are left untouched.
                int k = UnityEngine.Random.Range(0, n + 1);
                T value = list[k];
                list[k] = list[n];
                list[n] = value;
            }
        }

        /// <summary>
        /// Returns random value from a given (not empty) list.
        /// </summary>
        public static T GetRandomValue<T>(IList<T> list)
        {
            if (list == null || list.Count == 0)
            {
                throw new ArgumentException("List must not be empty");
            }
            
            // The exclusive upper bound keeps the index within 0..Count-1.
            int id = UnityEngine.Random.Range(0, list.Count);
            return list[id];
        }
    }
}
