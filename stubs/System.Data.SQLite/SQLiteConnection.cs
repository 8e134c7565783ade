// Stand-in for System.Data.SQLite's SQLiteConnection: hands the work on to Mono.Data.Sqlite's SqliteConnection.
// The connection string goes on without Password= (the system's libsqlite3 has no encryption, so the database
// is opened and written unencrypted) and with '\' in the Data Source turned into '/' (the path reaches native
// code, which MONO_IOMAP does not map). BackupDatabase copies pages with SQLite's own backup functions.
using System.Data.Common;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Mono.Data.Sqlite;

namespace System.Data.SQLite
{
    public delegate bool SQLiteBackupCallback(SQLiteConnection source, string sourceName, SQLiteConnection destination,
        string destinationName, int pages, int remainingPages, int totalPages, bool retry);

    public sealed class SQLiteConnection : DbConnection
    {
        internal readonly SqliteConnection Inner = new SqliteConnection();
        private string connectionString = "";

        public SQLiteConnection() { }

        public SQLiteConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return connectionString; }
            set
            {
                connectionString = value ?? "";
                var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
                builder.Remove("Password");
                object source;
                if (builder.TryGetValue("Data Source", out source))
                    builder["Data Source"] = source.ToString().Replace('\\', '/');
                Inner.ConnectionString = builder.ConnectionString;
            }
        }

        public override string Database { get { return Inner.Database; } }
        public override string DataSource { get { return Inner.DataSource; } }
        public override string ServerVersion { get { return Inner.ServerVersion; } }
        public override ConnectionState State { get { return Inner.State; } }

        public override void ChangeDatabase(string databaseName) { Inner.ChangeDatabase(databaseName); }
        public override void Open() { SQLiteException.Run(() => { Inner.Open(); return 0; }); }
        public override void Close() { Inner.Close(); }

        public new SQLiteTransaction BeginTransaction()
        {
            return new SQLiteTransaction(this, SQLiteException.Run(() => Inner.BeginTransaction()));
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return new SQLiteTransaction(this, SQLiteException.Run(() => Inner.BeginTransaction(isolationLevel)));
        }

        public new SQLiteCommand CreateCommand() { return new SQLiteCommand(this); }
        protected override DbCommand CreateDbCommand() { return CreateCommand(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>Copies database sourceName of this connection onto destinationName of destination, pages at
        /// a time (-1: all), replacing what it held. A busy database is retried after retryMilliseconds.</summary>
        public void BackupDatabase(SQLiteConnection destination, string destinationName, string sourceName, int pages,
            SQLiteBackupCallback callback, int retryMilliseconds)
        {
            // A null destination fails here with a NullReferenceException. System.Data.SQLite
            // throws ArgumentNullException for it.
            if (State != ConnectionState.Open || destination.State != ConnectionState.Open)
                throw new InvalidOperationException("Both connections must be open.");
            IntPtr target = Handle(destination.Inner), backup = sqlite3_backup_init(target, Utf8(destinationName), Handle(Inner), Utf8(sourceName));
            if (backup == IntPtr.Zero)
                throw new SQLiteException(sqlite3_errcode(target), Marshal.PtrToStringAnsi(sqlite3_errmsg(target)));
            int rc;
            do
            {
                rc = sqlite3_backup_step(backup, pages);
                bool retry = (rc == Busy || rc == Locked) && retryMilliseconds >= 0;
                if (callback != null && !callback(this, sourceName, destination, destinationName, pages,
                        sqlite3_backup_remaining(backup), sqlite3_backup_pagecount(backup), retry))
                    break;
                if (retry) Thread.Sleep(retryMilliseconds);
                else if (rc != Ok) break;
            } while (true);
            rc = sqlite3_backup_finish(backup);
            if (rc != Ok)
                throw new SQLiteException(rc, Marshal.PtrToStringAnsi(sqlite3_errmsg(target)));
        }

        private const int Ok = 0, Busy = 5, Locked = 6;

        // The sqlite3* that Mono.Data.Sqlite keeps: SqliteConnection._sql (SQLite3) ._sql (a CriticalHandle).
        private static IntPtr Handle(SqliteConnection connection)
        {
            const BindingFlags Flags = BindingFlags.NonPublic | BindingFlags.Instance;
            object sql = typeof(SqliteConnection).GetField("_sql", Flags).GetValue(connection);
            var handle = (CriticalHandle)sql.GetType().GetField("_sql", Flags).GetValue(sql);
            return (IntPtr)typeof(CriticalHandle).GetField("handle", Flags).GetValue(handle);
        }

        private static byte[] Utf8(string s) { return Encoding.UTF8.GetBytes(s + "\0"); }

        [DllImport("sqlite3")] private static extern IntPtr sqlite3_backup_init(IntPtr destination, byte[] destinationName, IntPtr source, byte[] sourceName);
        [DllImport("sqlite3")] private static extern int sqlite3_backup_step(IntPtr backup, int pages);
        [DllImport("sqlite3")] private static extern int sqlite3_backup_remaining(IntPtr backup);
        [DllImport("sqlite3")] private static extern int sqlite3_backup_pagecount(IntPtr backup);
        [DllImport("sqlite3")] private static extern int sqlite3_backup_finish(IntPtr backup);
        [DllImport("sqlite3")] private static extern int sqlite3_errcode(IntPtr db);
        [DllImport("sqlite3")] private static extern IntPtr sqlite3_errmsg(IntPtr db);
    }
}
