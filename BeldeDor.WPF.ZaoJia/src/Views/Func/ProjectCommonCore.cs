/*
 * Holds process-wide static state: a Jjff string and four lists shared by every caller, one per
 * item type, that live for the whole process.
 */
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Collections.Generic;

namespace BeldeDor.WPF.ZaoJia.Views.Func
{
    public class ProjectCommonCore
    {
        /// <summary>
        /// For an enum, GetHashCode returns its underlying integer, so Jjff holds JJFF_FJTZ's
        /// number as text.
        /// </summary>
        public static string Jjff = EnumJJFF.JJFF_FJTZ.GetHashCode().ToString();
        public static List<CostItem3> ListZhysCopy = new List<CostItem3>();
        public static List<ListItemEntry> ListQdtzCopy = new List<ListItemEntry>();
        public static List<WorkContentEntry> ListQdGznrCopy = new List<WorkContentEntry>();
        public static List<ProjectQuantityItem> LstCopyGclJss = new List<ProjectQuantityItem>();
    }
}
