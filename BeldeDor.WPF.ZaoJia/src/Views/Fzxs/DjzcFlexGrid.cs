/*
 * Builds the rows of the unit-price composition grid. Each bound item becomes an editable
 * GroupRow, and for a CostItem SetDezc picks the row's outline level and background from the
 * item's flags, while other items keep a plain row. SetDezc is public, so it can restyle an
 * existing row, and it also zeroes some fields of the item itself.
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Models;
using System.Windows;
using System.Windows.Media;

namespace BeldeDor.WPF.ZaoJia.Views.Fzxs
{
    /// <summary>
    /// 单价组成
    /// 表格自定义显示
    /// </summary>
    public class DjzcFlexGrid : C1FlexGrid
    {
        public DjzcFlexGrid()
            : base()
        {
            this.SetResourceReference(C1FlexGrid.StyleProperty, "flexgrid_style");
        }

        protected override Row CreateBoundRow(object dataItem)
        {
            GroupRow group = new GroupRow() { DataItem = dataItem };
            group.IsReadOnly = false;
            CostItem dezctemp = dataItem as CostItem;

            if (dezctemp == null)
            {
                return group;
            }
            SetDezc(group, dezctemp);
            return group;
        }

        /// <summary>
        /// 设置单价组成表格显示样式
        /// </summary>
        /// <param name="groupRow"></param>
        /// <param name="dezctemp"></param>
        public void SetDezc(GroupRow groupRow, CostItem dezctemp)
        {
            //表头
            if (dezctemp.RcjID == -10)
            {
                // RcjID -10 marks the header row; it returns before any other rule runs.
                groupRow.Level = 0;
                groupRow.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorDjBt);
                return;
            }

            //是否是父记录
            if (!dezctemp.IsFu)
            {
                groupRow.Level = 1;

                // This writes to the data item, not only to the row: a top-level item with a Dw of
                // "元" or "宗" gets Sl, Dej and Xxj set to 0.
                if (dezctemp.DeParent == null && (dezctemp.Dw == "元" || dezctemp.Dw == "宗"))
                {
                    dezctemp.Sl = 0;
                    dezctemp.Dej = 0;
                    dezctemp.Xxj = 0;
                }
                // Net effect: an RcjLb other than 2 uses ColorL0, while RcjLb 2 uses the fixed
                // 150,170,230 colour when RcjLbMx is 1, 2 or 3 and ColorL0 otherwise.
                if (dezctemp.RcjLb != 2)
                {
                    groupRow.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorL0);
                }
                else if (dezctemp.RcjLbMx == 1 || dezctemp.RcjLbMx == 3)
                {
                    groupRow.Background = new SolidColorBrush(Color.FromRgb(150, 170, 230));
                }
                else if (dezctemp.RcjLbMx != 2)
                {
                    groupRow.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorL0);
                }
                else
                {
                    groupRow.Background = new SolidColorBrush(Color.FromRgb(150, 170, 230));
                }
                // This overrides the colour chosen above; for example, RcjLb 2 with RcjLbMx 2 and
                // IsZg set ends up 255,180,160 instead of 150,170,230.
                if (dezctemp.IsJg || dezctemp.IsZg)
                {
                    groupRow.Background = new SolidColorBrush(Color.FromRgb(255, 180, 160));
                }
            }
            //是父记录，不是单价组成父记录
            if (dezctemp.IsFu && !dezctemp.IsPbfz)
            {
                groupRow.Level = 2;
                groupRow.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorDjBt);
            }

            //是父记录，是单价组成父记录
            if (dezctemp.IsFu && dezctemp.IsPbfz)
            {
                groupRow.Level = 3;
                groupRow.Background = new SolidColorBrush(GlobalZaoJia.gSet.UserDef.Colors.ColorL0);
            }
        }
    }
}
