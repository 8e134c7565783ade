/*
 * Reads the rate book database through the DbEntrance singleton and checks each lookup's rows and
 * numbers against the data shipped with the tests. The lookups covered are quota, resource line,
 * mix, template, large machine and bill library. Each lookup takes a book id such as "01", which
 * the constructor registers as the only book before every test. One test only watches the change
 * notifications of a ResourceUsage line. The last test registers an empty book file and uses
 * ClosingMessages to close, and collect, the message box its failed read shows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using Xunit;

namespace Models.Tests
{
    // The models of the WPF program as the WinForms side builds them (assembly BeldeDor.WPF.ZaoJia.Models).
    public class RateBookTests
    {
        // A bill feature as the WPF program's feature dialog reads it.
        private class Feature
        {
            /// <summary>
            /// The test uses Tzmsid as the row's ID when it deletes the row it inserted.
            /// </summary>
            public int Tzmsid { get; set; }
            public string XmtzMs { get; set; }
        }

        public RateBookTests()
        {
            // xUnit builds a new instance for every test, so this list is reset each time,
            // dropping any book a previous test added (such as "09").
            GlobalZaoJia.gSet.DeData.DeList = new List<DeList> { new DeList { DekId = "01", DeFilePath = "01.db", Isxz = true } };
        }

        [Fact]
        public void A_quota_is_found_by_its_code_in_the_shipped_rate_book()
        {
            // Assert.Single fails unless exactly one quota of book "01" has code "1-1"; the values
            // below are those of the shipped 01.db.
            var quota = Assert.Single(DbEntrance.getInstance().DwgjFromDebh("01", "1-1"));

            Assert.Equal("人工挖一般土方 一类土", quota.Demc);
            Assert.Equal(3.45m, quota.DeDj);
            Assert.Equal("m3", quota.Dw);
            Assert.Equal("01", quota.Zjh);
            Assert.Equal(1, quota.Zhxs);
        }

        [Fact]
        public void An_inserted_quota_brings_its_labour_material_and_machine_lines()
        {
            var lines = DbEntrance.getInstance().GetDezc("01", "4-1", 1, 1);

            // The lines come in the order labour, material, machine, which the RcjLb values 1, 2,
            // 3 below confirm.
            Assert.Equal(new[] { "00010101", "80010104", "99050503" }, lines.Select(l => l.Bh));
            Assert.Equal(new[] { 1, 2, 3 }, lines.Select(l => l.RcjLb));
            Assert.Equal(new[] { 1.2m, 0.242m, 0.048m }, lines.Select(l => l.Sl));
            Assert.Equal(239.65m, lines[1].Dej);
        }

        [Fact]
        public void A_material_quota_line_tells_its_grid_of_a_new_code_and_name()
        {
            var line = new ResourceUsage();
            var told = new List<string>();
            // Each notification appends its property name, so the list keeps the order in which
            // the setters raised them.
            line.PropertyChanged += (s, e) => told.Add(e.PropertyName);

            line.Bh = "04010611";
            line.Mc = "水泥";

            // Exactly two entries: each setter raised once, in the order of the assignments.
            Assert.Equal(new[] { "Bh", "Mc" }, told);
        }

        [Fact]
        public void A_mix_entered_by_its_code_brings_its_components()
        {
            var db = DbEntrance.getInstance();
            var lines = db.GetRcjDezc("01", "80010104", 1);

            Assert.Equal("水泥砂浆 1:3", Assert.Single(db.GetRcjZm("01", "80010104")).Mc);
            Assert.Equal(new[] { "80010104", "04010611", "04030107" }, lines.Select(l => l.Bh));
            // The mix line comes first with RcjID_pb -1, and both components point back to it
            // through its RcjID.
            Assert.Equal(new[] { -1, lines[0].RcjID, lines[0].RcjID }, lines.Select(l => l.RcjID_pb));
            // The mix line itself carries quantity 0; only its components have amounts.
            Assert.Equal(new[] { 0m, 408m, 1.631m }, lines.Select(l => l.Sl));
        }

        [Fact]
        public void A_quota_lists_its_template_quotas_and_a_machine_its_large_machine_entry()
        {
            var template = Assert.Single(DbEntrance.getInstance().GetMbGj("01", "4-1", 4));
            var entry = Assert.Single(DbEntrance.getInstance().FindDxjx("01", "99050503"));

            Assert.Equal("1-1", template.Debh);
            Assert.Equal("场外运输及安拆费", entry.Jxmc);
        }

        [Fact]
        public void The_database_dialogs_read_and_write_their_tables()
        {
            var db = DbEntrance.getInstance();
            db.SetQdSqlExcute("Qd", "insert into Qd(Qdbh,XmTz,XmtzMS,b1) values ('010101002','特征','内容','修改')");
            var added = db.GetXmtzms<Feature>("Qd", "010101002", "").Last();
            // Deleting by the new row's ID leaves the Qd table as it was shipped for the other
            // tests.
            db.SetQdSqlExcute("Qd", "delete from Qd where ID =" + added.Tzmsid);

            Assert.Equal("内容", added.XmtzMs);
            // ClMx("01") returns three material rows and JxMx one machine row.
            Assert.Equal(3, db.ClMx("01").Count);
            Assert.Single(db.JxMx("01"));
            // Both statements run in one call, which must report success by returning true.
            Assert.True(db.SetSqlExecute_Trans("01", new List<string> { "delete from ZaoJia_De_CLMCDYB",
                "insert into ZaoJia_De_CLMCDYB(bm,mc,dw,dj) values('04010611','水泥 32.5级','kg',0.31)" }));
        }

        [Fact]
        public void A_bill_item_is_found_in_the_list_library()
        {
            var item = Assert.Single(DbEntrance.getInstance().GetQdArea("13", 0, "010101002"));

            Assert.Equal("挖一般土方", item.Xmmc);
            Assert.Equal(5, item.Fbcch);
            Assert.Equal("13", item.QdGf);
        }

        [Fact]
        public void An_unknown_quota_code_gives_an_empty_list()
        {
            // An unknown code yields an empty list rather than null or an exception.
            Assert.Empty(DbEntrance.getInstance().DwgjFromDebh("01", "99-99"));
        }

        [Fact]
        public void A_rate_book_that_fails_to_load_leaves_the_quotas_of_the_book_read_before()
        {
            var db = DbEntrance.getInstance();
            // Counted before the broken book is registered, so it reflects book "01" alone.
            int quotas = db.GetAllDwgj("01").Count;
            // A book file without the rate book's tables: reading its quotas throws.
            string broken = Path.Combine(DirHelper.DataDir, "Dek", "09.db");
            File.WriteAllBytes(broken, new byte[0]);
            GlobalZaoJia.gSet.DeData.DeList.Add(new DeList { DekId = "09", DeFilePath = "09.db" });
            try
            {
                // Reading book "09" shows one box titled "错误" and then returns an empty list;
                // ClosingMessages closes that box so the call can return.
                Assert.Equal(new[] { "错误" }, ClosingMessages(() => Assert.Empty(db.GetAllDwgj("09"))));
                Assert.NotEqual(0, quotas);
                // The same count as before shows the failed read left book "01"'s quotas
                // untouched.
                Assert.Equal(quotas, db.GetAllDwgj("01").Count);
            }
            finally
            {
                // Runs even when an assert fails; the constructor of the next test drops the "09"
                // entry from the list.
                File.Delete(broken);
            }
        }

        // Runs the call, closing each message box it shows; gives their titles.
        private static List<string> ClosingMessages(Action call)
        {
            var titles = new List<string>();
            // A WinForms timer ticks through the message loop, which keeps running inside a modal
            // box, so its handler can reach the box while call() is still blocked.
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        titles.Add(box.Text);
                        // Setting DialogResult on a modal form ends its ShowDialog, which lets
                        // call() continue.
                        box.DialogResult = DialogResult.OK;
                    }
                };
                timer.Start();
                call();
            }
            return titles;
        }
    }
}
