/*
 * Supplies eager Select and Concat extensions that build and return a new List instead of a lazy
 * sequence.
 */
using System;
using System.Collections.Generic;

namespace DorraTec.Client
{
    public static class Extensions
    {
        /// <summary>
        /// Enumerates source once, right away, so selector runs on every item before this returns.
        /// </summary>
        public static List<TResult> Select<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, TResult> selector)
        {
            List<TResult> list = new List<TResult>();

            foreach (var item in source)
            {
                list.Add(selector(item));
            }

            return list;
        }

        /// <summary>
        /// Copies first and then second, keeping their order and any duplicates.
        /// </summary>
        public static List<TSource> Concat<TSource>(this IEnumerable<TSource> first, IEnumerable<TSource> second)
        {
            List<TSource> list = new List<TSource>();
            list.AddRange(first);
            list.AddRange(second);
            return list;
        }
    }
}
