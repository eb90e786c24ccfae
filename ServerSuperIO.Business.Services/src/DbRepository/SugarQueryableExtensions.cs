namespace ServerSuperIO.DbRepository
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;

    /// <summary>
    /// Filtering of a SugarQueryable. The condition is compiled and applied to the rows read from
    /// the table.
    /// </summary>
    public static class SugarQueryableExtensions
    {
        /// <summary>
        /// Keeps the rows for which expression is true.
        /// </summary>
        public static SugarQueryable<T> Where<T>(this SugarQueryable<T> queryable, Expression<Func<T, bool>> expression)
        {
            Func<T, bool> predicate = expression.Compile();
            return new SugarQueryable<T>(() => Enumerable.Where(queryable.Rows, predicate));
        }

        /// <summary>
        /// Reads the table and returns the rows that pass every filter.
        /// </summary>
        public static List<T> ToList<T>(this SugarQueryable<T> queryable)
        {
            return Enumerable.ToList(queryable.Rows);
        }
    }
}
