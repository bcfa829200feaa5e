using System;
using System.Collections.Generic;

namespace Mosframe.Linq
{
    /// <summary>
    /// The maker's query operators over collections, as the data tables use them; each hands on to
    /// System.Linq.
    /// </summary>
    public static class LinqExtensions
    {
        public static IEnumerable<T> AsEnumerable<T>(this IEnumerable<T> source)
        {
            return source;
        }

        public static IEnumerable<T> Where<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            return System.Linq.Enumerable.Where(source, predicate);
        }

        public static IEnumerable<TResult> Select<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector)
        {
            return System.Linq.Enumerable.Select(source, selector);
        }

        public static T FirstOrDefault<T>(this IEnumerable<T> source)
        {
            return System.Linq.Enumerable.FirstOrDefault(source);
        }

        public static T ElementAt<T>(this IEnumerable<T> source, int index)
        {
            return System.Linq.Enumerable.ElementAt(source, index);
        }

        public static int Count<T>(this IEnumerable<T> source)
        {
            return System.Linq.Enumerable.Count(source);
        }

        public static int Count<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            return System.Linq.Enumerable.Count(source, predicate);
        }

        public static IEnumerable<T> OrderBy<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            return System.Linq.Enumerable.OrderBy(source, keySelector);
        }

        public static IEnumerable<T> OrderByDescending<T, TKey>(this IEnumerable<T> source, Func<T, TKey> keySelector)
        {
            return System.Linq.Enumerable.OrderByDescending(source, keySelector);
        }
    }
}
