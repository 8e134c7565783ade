// Stand-in for System.Data.SQLite's SQLiteException: what the stand-in's calls throw where Mono.Data.Sqlite
// throws its SqliteException, so that the program's catch clauses see the type they name.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SQLite
{
    public sealed class SQLiteException : DbException
    {
        public SQLiteException(int errorCode, string message) : base(message, errorCode) { }

        private SQLiteException(SqliteException inner) : base(inner.Message, inner) { HResult = (int)inner.ErrorCode; }

        internal static T Run<T>(Func<T> call)
        {
            try { return call(); }
            catch (SqliteException e) { throw new SQLiteException(e); }
        }
    }
}
