// Stand-in for System.Data.SQLite's SQLiteParameter and SQLiteParameterCollection: plain parameter objects that
// SQLiteCommand hands on as Mono.Data.Sqlite SqliteParameters when it runs. A parameter whose DbType was never
// set is bound by the type of its value.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SQLite
{
    public sealed class SQLiteParameter : DbParameter
    {
        private DbType? dbType;

        public SQLiteParameter() { }

        public SQLiteParameter(string parameterName) { ParameterName = parameterName; }

        public SQLiteParameter(string parameterName, object value) : this(parameterName) { Value = value; }

        public SQLiteParameter(string parameterName, DbType dbType) : this(parameterName) { DbType = dbType; }

        public SQLiteParameter(DbType dbType) { DbType = dbType; }

        public SQLiteParameter(DbType dbType, object value) : this(dbType) { Value = value; }

        /// <summary>
        /// A DbType never set reads as String here even when Value holds a number or a date.
        /// System.Data.SQLite instead reports the type it derives from a non-null value.
        /// </summary>
        public override DbType DbType { get { return dbType ?? DbType.String; } set { dbType = value; } }
        public override void ResetDbType() { dbType = null; }
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
        public override object Value { get; set; }

        internal SqliteParameter ToMono()
        {
            var p = dbType.HasValue ? new SqliteParameter(ParameterName, dbType.Value) : new SqliteParameter(ParameterName);
            p.Value = Value;
            p.Direction = Direction;
            p.Size = Size;
            return p;
        }
    }

    public sealed class SQLiteParameterCollection : DbParameterCollection
    {
        private readonly List<SQLiteParameter> items = new List<SQLiteParameter>();

        public SQLiteParameter Add(SQLiteParameter parameter) { items.Add(parameter); return parameter; }
        public SQLiteParameter Add(string parameterName, DbType dbType) { return Add(new SQLiteParameter(parameterName, dbType)); }
        public SQLiteParameter AddWithValue(string parameterName, object value) { return Add(new SQLiteParameter(parameterName, value)); }
        public void AddRange(SQLiteParameter[] values) { items.AddRange(values); }

        public new SQLiteParameter this[int index] { get { return items[index]; } set { items[index] = value; } }
        public new SQLiteParameter this[string parameterName] { get { return items[IndexOf(parameterName)]; } set { items[IndexOf(parameterName)] = value; } }

        public override int Count { get { return items.Count; } }
        public override object SyncRoot { get { return ((ICollection)items).SyncRoot; } }
        public override int Add(object value) { items.Add((SQLiteParameter)value); return items.Count - 1; }
        public override void AddRange(Array values) { foreach (object value in values) Add(value); }
        public override void Clear() { items.Clear(); }
        public override bool Contains(object value) { return items.Contains(value as SQLiteParameter); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)items).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        public override int IndexOf(object value) { return items.IndexOf(value as SQLiteParameter); }
        public override int IndexOf(string parameterName) { return items.FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase)); }
        public override void Insert(int index, object value) { items.Insert(index, (SQLiteParameter)value); }
        public override void Remove(object value) { items.Remove((SQLiteParameter)value); }
        public override void RemoveAt(int index) { items.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { items.RemoveAt(IndexOf(parameterName)); }
        protected override DbParameter GetParameter(int index) { return items[index]; }
        protected override DbParameter GetParameter(string parameterName) { return this[parameterName]; }
        protected override void SetParameter(int index, DbParameter value) { items[index] = (SQLiteParameter)value; }
        protected override void SetParameter(string parameterName, DbParameter value) { this[parameterName] = (SQLiteParameter)value; }
    }
}
