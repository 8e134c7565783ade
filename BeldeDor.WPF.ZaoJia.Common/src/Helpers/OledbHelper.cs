/*
 * Wraps ADO.NET access to Access-style database files through the ACE OLE DB provider, plus two
 * SQLite query methods. Each public query method builds a command and hands it to PrepareCommand
 * or PrepareSQLiteCommand. Those helpers open the connection if needed and attach the transaction
 * and parameters; the caller's method then runs the command and usually clears its parameters.
 * Callers pick an overload by what they hold: a connection string, an open connection or a
 * transaction. Instance fields keep the last command, adapter, DataSet and table, so each call
 * overwrites what the previous one left there. A synchronized Hashtable caches parameter arrays by
 * key.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using System.Data.SQLite;


namespace BeldeDor.WPF.ZaoJia.Common.Helpers
{
    [Serializable]
    public class OledbHelper
    {
        /// <summary>
        /// Every OLE DB method replaces this with a new command at its start, so it only ever holds
        /// the most recent one.
        /// </summary>
        private OleDbCommand _command;
        private OleDbDataAdapter _adapter;
        private DataSet _dataSet;
        /// <summary>
        /// Holds the table from the latest GetDataTable call of either provider; the same object is
        /// also returned to the caller.
        /// </summary>
        private DataTable dataTableOFMDB;
        /// <summary>
        /// Maps cache keys to parameter arrays; Hashtable.Synchronized wraps it so each single read
        /// or write takes a lock.
        /// </summary>
        private Hashtable parmCache;

        public OledbHelper()
        {
            parmCache = Hashtable.Synchronized(new Hashtable());
        }

        /// <summary>
        /// Closes and disposes the passed connection, then opens a new one on the given file with
        /// the ACE OLE DB 12.0 provider and database password. The parameter is passed by value, so
        /// the caller's variable still points at the closed connection; only the return value holds
        /// the new one. Any failure, such as a missing file or wrong password, yields null instead
        /// of an exception.
        /// </summary>
        public OleDbConnection OpenConnection(string fileName, string filePassword, OleDbConnection ODBConn)//此处连连接参数根据实际情况会发生改变
        {
            try
            {
                if (ODBConn != null)//对象不为null则先关闭数据库
                {
                    ODBConn.Close();
                    ODBConn.Dispose();
                }
                ODBConn = new OleDbConnection("Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + fileName + ";Jet OLEDB:Database Password=" + filePassword + "");
                // A freshly built connection starts closed, so this opens it on every successful
                // call.
                if (ODBConn.State != ConnectionState.Open)
                    ODBConn.Open();
                return ODBConn;
            }
            catch
            {
                return null;
            }
        }

        // 对数据库执行增删改操作，返回受影响的行数。
        public int ExecuteNonQuery(OleDbConnection connection, CommandType cmdType, string cmdText, params OleDbParameter[] commandParameters)
        {
            // Runs on the caller's connection without a transaction; PrepareCommand opens the
            // connection if it is closed and leaves it open afterwards.
            _command = new OleDbCommand();
            PrepareCommand(_command, connection, null, cmdType, cmdText, commandParameters);

            // Clearing detaches the parameters from this command, so the same OleDbParameter
            // objects can be added to another command; ADO.NET refuses a parameter that already
            // belongs to a collection.
            int val = _command.ExecuteNonQuery(); _command.Parameters.Clear();
            return val;
        }

        public int ExecuteNonQuery(OleDbTransaction trans, CommandType cmdType, string cmdText, params OleDbParameter[] commandParameters)
        {
            _command = new OleDbCommand();
            // The connection is taken from the transaction, and the command is enlisted in it, so
            // the change commits or rolls back with that transaction.
            PrepareCommand(_command, trans.Connection, trans, cmdType, cmdText, commandParameters);

            int val = _command.ExecuteNonQuery(); _command.Parameters.Clear();
            return val;
        }

        #region ExecuteReader
        // 对数据库执行查询操作，返回DataReader对象。
        // 使用抛出异常的方式来关闭数据连接
        public OleDbDataReader ExecuteReader(string connectionString, CommandType cmdType, string cmdText, params OleDbParameter[] commandParameters)
        {
            _command = new OleDbCommand();
            OleDbConnection conn = new OleDbConnection(connectionString);

            try
            {
                PrepareCommand(_command, conn, null, cmdType, cmdText, commandParameters);
                // CloseConnection ties the connection's life to the reader: the caller must close
                // the reader to release the connection this method opened.
                OleDbDataReader reader = _command.ExecuteReader(CommandBehavior.CloseConnection);
                _command.Parameters.Clear();
                return reader;
            }
            catch
            {
                // The connection is closed here only on failure, and the exception is rethrown
                // unchanged.
                conn.Close();
                throw;
            }
        }
        #endregion

        #region GetDataTable
        /// <summary>
        /// execute sql,return data table.
        /// </summary>
        /// <param name="connection">database connection object</param>
        /// <param name="SQLString"></param>
        /// <param name="cmdParms"></param>
        /// <returns></returns>
        public DataTable GetDataTable2(SQLiteConnection connection, string SQLString, params SQLiteParameter[] cmdParms)
        {
            // Always runs as plain SQL text on the given SQLite connection, which is opened if
            // needed and left open.
            SQLiteCommand cmd = new SQLiteCommand();
            PrepareSQLiteCommand(cmd, connection, null, SQLString, cmdParms);
            using (SQLiteDataAdapter da = new SQLiteDataAdapter(cmd))
            {
                DataSet ds = new DataSet();
                try
                {
                    // The result set lands in a table named "ds". Only the first table is
                    // returned, so a batch with several SELECTs yields only its first result.
                    da.Fill(ds, "ds");
                    cmd.Parameters.Clear();
                }
                catch (SQLiteException ex)
                {
                    // The replacement exception carries only the message text, not the SQLite
                    // exception itself.
                    throw new Exception(ex.Message);
                }
                // Tables[0] needs the statement to return a result set; if it returns none, the
                // DataSet has no tables and this index throws.
                dataTableOFMDB = ds.Tables[0];
                return dataTableOFMDB;
            }
        }
        /// <summary>
        /// execute sql,return data table.
        /// </summary>
        /// <param name="trans">database transaction object</param>
        /// <param name="SQLString"></param>
        /// <param name="cmdParms"></param>
        /// <returns></returns>
        public DataTable GetDataTable3(SQLiteTransaction trans, string SQLString, params SQLiteParameter[] cmdParms)
        {
            SQLiteCommand cmd = new SQLiteCommand();
            // Works like GetDataTable2, except the command uses the transaction's connection and
            // joins that transaction.
            PrepareSQLiteCommand(cmd, trans.Connection, trans, SQLString, cmdParms);
            using (SQLiteDataAdapter da = new SQLiteDataAdapter(cmd))
            {
                DataSet ds = new DataSet();
                try
                {
                    da.Fill(ds, "ds");
                    cmd.Parameters.Clear();
                }
                catch (SQLiteException ex)
                {
                    throw new Exception(ex.Message);
                }
                dataTableOFMDB = ds.Tables[0];
                return dataTableOFMDB;
            }
        }





        /// <summary>
        /// internal method for get data table from database.
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="connection"></param>
        /// <param name="trans"></param>
        /// <param name="sqlString"></param>
        /// <param name="cmdParms"></param>
        private void PrepareSQLiteCommand(SQLiteCommand cmd, SQLiteConnection connection, SQLiteTransaction trans, string sqlString, SQLiteParameter[] cmdParms)
        {
            // Opens the connection only when it is not already open and never closes it; closing
            // is left to the caller that owns the connection.
            if (connection.State != ConnectionState.Open)
                connection.Open();
            cmd.Connection = connection;
            cmd.CommandText = sqlString; //立即将T-SQL语句赋值给Command对象的CommandText属性。
            if (trans != null)
                cmd.Transaction = trans;//为命令指定当前事物。
            cmd.CommandType = CommandType.Text; //设置执行命令的类型 线直接执行T-SQL语句。
            if (cmdParms != null)
            {
                foreach (SQLiteParameter parm in cmdParms)
                    cmd.Parameters.Add(parm);
            }
        }
        #endregion









        // 用执行的数据库连接执行查询，返回DataSet、DataTable
        public DataTable GetDataTable(OleDbTransaction trans, CommandType cmdType, string cmdText, params OleDbParameter[] commandParameters)
        {
            // Unlike the non-query and scalar methods, nothing clears the parameters here, so the
            // passed OleDbParameter objects stay attached to _command after the fill.
            _command = new OleDbCommand();
            PrepareCommand(_command, trans.Connection, trans, cmdType, cmdText, commandParameters);
            _adapter = new OleDbDataAdapter(_command);
            _dataSet = new DataSet();
            // Fill runs on the already open connection and leaves it open; the adapter and DataSet
            // stay in the instance fields.
            _adapter.Fill(_dataSet);
            dataTableOFMDB = _dataSet.Tables[0];
            return dataTableOFMDB;
        }

        // 用已有的数据库连接执行查询，返回DataSet、DataTable
        public DataTable GetDataTable(OleDbConnection connection, CommandType cmdType, string cmdText, params OleDbParameter[] commandParameters)
        {
            _command = new OleDbCommand();
            PrepareCommand(_command, connection, null, cmdType, cmdText, commandParameters);
            _adapter = new OleDbDataAdapter(_command);
            _dataSet = new DataSet();
            _adapter.Fill(_dataSet);
            dataTableOFMDB = _dataSet.Tables[0];
            return dataTableOFMDB;
        }

        #region ExecuteScalar

        // 用执行的数据库连接执行查询，返回查询结果（object）
        public object ExecuteScalar(string connectionString, CommandType cmdType, string cmdText, params OleDbParameter[] commandParameters)
        {
            _command = new OleDbCommand();

            // The using block disposes the connection when the method returns, after the value has
            // been read; PrepareCommand opens it first.
            using (OleDbConnection connection = new OleDbConnection(connectionString))
            {
                PrepareCommand(_command, connection, null, cmdType, cmdText, commandParameters);
                // Returns the first column of the first row, or null when the query yields no
                // rows.
                object val = _command.ExecuteScalar();
                _command.Parameters.Clear();
                return val;
            }
        }
        // 用已有的数据库连接执行查询，返回查询结果（object）
        public object ExecuteScalar(OleDbConnection connection, CommandType cmdType, string cmdText, params OleDbParameter[] commandParameters)
        {
            _command = new OleDbCommand();

            PrepareCommand(_command, connection, null, cmdType, cmdText, commandParameters);
            object val = _command.ExecuteScalar();
            _command.Parameters.Clear();
            return val;
        }

        /// <summary>
        /// 用事务执行命令，返回第一个结果集的首行首列
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="cmdType"></param>
        /// <param name="cmdText"></param>
        /// <param name="commandParameters"></param>
        /// <returns></returns>
        public object ExecuteScalar(OleDbTransaction tran, CommandType cmdType, string cmdText, params OleDbParameter[] commandParameters)
        {
            _command = new OleDbCommand();

            PrepareCommand(_command, tran.Connection, tran, cmdType, cmdText, commandParameters);
            object val = _command.ExecuteScalar();
            _command.Parameters.Clear();
            return val;
        }

        #endregion ExecuteScalar

        /// <summary>
        /// Stores the caller's array itself, so later changes to those parameter objects show up in
        /// the cache; a repeated key replaces the earlier array.
        /// </summary>
        public void CacheParameters(string cacheKey, params OleDbParameter[] commandParameters)
        {
            parmCache[cacheKey] = commandParameters;
        }

        /// <summary>
        /// Returns null for an unknown key; otherwise it returns a new array of cloned parameters.
        /// The caller can then set values and add them to a command without touching the cached
        /// originals. For a cached array of three parameters, the caller gets three fresh copies.
        /// </summary>
        public OleDbParameter[] GetCachedParameters(string cacheKey)
        {
            OleDbParameter[] cachedParms = (OleDbParameter[])parmCache[cacheKey];

            if (cachedParms == null)
                return null;

            OleDbParameter[] clonedParms = new OleDbParameter[cachedParms.Length];
            for (int i = 0, j = cachedParms.Length; i < j; i++)
                clonedParms[i] = (OleDbParameter)((ICloneable)cachedParms[i]).Clone();

            return clonedParms;
        }

        /// <summary>
        /// Used by every OLE DB method: opens the connection if needed, then binds the text,
        /// optional transaction, command type and parameters. A null parameter array adds none.
        /// </summary>
        private void PrepareCommand(OleDbCommand cmd, OleDbConnection connection, OleDbTransaction OLET, CommandType type, string Sql, OleDbParameter[] paras)
        {
            if (connection.State != ConnectionState.Open)
                connection.Open();
            cmd.Connection = connection;
            cmd.CommandText = Sql;
            if (OLET != null)
                cmd.Transaction = OLET;
            cmd.CommandType = type;
            if (paras != null)
            {
                foreach (OleDbParameter parameter in paras)
                    cmd.Parameters.Add(parameter);
            }
        }

        /// <summary>
        /// 执行多条SQL语句，实现数据库事务。
        /// </summary>
        /// <param name="conn">SQL连接</param>
        /// <param name="SQLStringList">多条SQL语句</param>       
        public static string ExecuteSqlTran(OleDbConnection conn, ArrayList SQLStringList)
        {
            // Runs each statement of the list inside one transaction. The connection must already
            // be open, since BeginTransaction needs an open connection.
            OleDbCommand cmd = new OleDbCommand();
            cmd.Connection = conn;
            OleDbTransaction tx = conn.BeginTransaction();
            cmd.Transaction = tx;
            try
            {
                for (int n = 0; n < SQLStringList.Count; n++)
                {
                    string strsql = SQLStringList[n].ToString();
                    // Entries whose trimmed text is one character or shorter are skipped: for the
                    // list {"UPDATE A SET X=1", " ; ", "DELETE FROM B"}, only the first and third
                    // run.
                    if (strsql.Trim().Length > 1)
                    {
                        cmd.CommandText = strsql;
                        cmd.ExecuteNonQuery();
                    }
                }
                // Commit happens only after every non-skipped statement has succeeded.
                tx.Commit();
                return "";
            }
            catch (OleDbException)
            {
                // An OleDbException from any statement rolls back all earlier statements before
                // the exception is rethrown.
                tx.Rollback();
                throw;
            }
        }
    }

}
