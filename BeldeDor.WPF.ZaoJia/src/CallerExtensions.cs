using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;

namespace BeldeDor.WPF.ZaoJia
{
    /// <summary>
    /// Methods the program calls as extensions of strings, model rows and collections that stand nowhere in that form,
    /// written from their callers: each hands on to the program's own helper where one does the work.
    /// </summary>
    public static class CallerExtensions
    {
        /// <summary>Whether the bill line is a small bill (GcDataInitial.IsLittleQd).</summary>
        public static bool IsLittleQd(this CostItem3 zhys, bool IsCheckDe = false) => GcDataInitial.IsLittleQd(zhys, IsCheckDe);

        /// <summary>A main-material line (IsZycl), whose content need not be worked out from its parent.</summary>
        public static bool IsLiaoNotCalZysMX(this CostItem3 zhys) => zhys.IsZycl;

        /// <summary>Whether the line holds a resource of one of these material kinds (Cllx).</summary>
        public static bool HyJgRcj(this CostItem3 zhys, List<string> kinds) => zhys.ListRcj.Any(r => kinds.Contains(r.Cllx));

        /// <summary>A summary row is shown when it has a quantity.</summary>
        public static bool CanShow(this ZaoJia_GC_RcjHz rcjHz) => rcjHz.Sl != 0;

        /// <summary>An equipment-fee (设备费) material: its name says equipment.</summary>
        public static bool IsSbf(this ZaoJia_GC_Clysj clysj) => clysj.Mc != null && clysj.Mc.Contains("设备");

        /// <summary>No text: null or empty.</summary>
        public static bool IsHandNullOrEmpty(this string text) => string.IsNullOrEmpty(text);

        /// <summary>No text: null, empty or blanks only.</summary>
        public static bool IsFullEmpty(this string text) => string.IsNullOrWhiteSpace(text);

        public static bool IsNotWhiteSpace(this string text) => !string.IsNullOrWhiteSpace(text);

        /// <summary>The number the text holds, 0 when it holds none.</summary>
        public static decimal ParseToDecimalWithZero(this string text) => text.StringToDecimal();

        /// <summary>How many leading characters of a code to compare: the length asked for, at most the code's own.</summary>
        public static int GetCodeOffset(this string code, int length) => Math.Min(length, code?.Length ?? 0);

        /// <summary>Whether two purchase units are the same unit (blanks and case aside).</summary>
        public static bool IsSameCgdw(this string cgdw, string other) =>
            string.Equals((cgdw ?? "").Trim(), (other ?? "").Trim(), StringComparison.OrdinalIgnoreCase);

        /// <summary>Records a row in the undo data before it is changed (the row's state is kept for Undo).</summary>
        public static void AddData(this UndoRedoData undoRedo, object row) => undoRedo.AddData(row, Operate.Change);

        /// <summary>Copies the values of one row onto another row of its type (EntityHelper.DeepCopyObject).</summary>
        public static void DeepCopyObject<T>(this T source, T target) => EntityHelper.DeepCopyObject(source, target);

        /// <summary>The title of the chapter a quota stands in: its chapter code (GetDeZyhFromDek) looked up in the quota tree.</summary>
        public static string GetDeZj(this IDekData dek, string DekID, string strDebh)
        {
            if (string.IsNullOrEmpty(DekID)) return "";
            string zjh = dek.GetDeZyhFromDek(DekID, strDebh);
            if (string.IsNullOrEmpty(zjh)) return "";
            ZaoJia_De_Detree detree = dek.GetDeTree(DekID).FirstOrDefault(h => h.Zjh == zjh);
            return detree == null ? "" : detree.ZjMc;
        }

        /// <summary>Inserts rows at a position, in their order.</summary>
        public static void InsertRange<T>(this ObservableCollection<T> list, int index, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                list.Insert(index++, item);
            }
        }
    }
}
