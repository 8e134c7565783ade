// Stand-in for System.Data.SQLite's SQLiteDataAdapter: the framework's DbDataAdapter over the stand-in's commands.
using System.Data.Common;

namespace System.Data.SQLite
{
    public sealed class SQLiteDataAdapter : DbDataAdapter
    {
        public SQLiteDataAdapter(SQLiteCommand command) { SelectCommand = command; }

        public SQLiteDataAdapter(string commandText, SQLiteConnection connection)
            : this(new SQLiteCommand(commandText, connection)) { }

        public new SQLiteCommand SelectCommand
        {
            get { return (SQLiteCommand)base.SelectCommand; }
            set { base.SelectCommand = value; }
        }
    }
}
