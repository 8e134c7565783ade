// Stand-in for System.Data.SQLite's SQLiteCommand: hands the work on to Mono.Data.Sqlite's SqliteCommand, to
// which its parameters are handed at each execution.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SQLite
{
    public sealed class SQLiteCommand : DbCommand
    {
        private readonly SqliteCommand inner = new SqliteCommand();
        private readonly SQLiteParameterCollection parameters = new SQLiteParameterCollection();
        private SQLiteConnection connection;
        private SQLiteTransaction transaction;

        public SQLiteCommand() { }

        public SQLiteCommand(string commandText) { CommandText = commandText; }

        public SQLiteCommand(SQLiteConnection connection) { Connection = connection; }

        public SQLiteCommand(string commandText, SQLiteConnection connection) : this(commandText) { Connection = connection; }

        public SQLiteCommand(string commandText, SQLiteConnection connection, SQLiteTransaction transaction)
            : this(commandText, connection)
        {
            Transaction = transaction;
        }

        public override string CommandText { get { return inner.CommandText; } set { inner.CommandText = value; } }
        public override int CommandTimeout { get { return inner.CommandTimeout; } set { inner.CommandTimeout = value; } }
        public override CommandType CommandType { get { return inner.CommandType; } set { inner.CommandType = value; } }
        public override bool DesignTimeVisible { get { return inner.DesignTimeVisible; } set { inner.DesignTimeVisible = value; } }
        public override UpdateRowSource UpdatedRowSource { get { return inner.UpdatedRowSource; } set { inner.UpdatedRowSource = value; } }

        public new SQLiteConnection Connection
        {
            get { return connection; }
            set { connection = value; inner.Connection = value == null ? null : value.Inner; }
        }

        protected override DbConnection DbConnection
        {
            get { return Connection; }
            set { Connection = (SQLiteConnection)value; }
        }

        public new SQLiteTransaction Transaction
        {
            get { return transaction; }
            set { transaction = value; inner.Transaction = value == null ? null : value.Inner; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return Transaction; }
            set { Transaction = (SQLiteTransaction)value; }
        }

        public new SQLiteParameterCollection Parameters { get { return parameters; } }
        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }

        public new SQLiteParameter CreateParameter() { return new SQLiteParameter(); }
        protected override DbParameter CreateDbParameter() { return CreateParameter(); }

        public override void Cancel() { inner.Cancel(); }
        public override void Prepare() { inner.Prepare(); }

        public override int ExecuteNonQuery() { return SQLiteException.Run(() => Ready().ExecuteNonQuery()); }
        public override object ExecuteScalar() { return SQLiteException.Run(() => Ready().ExecuteScalar()); }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return SQLiteException.Run(() => Ready().ExecuteReader(behavior));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) inner.Dispose();
            base.Dispose(disposing);
        }

        private SqliteCommand Ready()
        {
            inner.Parameters.Clear();
            foreach (SQLiteParameter parameter in parameters)
                inner.Parameters.Add(parameter.ToMono());
            return inner;
        }
    }
}
