// Stand-in for System.Data.SQLite's SQLiteTransaction: hands the work on to Mono.Data.Sqlite's SqliteTransaction.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SQLite
{
    public sealed class SQLiteTransaction : DbTransaction
    {
        internal readonly SqliteTransaction Inner;
        private readonly SQLiteConnection connection;

        internal SQLiteTransaction(SQLiteConnection connection, SqliteTransaction inner)
        {
            this.connection = connection;
            Inner = inner;
        }

        /// <summary>
        /// This keeps giving the connection after Commit or Rollback. System.Data.SQLite gives null
        /// once the transaction has ended.
        /// </summary>
        public new SQLiteConnection Connection { get { return connection; } }
        protected override DbConnection DbConnection { get { return connection; } }
        public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }

        public override void Commit() { SQLiteException.Run(() => { Inner.Commit(); return 0; }); }
        public override void Rollback() { SQLiteException.Run(() => { Inner.Rollback(); return 0; }); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
