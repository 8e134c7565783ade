using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

namespace BeldeDor.WPF.ZaoJia.Common.Helpers
{
    /// <summary>
    /// Runs SQL on one SQLite database (the rate books, Gcxx.db...) through connection_sqlite. The callers set
    /// ConnectionString ("Data Source=...;Password=..."), call OpenConn, run their statements and CloseConn. Every
    /// database the program opens is an SQLite file, whatever ProviderType a caller names.
    /// </summary>
    public class DBHelper
    {
        public enum ProviderType
        {
            SQLite,
            SqlLite,
            SqlServer
        }

        public SQLiteConnection connection_sqlite;

        private string openedConnectionString;

        public DBHelper(string connectionString = "", ProviderType providerType = ProviderType.SQLite)
        {
            ConnectionString = connectionString;
            Provider = providerType;
        }

        public string ConnectionString { get; set; }

        public ProviderType Provider { get; private set; }

        /// <summary>
        /// Opens the database that ConnectionString names; an open connection to the same database is kept.
        /// </summary>
        public void OpenConn()
        {
            if (connection_sqlite != null && openedConnectionString != ConnectionString)
                CloseConn();
            if (connection_sqlite == null)
            {
                connection_sqlite = new SQLiteConnection(ConnectionString);
                openedConnectionString = ConnectionString;
            }
            if (connection_sqlite.State != ConnectionState.Open)
                connection_sqlite.Open();
        }

        public void CloseConn()
        {
            if (connection_sqlite == null)
                return;
            connection_sqlite.Close();
            connection_sqlite.Dispose();
            connection_sqlite = null;
        }

        public DataTable ExecuteDataTable(string sql, params SQLiteParameter[] parameters)
        {
            DataTable table = new DataTable();
            using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(Command(sql, null, parameters)))
                adapter.Fill(table);
            return table;
        }

        public int ExecuteNonQuery(string sql, params SQLiteParameter[] parameters)
        {
            using (SQLiteCommand command = Command(sql, null, parameters))
                return command.ExecuteNonQuery();
        }

        /// <summary>
        /// The first column of the first row as a number, e.g. of "select count(*) ...".
        /// </summary>
        public int ExecuteToInt(string sql, params SQLiteParameter[] parameters)
        {
            using (SQLiteCommand command = Command(sql, null, parameters))
                return System.Convert.ToInt32(command.ExecuteScalar());
        }

        /// <summary>
        /// Runs the statements in one transaction: all of them are committed, or, when one fails, none (the
        /// error is thrown on to the caller).
        /// </summary>
        public void Execute_Trans_SQLite(List<string> sqls)
        {
            OpenConn();
            using (SQLiteTransaction transaction = connection_sqlite.BeginTransaction())
            {
                try
                {
                    Execute_Trans_SQLite(sqls, transaction);
                    transaction.Commit();
                }
                catch
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Runs the statements inside the caller's transaction, which the caller commits.
        /// </summary>
        public void Execute_Trans_SQLite(List<string> sqls, SQLiteTransaction transaction)
        {
            foreach (string sql in sqls)
                Execute_Trans_SQLite(sql, transaction);
        }

        public void Execute_Trans_SQLite(string sql, SQLiteTransaction transaction)
        {
            using (SQLiteCommand command = Command(sql, transaction))
                command.ExecuteNonQuery();
        }

        private SQLiteCommand Command(string sql, SQLiteTransaction transaction, params SQLiteParameter[] parameters)
        {
            OpenConn();
            SQLiteCommand command = new SQLiteCommand(sql, connection_sqlite, transaction);
            if (parameters != null)
                command.Parameters.AddRange(parameters);
            return command;
        }
    }
}
