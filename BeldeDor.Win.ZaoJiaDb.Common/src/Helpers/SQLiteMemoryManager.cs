/*
 * Holds one in-memory SQLite database and copies whole databases between it and database files
 * using SQLite's backup API. The constructor opens `_globalConnection`, which every
 * `BackupDatabase` overload, `Clone` and `Dispose` then work on. The string overloads of
 * `BackupDatabase` build a file connection, hand it to the connection overload and close it
 * afterwards; the flag picks the direction of the copy. `OpenSQLiteConnection` stands apart from
 * the shared connection: it swaps a caller's connection for a newly opened one. `Clone` makes a
 * new instance with its own empty memory database, then fills it by copying public fields and the
 * source database's pages.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Data;
using System.Collections;

namespace BeldeDor.Win.ZaoJiaDb.Common.Helpers
{
       #region 统一内存管理类
    /// <summary>
    /// 统一公用连接类
    /// </summary>
    [Serializable]
    public class SQLiteMemoryManager : ICloneable,IDisposable
    {
        /// <summary>
        /// Public so that `Clone`, which reads fields through `GetFields()`, sees it. The memory
        /// database belongs to this one connection alone, and its data lasts only while the
        /// connection stays open.
        /// </summary>
        public SQLiteConnection _globalConnection;
        /// <summary>
        /// 构造函数，打开内存数据库连接
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SQLiteMemoryManager()
        {
            // `:memory:` starts as an empty database visible only to this connection, so data gets
            // in only through `BackupDatabase` with `isFileToMemory` true, or through `Clone`.
            string iBConStr = @"Data Source=:memory:;Max Pool Size=3000;Pooling=True;";//字符串连接数据库
            _globalConnection = new SQLiteConnection(iBConStr);
            // Opened here so that `BackupDatabase` and `Clone` can use the connection without
            // checking its state first.
            _globalConnection.Open();
        }

        /// <summary>
        /// 打开一个SQLite数据连接
        /// </summary>
        /// <param name="fileName">要打开的进行连接的数据库文件路径。</param>
        /// <param name="filePassword">打开filePassword加密文件的密码，0,则不属于加密文件</param>        
        /// <param name="ODBConn">用于对返回的ODBConn进行连接的数据库</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SQLiteConnection OpenSQLiteConnection(string fileName, string filePassword, SQLiteConnection ODBConn)
        {
            try
            {
                // The caller's connection is closed and disposed before it is replaced, so the
                // caller must switch to the returned reference and drop the old one.
                if (ODBConn != null)
                {//判断是否已经连接
                    //关闭连接
                    ODBConn.Close();
                    ODBConn.Dispose();
                }
                string iBConStr = @"Data Source=" + fileName + @"; Max Pool Size=3000;Pooling=True;Password=" + filePassword ?? "";//字符串连接数据库
                ODBConn = new SQLiteConnection(iBConStr);

                // `Open` throws if the file cannot be opened, and the catch below turns that into
                // a null return.
                if (ODBConn.State != ConnectionState.Open) ODBConn.Open();

                return ODBConn;
            }
            catch
            {
                // Every exception, including one thrown while closing the old connection, ends
                // here. Callers must check for null, and the connection they passed in may already
                // be disposed.
                return null;
            }
        }


        /// <summary>
        /// 备份数据库
        /// </summary>
        /// <param name="dbFileConnectionString">数据库文件的连接字符串</param>
        /// <param name="isFileToMemory">如<c>isFileToMemory</c>
        /// 
        /// 为true
        /// 
        /// ，将文件数据导入内存；否则，反之</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void BackupDatabase(string dbFileConnectionString, bool isFileToMemory)
        {
            // The `using` disposes the file connection once the copy is done, so the file is
            // closed when the method returns.
            using (SQLiteConnection dbfileConnection = new SQLiteConnection(dbFileConnectionString))
            {
                BackupDatabase(dbfileConnection, isFileToMemory);
            }
        }

        /// <summary>
        /// 备份数据库
        /// </summary>
        /// <param name="dbPath">数据库路径</param>
        /// <param name="password">密码</param>
        /// <param name="isFileToMemory">如<c>isFileToMemory</c>
        /// 
        /// 为true
        /// 
        /// ，将文件数据导入内存；否则，反之</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void BackupDatabase(string dbPath, string password, bool isFileToMemory)
        {
            // Unlike the string built in `OpenSQLiteConnection`, this one sets no `Max Pool Size`.
            // It takes the path and password as given.
            string dbFileConnectionString = @"Data Source=" + dbPath + ";Pooling=True;Password=" + password;
            using (SQLiteConnection dbfileConnection = new SQLiteConnection(dbFileConnectionString))
            {
                BackupDatabase(dbfileConnection, isFileToMemory);
            }
        }

        /// <summary>
        /// 备份数据库
        /// </summary>
        /// <param name="dbfileConnection">数据库连接</param>
        /// <param name="isFileToMemory">如<c>isFileToMemory</c>
        /// 
        /// 为true
        /// 
        /// ，将文件数据导入内存；否则，反之</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void BackupDatabase(SQLiteConnection dbfileConnection, bool isFileToMemory)
        {
            // Only a `Closed` connection is opened here; a connection that is already open is used
            // as it is.
            if (dbfileConnection.State == ConnectionState.Closed)
            {
                dbfileConnection.Open();
            }
            if (isFileToMemory)
            {
                // Copies the file's `main` database over the memory connection's `main` database,
                // replacing what it held. Passing -1 pages copies every page in one step, null
                // gives no progress callback, and 0 sets no retry wait.
                dbfileConnection.BackupDatabase(_globalConnection, @"main", @"main", -1, null, 0);
            }
            else
            {
                // Copies the other way: the memory database overwrites the `main` database in the
                // file.
                _globalConnection.BackupDatabase(dbfileConnection, @"main", @"main", -1, null, 0);
            }
        }


        /// <summary>
        /// 析构函数，释放连接.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        ~SQLiteMemoryManager()
        {
            // The finalizer also passes true, so `_globalConnection` is disposed during
            // finalization as well.
            Dispose(true);
        }
        /// <summary>
        /// 实现IDisposable接口的Dispose()方法.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            Dispose(true);
            // Stops the finalizer from running a second dispose after an explicit `Dispose` call.
            GC.SuppressFinalize(this);
        }

        // Dispose(bool disposing) 执行实际的清理工作.  
        // 参数 disposing 为 true 时，释放连接。
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                // 这里针对托管资源(托管对象)的清理工作.
                if (_globalConnection != null)//检查连接实例是否存在
                {
                    // The field keeps its reference after disposal, so the manager must not be
                    // used again after `Dispose`.
                    _globalConnection.Dispose();//释放连接
                }
            }
        }

        /// <summary>
        /// 实现ICloneable接口的Clone()方法，用来对自身进行深度克隆
        /// </summary>
        /// <returns>一个当前对象的深层拷贝副本</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public object Clone()
        {
            object objClone;
            // Calls the public parameterless constructor, so the clone opens a fresh, empty memory
            // database of its own.
            objClone = System.Activator.CreateInstance(this.GetType());
            // The source and target fields come from the same runtime type. The loop below pairs
            // them by position through `index`.
            System.Reflection.FieldInfo[] finfoSource = objClone.GetType().GetFields();
            int index = 0;
            foreach (System.Reflection.FieldInfo finfoTemp in this.GetType().GetFields())
            {
                Type t = finfoTemp.FieldType.GetInterface("ICloneable", true);
                if (t != null)
                {
                    //是ICloneable类型，继续Clone
                    ICloneable valueTemp = (ICloneable)finfoTemp.GetValue(this);
                    SQLiteConnection connTarget = finfoSource[index].GetValue(objClone) as SQLiteConnection;
                    // For a connection field, the clone keeps the connection it already opened and
                    // gets a full page copy of the source database. After this, changing a table
                    // in one instance does not change the other.
                    if ((object)valueTemp is SQLiteConnection && connTarget != null)
                    {
                        //内存数据库连接，复制数据到新连接
                        ((SQLiteConnection)(object)valueTemp).BackupDatabase(connTarget, @"main", @"main", -1, null, 0);
                    }
                    else
                    {
                        // Any other cloneable field gets the result of its own `Clone`, not a
                        // shared reference.
                        finfoSource[index].SetValue(objClone, valueTemp.Clone());
                    }
                }
                else
                {
                    //值类型或引用类型
                    finfoSource[index].SetValue(objClone, finfoTemp.GetValue(this));
                }

                //Process eachObject in List<>、Array、IList<>、IEnumerable<> etc..
                Type ele = finfoTemp.FieldType.GetInterface("IEnumerable", true);
                // Enumerable fields get a second pass after the assignment above, which replaces
                // their cloneable elements one by one.
                if (ele != null)
                {
                    IEnumerable eleInstance;
                    eleInstance = (IEnumerable)finfoTemp.GetValue(this);

                    //list<>、IList<>
                    Type eleTargetList = finfoSource[index].FieldType.GetInterface("IList", true);
                    //Dictionary<>、IDictionary<>
                    Type eleTargetDic = finfoSource[index].FieldType.GetInterface("IDictionary", true);

                    int eleindex = 0;
                    if (eleTargetList != null)
                    {
                        // This is the collection already assigned to the clone above. Its elements
                        // are replaced by position using `eleindex`, and elements that are not
                        // cloneable stay as they were copied.
                        IList eleInsTarget = (IList)finfoSource[index].GetValue(objClone);

                        foreach (object eleValueTemp in eleInstance)
                        {
                            //同样的处理  
                            t = eleValueTemp.GetType().GetInterface("ICloneable", true);
                            if (t != null)
                            {
                                ICloneable valueTemp = (ICloneable)eleValueTemp;
                                eleInsTarget[eleindex] = valueTemp.Clone();
                            }
                            eleindex++;
                        }
                    }
                    else if (eleTargetDic != null)
                    {
                        IDictionary eleInsTarget = (IDictionary)finfoSource[index].GetValue(objClone);
                        eleindex = 0;
                        // Dictionary values are replaced by key, so `eleindex` only counts entries
                        // here.
                        foreach (DictionaryEntry eleValueTemp in eleInstance)
                        {
                            //同样的处理  
                            t = eleValueTemp.Value.GetType().GetInterface("ICloneable", true);
                            if (t != null)
                            {
                                ICloneable valueTemp = (ICloneable)eleValueTemp.Value;
                                eleInsTarget[eleValueTemp.Key] = valueTemp.Clone();
                            }
                            eleindex++;
                        }

                    }
                }

                // Moves forward together with the source field loop so that `finfoSource[index]`
                // stays paired with `finfoTemp`.
                index++;
            }
            // Returned as `object`, as `ICloneable` requires, so callers cast the result back to
            // `SQLiteMemoryManager`.
            return objClone;
        }

        
    }
    #endregion
}
