/*
 * Keeps one SQLite database that exists only in memory, opened in the constructor and held in
 * _globalConnection for the object's life. Data moves between it and a file database through
 * SQLite's online backup, in either direction, and each copy replaces the target's main database
 * as a whole. Anything not backed up to a file is lost once Dispose or the finalizer disposes the
 * connection. Clone builds a new instance and copies public fields by reflection, filling
 * connection fields by backup instead of sharing them.
 */
using System;
using System.Data.SQLite;
using System.Data;
using System.Collections;
using System.Collections.Generic;

namespace BeldeDor.WPF.ZaoJia.Common.Helpers
{
    /// <summary>
    /// sqlite内存数据库管理类
    /// </summary>
    [Serializable]
    public class SQLiteMemoryManager : IDisposable, ICloneable
    {
        /// <summary>
        /// SQLite keeps a ':memory:' database only while its connection stays open, so closing this
        /// field discards the data. Because it is a public field, Clone can reach it through
        /// GetFields.
        /// </summary>
        public SQLiteConnection _globalConnection;

        /// <summary>
        /// 初始化内存库。
        /// </summary>
        public SQLiteMemoryManager()
        {
            //初始化
            string targetConnectionString = "Data Source=:memory:;";
            _globalConnection = new SQLiteConnection(targetConnectionString);
            _globalConnection.Open();
        }

        /// <summary>
        /// 从文件打开一个数据库连接
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="filePassword"></param>
        /// <param name="ODBConn"></param>
        /// <returns></returns>
        public SQLiteConnection OpenSQLiteConnection(string fileName, string filePassword, SQLiteConnection ODBConn)
        {
            // Any failure, such as a path that cannot be opened, yields null instead of an
            // exception.
            try
            {
                // The parameter is passed by value, so the caller's variable still points at the
                // connection disposed here; only the returned connection is usable.
                if (ODBConn != null)
                {
                    ODBConn.Close();
                    ODBConn.Dispose();
                }
                string odbstring = "Data Source=" + fileName + ";Password=" + filePassword ?? "";
                ODBConn = new SQLiteConnection(odbstring);
                if (ODBConn.State != ConnectionState.Open)
                { ODBConn.Open(); }
                return ODBConn;
            }
            catch
            {
                //nothing to do
                return null;
            }
        }

        /// <summary>
        /// 将指定文件位置的数据库备份到内存，或者将内存库备份到目标文件
        /// </summary>
        /// <param name="dbFileConnectionString">数据库文件连接字符串</param>
        /// <param name="isFileToMemory">是否采用 文件数据库-》内存数据库，否则相反</param>
        public void BackupDatabase(String dbFileConnectionString, Boolean isFileToMemory)
        {
            // The connection made here is disposed as soon as the copy finishes.
            using (var fileConnection = new SQLiteConnection(dbFileConnectionString))
            {
                BackupDatabase(fileConnection, isFileToMemory);
            }
        }

        /// <summary>
        /// 使用指定文件位置的数据库备份内存数据库，或者将内存库备份到目标文件
        /// </summary>        
        /// <param name="dbPath">文件位置</param>
        /// <param name="password">数据库文件访问密码</param>
        /// <param name="isFileToMemory">是否采用 文件数据库-》内存数据库，否则相反</param>
        public void BackupDatabase(String dbPath, String password, Boolean isFileToMemory)
        {
            var connectionString = "Data Source=" + dbPath + ";Password=" + password;
            using (var dBConnection = new SQLiteConnection(connectionString))
            {
                BackupDatabase(dBConnection, isFileToMemory);
            }
        }

        /// <summary>
        /// 使用指定数据库连接备份内存数据库，或者将内存库备份到目标文件
        /// </summary>
        /// <param name="dbfileConnection">数据库文件连接 对象zaojiaDBConnection</param>
        /// <param name="isFileToMemory">是否采用 文件数据库-》内存数据库，否则相反</param>
        public void BackupDatabase(SQLiteConnection dbfileConnection, Boolean isFileToMemory)
        {
            // A closed connection is opened here but left open afterwards, so disposing it stays
            // with whoever created it.
            if (dbfileConnection.State == ConnectionState.Closed)
            {
                dbfileConnection.Open();
            }
            if (isFileToMemory)
            {
                // Copies all pages (-1) of the file's main database onto the in-memory one in a
                // single step, with no progress callback and no retry wait; earlier in-memory
                // contents are replaced, not merged.
                dbfileConnection.BackupDatabase(_globalConnection, "main", "main", -1, null, 0);
            }
            else
            {
                _globalConnection.BackupDatabase(dbfileConnection, "main", "main", -1, null, 0);
            }
        }

        ~SQLiteMemoryManager()
        {
            Dispose(true);
        }

        public void Dispose()
        {
            Dispose(true);
            // Dispose has already run, so the finalizer is skipped.
            GC.SuppressFinalize(this);
        }
        protected void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                // The finalizer still runs for an object whose constructor threw before this field
                // was set, so null must be tolerated.
                if (this._globalConnection != null)
                {
                    this._globalConnection.Dispose();
                }
            }
        }
        /// <summary>
        /// 克隆
        /// 该方法只能进行浅复制，因为System.Data.SQLiteSQLiteConnection 不支持序列化。
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Each copy builds a new instance, which opens a fresh in-memory connection. The field
            // copy below then backs up the source's database into that connection, so the copy
            // holds its own database with the same data.
            Object obj = System.Activator.CreateInstance(GetType());
            // cnt pairs each field of this object with the entry at the same position in the
            // copy's list; both lists come from the same runtime type.
            System.Reflection.FieldInfo[] objFieldInfos = obj.GetType().GetFields();  //通过反射获取字段   
            int cnt = 0;
            foreach (System.Reflection.FieldInfo field in GetType().GetFields())
            {
                Type cloneType = field.FieldType.GetInterface("System.ICloneable", true);
                if (cloneType != null)
                {
                    ICloneable clone = (ICloneable)field.GetValue(this);
                    SQLiteConnection sourceConnection = (object)clone as SQLiteConnection;
                    SQLiteConnection targetConnection = objFieldInfos[cnt].GetValue(obj) as SQLiteConnection;
                    if (sourceConnection != null && targetConnection != null)
                    {
                        sourceConnection.BackupDatabase(targetConnection, "main", "main", -1, null, 0);
                    }
                    else
                    {
                        objFieldInfos[cnt].SetValue(obj, clone.Clone());
                    }
                }
                else
                {
                    // Non-cloneable fields are assigned directly: value types are copied, and
                    // reference types end up shared by both objects.
                    objFieldInfos[cnt].SetValue(obj, field.GetValue(this));
                }

                // A second pass handles IEnumerable fields. A string field passes this test but is
                // neither IList nor IDictionary, so only the assignment above applies to it. This
                // class's only public field is _globalConnection, so the pass matters only for
                // public fields a derived type adds.
                Type cloneListType = field.FieldType.GetInterface("System.Collections.IEnumerable", true);
                if (cloneListType != null)
                {
                    IEnumerable listValue = (IEnumerable)field.GetValue(this);
                    Type cloneList_ListType = objFieldInfos[cnt].FieldType.GetInterface("System.Collections.IList", true);
                    Type cloneList_DictionaryType = objFieldInfos[cnt].FieldType.GetInterface("System.Collections.IDictionary", true);
                    int index = 0;
                    if (cloneList_ListType != null)
                    {
                        // Cloneable items are written by position into the list the copy's field
                        // already holds; other items keep what is there.
                        IList listClone = (IList)objFieldInfos[cnt].GetValue(obj);
                        foreach (Object item in listValue)
                        {
                            cloneType = item.GetType().GetInterface("System.ICloneable", true);
                            if (cloneType != null)
                            {
                                ICloneable clone = (ICloneable)item;
                                listClone[index] = clone.Clone();
                            }
                            index++;
                        }
                    }
                    else if (cloneList_DictionaryType != null)
                    {
                        // Dictionary values are cloned and stored by key; keys are not cloned.
                        IDictionary dictionaryClone = (IDictionary)objFieldInfos[cnt].GetValue(obj);
                        index = 0;
                        foreach (DictionaryEntry entry in listValue)
                        {
                            cloneType = entry.Value.GetType().GetInterface("System.ICloneable", true);
                            if (cloneType != null)
                            {
                                ICloneable clone = (ICloneable)entry.Value;
                                dictionaryClone[entry.Key] = clone.Clone();
                            }
                            index++;
                        }
                    }
                }
                cnt++;
            }
            return obj;
        }
    }
}
