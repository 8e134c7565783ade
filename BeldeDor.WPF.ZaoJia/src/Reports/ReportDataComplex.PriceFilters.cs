/*
 * Three predicates compare an item record's Xc with the Bh of the bound qdItem, either as exact
 * strings or as decimals bounded by 99.
 */
using System.Windows;

using C1.WPF.FlexGrid;
using C1.WPF.Excel;

using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.Report;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using Stimulsoft.Report.Components;
using DataAccess;




namespace BeldeDor.WPF.ZaoJia.Reports
{
    public partial class ReportDataComplex : IReportBuilder<PrintData>
    {
        private sealed partial class PriceFilter
        {
            /// <summary>
            /// Must be set before any predicate is called, since each one reads its Bh.
            /// </summary>
            public CostItem3 qdItem;

            #region 清单项匹配
            /// <summary>
            /// 项次与清单编号相同
            /// </summary>
            internal bool MatchesCode(ItemRecord h)
            {
                // C# string equality is ordinal, so "1" and "01" do not match here, although they
                // compare equal as decimals below.
                return h.Xc == qdItem.Bh;
            }

            /// <summary>
            /// 项次大于99且大于清单编号
            /// </summary>
            internal bool ExceedsLimitAndBase(ItemRecord h)
            {
                decimal xc = MathExtension.StringToDecimal(h.Xc);
                // Both bounds are strict: Xc 99 fails, and Xc 120 with Bh 5 passes.
                return xc > 99m && xc > MathExtension.StringToDecimal(qdItem.Bh);
            }

            /// <summary>
            /// 项次大于清单编号且小于99
            /// </summary>
            internal bool WithinLimitAboveBase(ItemRecord h)
            {
                decimal xc = MathExtension.StringToDecimal(h.Xc);
                // Xc of exactly 99 matches neither this predicate nor the one above.
                return xc > MathExtension.StringToDecimal(qdItem.Bh) && xc < 99m;
            }
            #endregion
        }
    }
}
