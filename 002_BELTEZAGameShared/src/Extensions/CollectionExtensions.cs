/*
 * Extension helpers for sequences, dictionaries and ObservableCollection. ForEach, OptimizedAny,
 * OptimizedCount, OptimizedFirstOrDefault and ItemAt return early on a null source and take a fast
 * path when the source is a list or collection. OptimizedAny and OptimizedFirstOrDefault stop
 * after the first element. ContainsItem is built on OptimizedIndexOf. The dictionary helpers merge
 * values into existing entries instead of failing on a key that is already present. ResetTo and
 * Sort change an ObservableCollection in place through Remove, Add and Move, so each edit is a
 * separate change on the same collection rather than a replacement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace BELTEZA.Game.Shared.Extensions
{
    public static class CollectionExtensions
    {
        public static void ForEach<T>(this IEnumerable<T> collection, Action<T> action)
        {
            if (collection == null)
            {
                return;
            }

            foreach (var item in collection)
            {
                action(item);
            }
        }

        /// <summary>
        /// Keys missing from the dictionary are skipped rather than throwing, so the result can be
        /// shorter than keys. Values come out in the order of keys, and a repeated key yields its
        /// value once per repetition.
        /// </summary>
        public static IEnumerable<TValue> GetSafeValues<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, IEnumerable<TKey> keys)
        {
            List<TValue> results = new();

            foreach (var key in keys)
            {
                if (dictionary.ContainsKey(key))
                {
                    results.Add(dictionary[key]);
                }
            }

            return results;
        }

        /// <summary>
        /// A new key starts at value, not at zero plus value. An existing key is increased by
        /// value, so 3 followed by AddOrIncrement(key, 2) gives 5, and a negative value decreases
        /// it.
        /// </summary>
        public static void AddOrIncrement<TKey>(this IDictionary<TKey, int> dictionary, TKey key, int value)
        {
            if (!dictionary.ContainsKey(key))
            {
                dictionary.Add(key, value);

                return;
            }

            dictionary[key] += value;
        }

        /// <summary>
        /// The list is created on first use of a key so callers can append without checking. Values
        /// for the same key keep their insertion order.
        /// </summary>
        public static void AddOrInitialize<TKey, TValue>(this Dictionary<TKey, List<TValue>> dictionary, TKey key, TValue value)
        {
            if (!dictionary.ContainsKey(key))
            {
                dictionary[key] = new List<TValue>();
            }

            dictionary[key].Add(value);
        }

        /// <summary>
        /// An absent key stores value as is and a present one is multiplied, so 2 followed by 0.5
        /// gives 1. With removeZero, an entry whose result is exactly 0 is removed, including a new
        /// key added with value 0.
        /// </summary>
        public static void AddOrMultiply<TKey>(this IDictionary<TKey, float> dictionary, TKey key, float value, bool removeZero = false)
        {
            if (!dictionary.ContainsKey(key))
            {
                dictionary.Add(key, value);
            }
            else
            {
                dictionary[key] *= value;
            }

            if (removeZero && dictionary[key] == 0)
            {
                dictionary.Remove(key);
            }
        }

        /// <summary>
        /// Each parameter dictionary is merged in argument order. For a key already present, the
        /// parameter's items are appended to the existing list. For a new key, the parameter's own
        /// list object is stored rather than a copy, so later merges into that key append into that
        /// same list.
        /// </summary>
        public static void Combine<TKey, TValue>(this IDictionary<TKey, List<TValue>> dictionary, params IDictionary<TKey, List<TValue>>[] parameters)
        {
            foreach (var parameter in parameters)
            {
                foreach (var selectorKVP in parameter)
                {
                    if (dictionary.ContainsKey(selectorKVP.Key))
                    {
                        var selectorExists = dictionary[selectorKVP.Key];

                        selectorExists.AddRange(selectorKVP.Value);
                    }
                    else
                    {
                        dictionary.Add(selectorKVP.Key, selectorKVP.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Equality follows OptimizedIndexOf: IList.IndexOf for lists, object.Equals otherwise.
        /// </summary>
        public static bool ContainsItem<T>(this IEnumerable<T> collection, T item)
        {
            return OptimizedIndexOf(collection, item) >= 0;
        }

        /// <summary>
        /// A negative index or a null collection gives default(T). Lists are indexed directly when
        /// the index is in range; otherwise the sequence is walked, and an index past the end also
        /// gives default(T). A returned default therefore doesn't tell a missing item from a stored
        /// default.
        /// </summary>
        public static T ItemAt<T>(this IEnumerable<T> collection, int index)
        {
            if (index >= 0 && collection != null)
            {
                if (collection is IList<T> list && list.Count > index)
                {
                    return list[index];
                }

                int i = 0;

                foreach (var item in collection)
                {
                    if (i == index)
                    {
                        return item;
                    }

                    i++;
                }
            }

            return default;
        }

        public static bool OptimizedAny<T>(this IEnumerable<T> collection)
        {
            if (collection == null)
            {
                return false;
            }

            foreach (var item in collection)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// ICollection&lt;T&gt; sources return Count without enumerating; any other source is
        /// enumerated to the end.
        /// </summary>
        public static int OptimizedCount<T>(this IEnumerable<T> enumerable)
        {
            if (enumerable == null)
            {
                return 0;
            }

            if (enumerable is ICollection<T> coll)
            {
                return coll.Count;
            }

            int result = 0;

            foreach (var item in enumerable)
            {
                result++;
            }

            return result;
        }

        public static T OptimizedFirstOrDefault<T>(this IEnumerable<T> collection)
        {
            if (collection == null)
            {
                return default;
            }

            foreach (var item in collection)
            {
                return item;
            }

            return default;
        }

        /// <summary>
        /// Lists delegate to IList&lt;T&gt;.IndexOf. Other sequences are scanned with
        /// object.Equals, returning the position of the first match or -1 when nothing matches.
        /// </summary>
        public static int OptimizedIndexOf<T>(this IEnumerable<T> collection, T item)
        {
            var index = 0;

            if (collection is IList<T> list)
            {
                return list.IndexOf(item);
            }

            foreach (var obj in collection)
            {
                if (object.Equals(obj, item))
                {
                    return index;
                }

                index++;
            }

            return -1;
        }

        /// <summary>
        /// When items is non-null, collection is brought to the same contents without being
        /// cleared. Entries absent from items are removed first, then items not yet present are
        /// appended in the order of items. Kept entries keep their current order, so the result
        /// isn't reordered to match items. Matching uses Contains in both directions. A null items
        /// clears the collection.
        /// </summary>
        public static void ResetTo<T>(this ObservableCollection<T> collection, IList<T> items)
        {
            if (items == null)
            {
                collection.Clear();

                return;
            }

            // Differences are gathered into separate lists first because collection can't be
            // modified while it is being enumerated.
            var add = new List<T>();
            var remove = new List<T>();

            foreach (var item in items)
            {
                if (!collection.Contains(item))
                {
                    add.Add(item);
                }
            }

            foreach (var existingItem in collection)
            {
                if (!items.Contains(existingItem))
                {
                    remove.Add(existingItem);
                }
            }

            remove.ForEach(i => collection.Remove(i));
            add.ForEach(i => collection.Add(i));
        }

        /// <summary>
        /// Compares element by element with EqualityComparer&lt;T&gt;.Default and stops at the
        /// first mismatch; two empty sequences are equal.
        /// </summary>
        public static bool SequenceEquals<T>(this IEnumerable<T> collection, IEnumerable<T> other)
        {
            // Get the IEnumerator implementation for each collection
            using var e = collection.GetEnumerator();
            using var e2 = other.GetEnumerator();

            // Get the equality comparer for the type
            var comparer = EqualityComparer<T>.Default;

            // Move through the sequences, comparing each element
            while (e.MoveNext())
            {
                // If this sequence is shorter than the other, return false immediately
                if (!e2.MoveNext() || !comparer.Equals(e.Current, e2.Current))
                {
                    return false;
                }
            }

            // If there are remaining elements in the second sequence, return false
            return !e2.MoveNext();
        }

        /// <summary>
        /// Move is used instead of clearing and adding again, so bound views see moves. Each item
        /// is sought from its target place onward, so duplicates also end up in sorted order.
        /// </summary>
        public static void Sort<T>(this ObservableCollection<T> collection, IComparer<T> comparison)
        {
            // The sorted copy gives the target order, and the original is then rearranged to match
            // it.
            var sorted = new List<T>(collection);

            sorted.Sort(comparison);

            // Everything before i already equals the start of sorted, so the match for sorted[i]
            // lies at i or later. For [c, a, b], i=0 finds a at 1 and moves it to 0, giving [a, c,
            // b]; i=1 finds b at 2, giving [a, b, c]; i=2 moves 2 to 2.
            for (int i = 0; i < sorted.Count; i++)
            {
                var j = i;

                while (!EqualityComparer<T>.Default.Equals(collection[j], sorted[i]))
                {
                    j++;
                }

                collection.Move(j, i);
            }
        }
    }
}
