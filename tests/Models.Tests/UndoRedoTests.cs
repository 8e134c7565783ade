using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using Xunit;

namespace Models.Tests
{
    // BeldeDor.WPF.ZaoJia.Models' UndoRedo (the same file builds the undo stacks of every model assembly). The program hands in
    // UndoRedo.m_fun, which puts a recorded state back on the edited row; here it puts back the name.
    public class UndoRedoTests
    {
        /// <summary>
        /// Undo puts back the name held in OldClone and Redo the one in NewClone; DoFlush does
        /// nothing.
        /// </summary>
        private sealed class PutBackName : Functions
        {
            public void DoFlush(UnReData obj, bool ba = true) { }
            public bool DoUnDo(UnReData data) { return Put(data, data.OldClone); }
            public bool DoReDo(UnReData data) { return Put(data, data.NewClone); }

            private static bool Put(UnReData data, object state)
            {
                ((ZaoJia_GC_Zhys)data.Proto).Mc = ((ZaoJia_GC_Zhys)state).Mc;
                return true;
            }
        }

        private static ZaoJia_Property UnitWithRow(out ZaoJia_GC_Zhys row)
        {
            var unit = new ZaoJia_Property { Lb = 3, dwgc_data = new Dwgc_Data() };
            row = new ZaoJia_GC_Zhys { Bh = "010101002001", Mc = "挖一般土方" };
            unit.dwgc_data.gZhys.gDicFbfx.Add(row);
            return unit;
        }

        private static void Rename(ZaoJia_Property unit, ZaoJia_GC_Zhys row, string name)
        {
            // The command is built before the change so it holds the old state. SaveNewState after
            // the change takes the new one.
            var cmd = new UndoRedoData(row, Operate.Change, unit);
            row.Mc = name;
            cmd.SaveNewState();
            unit.ur.InsertInUnDoRedo(cmd, "修改名称", name);
        }

        [Fact]
        public void A_change_is_undone_and_redone()
        {
            // m_fun is static and shared by every unit, so each test that undoes sets it first.
            UndoRedo.m_fun = new PutBackName();
            var unit = UnitWithRow(out var row);

            Rename(unit, row, "挖沟槽土方");
            unit.ur.Undo(1);
            Assert.Equal("挖一般土方", row.Mc);
            unit.ur.Redo(1);
            Assert.Equal("挖沟槽土方", row.Mc);
            // Undo and redo add nothing to OpHistory; only the rename is listed.
            Assert.Single(unit.OpHistory);
        }

        [Fact]
        public void Undo_goes_back_through_the_changes_newest_first_and_a_new_change_drops_the_redo()
        {
            UndoRedo.m_fun = new PutBackName();
            var unit = UnitWithRow(out var row);

            Rename(unit, row, "B");
            Rename(unit, row, "C");
            unit.ur.Undo(1);
            Assert.Equal("B", row.Mc);
            // Asking for 5 with one step left stops at the first state.
            unit.ur.Undo(5);
            Assert.Equal("挖一般土方", row.Mc);

            Rename(unit, row, "D");
            // The new change cleared the redo steps, so Redo leaves D.
            unit.ur.Redo(1);
            Assert.Equal("D", row.Mc);
        }

        [Fact]
        public void A_command_without_changes_is_not_recorded()
        {
            var unit = UnitWithRow(out var row);

            // A command with no row and no new state is refused, and null comes back.
            Assert.Null(unit.ur.InsertInUnDoRedo(new UndoRedoData(null, Operate.Change, unit), "空", ""));
        }

        [Fact]
        public void A_change_of_the_first_fee_programme_entry_is_recorded()
        {
            // Qfid 1 makes this the first fee programme entry.
            var unit = new ZaoJia_Property { Lb = 3, dwgc_data = new Dwgc_Data() };
            var entry = new ZaoJia_GC_JjcxList { Qfid = 1, Mc = "建筑工程" };
            unit.dwgc_data.gJjcx.gJjcxList.Add(entry);

            var cmd = new UndoRedoData(entry, Operate.Change, unit);
            entry.Mc = "装饰工程";
            cmd.SaveNewState();

            Assert.NotNull(unit.ur.InsertInUnDoRedo(cmd, "修改名称", entry.Mc));
            Assert.Single(unit.OpHistory);
        }

        [Fact]
        public void A_change_of_a_row_outside_the_unit_lists_is_recorded()
        {
            var unit = UnitWithRow(out _);
            var row = new ZaoJia_GC_Zhys { Bh = "010101003001", Mc = "挖沟槽土方" };

            var cmd = new UndoRedoData(row, Operate.Change, unit);

            // The row is counted even though it is not in the unit's gDicFbfx.
            Assert.Equal(1, cmd.GetCount());
        }
    }
}
