namespace ServerSuperIO.Business.Data
{
    using Microsoft.Data.Sqlite;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// The SQLite database of the services. Its connection string is read from the environment
    /// variable named by ConnectionStringSetting; without it the database is the file
    /// ServerSuperIO.db next to the program. Every command opens its own connection, so a context
    /// holds nothing open between calls.
    /// </summary>
    public class DbContext
    {
        /// <summary>
        /// Name of the environment variable that holds the SQLite connection string.
        /// </summary>
        public const string ConnectionStringSetting = "SERVERSUPERIO_DB";

        private static DbContext _context;

        /// <summary>
        /// Reads the connection string and creates, for each entity of ServerSuperIO.Business.Model
        /// whose table is missing, a table named after the class with one column per property and
        /// Id as the key.
        /// </summary>
        public DbContext()
        {
            this.ConnectionString = Environment.GetEnvironmentVariable(ConnectionStringSetting) ?? ("Data Source=" + Path.Combine(AppContext.BaseDirectory, "ServerSuperIO.db"));
            foreach (Type type in typeof(DbContext).Assembly.GetTypes().Where(t => t.Namespace == "ServerSuperIO.Business.Model"))
            {
                string columns = string.Join(",", type.GetProperties().Select(p => p.Name + (p.Name == "Id" ? " TEXT PRIMARY KEY" : p.PropertyType == typeof(string) ? " TEXT" : p.PropertyType == typeof(double) ? " REAL" : " INTEGER")));
                this.Execute("create table if not exists " + type.Name + " (" + columns + ")", null);
            }
        }

        /// <summary>
        /// The context the services share, built on first use from the setting as it is then.
        /// </summary>
        public static DbContext Context
        {
            get
            {
                if (_context == null)
                {
                    _context = new DbContext();
                }
                return _context;
            }
        }

        public string ConnectionString { get; private set; }

        /// <summary>
        /// Runs a query whose @names are the public properties of parameters (which may be null),
        /// and builds one T a row, setting each property whose name matches a column, ignoring
        /// case. NULL columns and columns without a property leave the default.
        /// </summary>
        public List<T> SqlQuery<T>(string sql, object parameters) where T : new()
        {
            return this.Run(sql, Values(parameters), command =>
            {
                List<T> list = new List<T>();
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        T item = new T();
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            PropertyInfo property = typeof(T).GetProperty(reader.GetName(i), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                            if (property != null && !reader.IsDBNull(i))
                            {
                                property.SetValue(item, Convert.ChangeType(reader.GetValue(i), property.PropertyType, CultureInfo.InvariantCulture));
                            }
                        }
                        list.Add(item);
                    }
                }
                return list;
            });
        }

        /// <summary>
        /// Runs a statement with the given parameter names and values, a null value as NULL, and
        /// returns the number of rows changed.
        /// </summary>
        internal int Execute(string sql, IEnumerable<KeyValuePair<string, object>> parameters)
        {
            return this.Run(sql, parameters, command => command.ExecuteNonQuery());
        }

        /// <summary>
        /// The public properties of an object (an entity or an anonymous object) as @name and value.
        /// </summary>
        internal static IEnumerable<KeyValuePair<string, object>> Values(object parameters)
        {
            if (parameters == null)
            {
                return Enumerable.Empty<KeyValuePair<string, object>>();
            }
            return parameters.GetType().GetProperties().Select(p => new KeyValuePair<string, object>("@" + p.Name, p.GetValue(parameters)));
        }

        private TResult Run<TResult>(string sql, IEnumerable<KeyValuePair<string, object>> parameters, Func<SqliteCommand, TResult> run)
        {
            using (SqliteConnection connection = new SqliteConnection(this.ConnectionString))
            using (SqliteCommand command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = sql;
                foreach (KeyValuePair<string, object> parameter in parameters ?? Enumerable.Empty<KeyValuePair<string, object>>())
                {
                    command.Parameters.AddWithValue(parameter.Key, parameter.Value ?? DBNull.Value);
                }
                return run(command);
            }
        }
    }
}
