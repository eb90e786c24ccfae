namespace ServerSuperIO.Business.Data
{
    using ServerSuperIO.DbRepository;
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.Linq;

    /// <summary>
    /// Reads and writes the entities of type T in the table named after T, whose columns are T's
    /// properties and whose key is Id.
    /// </summary>
    public class Repository<T> : IDisposable where T : class, new()
    {
        private readonly string _table = typeof(T).Name;

        public Repository(DbContext context)
        {
            this.Context = context;
        }

        public DbContext Context { get; private set; }

        /// <summary>
        /// Every row of the table, read on each call.
        /// </summary>
        public IList<T> Table
        {
            get
            {
                return this.Context.SqlQuery<T>("select * from " + this._table, null);
            }
        }

        /// <summary>
        /// The rows of the table, to filter with SugarQueryableExtensions.Where. They are read
        /// when ToList is called.
        /// </summary>
        public SugarQueryable<T> Queryable
        {
            get
            {
                return new SugarQueryable<T>(() => this.Table);
            }
        }

        /// <summary>
        /// The row whose Id is id, or null when there is none (always for a null id).
        /// </summary>
        public T GetById(string id)
        {
            return this.Context.SqlQuery<T>("select * from " + this._table + " where Id=@Id", new { Id = id }).FirstOrDefault();
        }

        public void Insert(T entity)
        {
            string[] columns = typeof(T).GetProperties().Select(p => p.Name).ToArray();
            this.Context.Execute("insert into " + this._table + " (" + string.Join(",", columns) + ") values (@" + string.Join(",@", columns) + ")", DbContext.Values(entity));
        }

        public void Insert(IEnumerable<T> entities)
        {
            foreach (T entity in entities)
            {
                this.Insert(entity);
            }
        }

        /// <summary>
        /// Writes every property to the row with the entity's Id; inserts nothing when there is no
        /// such row.
        /// </summary>
        public void Update(T entity)
        {
            string columns = string.Join(",", typeof(T).GetProperties().Select(p => p.Name + "=@" + p.Name));
            this.Context.Execute("update " + this._table + " set " + columns + " where Id=@Id", DbContext.Values(entity));
        }

        public void Delete(T entity)
        {
            this.Context.Execute("delete from " + this._table + " where Id=@Id", DbContext.Values(entity));
        }

        /// <summary>
        /// Deletes the row whose Id is id. A null id matches no row, so nothing is deleted.
        /// </summary>
        public void Delete(string id)
        {
            this.Context.Execute("delete from " + this._table + " where Id=@Id", DbContext.Values(new { Id = id }));
        }

        public void Delete(string[] ids)
        {
            foreach (string id in ids)
            {
                this.Delete(id);
            }
        }

        /// <summary>
        /// Runs raw SQL, handing each parameter's name and value on to SQLite, and returns the
        /// number of rows changed.
        /// </summary>
        public int ExecuteCommand(string sql, params SqlParameter[] paras)
        {
            return this.Context.Execute(sql, paras.Select(p => new KeyValuePair<string, object>(p.ParameterName, p.Value)));
        }

        /// <summary>
        /// The context opens a connection per command, so there is nothing to release; calling
        /// this more than once is harmless.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
