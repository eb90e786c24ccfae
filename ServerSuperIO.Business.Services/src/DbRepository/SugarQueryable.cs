namespace ServerSuperIO.DbRepository
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The rows of one table, with the filters added by SugarQueryableExtensions.Where. The
    /// rows are read when ToList is called.
    /// </summary>
    public class SugarQueryable<T>
    {
        private readonly Func<IEnumerable<T>> _rows;

        public SugarQueryable(Func<IEnumerable<T>> rows)
        {
            this._rows = rows;
        }

        internal IEnumerable<T> Rows
        {
            get
            {
                return this._rows();
            }
        }
    }
}
