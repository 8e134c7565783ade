using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.Win.ZaoJia.Common.Helpers;
using Xunit;

namespace Common.Tests
{
    public class DBHelperTests : IDisposable
    {
        public class Material
        {
            public int ClID { get; set; }
            public string Clmc { get; set; }
            public string Dw { get; set; }
        }

        /// <summary>
        /// Each test gets a new class instance and so its own database file, which Dispose deletes.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
        private readonly DBHelper db;

        public DBHelperTests()
        {
            db = new DBHelper("", DBHelper.ProviderType.SQLite);
            db.ConnectionString = "Data Source=" + file + ";Version=3;Password=";
            db.OpenConn();
            db.ExecuteNonQuery("create table jd_cailiaok (ClID integer, Clmc text, Dw text)");
        }

        public void Dispose()
        {
            db.CloseConn();
            File.Delete(file);
        }

        [Fact]
        public void RunsParameterisedSqlOnTheFile()
        {
            // The name holds an apostrophe and non-ASCII text. It goes in as a bound parameter, so
            // it must come back unchanged without any quoting in the SQL.
            db.ExecuteNonQuery("insert into jd_cailiaok values (@id, @mc, @dw)",
                new SQLiteParameter("@id", 1), new SQLiteParameter("@mc", "水泥 O'Neil"), new SQLiteParameter("@dw", "t"));
            db.ExecuteNonQuery("insert into jd_cailiaok values (2, '砂', 'm3')");
            // Closing before reopening shows that both rows reached the file, not just the open
            // connection.
            db.CloseConn();

            var reopened = new DBHelper("Data Source=" + file, DBHelper.ProviderType.SQLite);
            reopened.OpenConn();
            List<Material> rows = reopened.ExecuteDataTable("select * from jd_cailiaok where Clmc = @mc",
                new SQLiteParameter("@mc", "水泥 O'Neil")).DatabTableToList<Material>();
            // The filter matches one row, but the table holds both inserts.
            Assert.Equal(2, reopened.ExecuteToInt("select count(*) from jd_cailiaok"));
            reopened.CloseConn();

            Material row = Assert.Single(rows);
            Assert.Equal(1, row.ClID);
            Assert.Equal("t", row.Dw);
        }

        [Fact]
        public void TransactionCommitsAllOrNothing()
        {
            db.Execute_Trans_SQLite(new List<string> { "insert into jd_cailiaok values (1, 'a', 't')", "insert into jd_cailiaok values (2, 'b', 't')" });
            // The batch fails on the missing table after its first insert has run. Row 3 must not
            // survive, so only IDs 1 and 2 remain.
            Assert.ThrowsAny<Exception>(() => db.Execute_Trans_SQLite(new List<string>
            {
                "insert into jd_cailiaok values (3, 'c', 't')",
                "insert into no_such_table values (4)"
            }));
            Assert.Equal(new[] { 1, 2 }, db.ExecuteDataTable("select ClID from jd_cailiaok order by ClID").DatabTableToList<Material>().Select(m => m.ClID));
        }

        [Fact]
        public void CallerTransactionRollsBack()
        {
            // The transaction belongs to the caller, so Execute_Trans_SQLite must not commit it.
            // Only then can the rollback leave the table empty.
            SQLiteTransaction transaction = db.connection_sqlite.BeginTransaction();
            db.Execute_Trans_SQLite(new List<string> { "insert into jd_cailiaok values (1, 'a', 't')" }, transaction);
            transaction.Rollback();
            Assert.Equal(0, db.ExecuteToInt("select count(*) from jd_cailiaok"));
        }
    }
}
