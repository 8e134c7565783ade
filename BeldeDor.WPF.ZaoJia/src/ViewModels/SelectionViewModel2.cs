/*
 * Replaces one material, identified by the code, name, unit and unit price in the dialog's
 * original-material boxes, with the values in its new-material boxes, across the active unit
 * project. The constructor wires the dialog's buttons and radio buttons to this class and fills
 * ZgjList with the cost items that use the original material, all pre-selected. On OK, matching
 * material records are gathered from the whole project or only under the selected list entries,
 * registered in one undo record and rewritten. A record built from the new values then goes to
 * GcDataArrange.TZRcjHzFromRcj with the same undo record, and the undo step is stored and the
 * project recalculated before the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 此类为工程的地材替换建设方位的代码类
    /// </summary>
    public class SelectionViewModel2 : ModelBase
    {
        /// <summary>
        /// Undo record created fresh on each OK click and shared by the record rewrite and the
        /// TZRcjHzFromRcj call, so the whole replacement undoes as one step.
        /// </summary>
        private UndoRedoRcjHz urc;
        /// <summary>
        /// Project active when the dialog opened; all lookups and the recalculation go through its
        /// gActiveDwgc.
        /// </summary>
        private XmProject_Data m_activeXm;
        /// <summary>
        /// Backing list built once in the constructor and not rebuilt when the radio buttons
        /// change.
        /// </summary>
        private ObservableCollection<DropdownItem> _zgjList;
        /// <summary>
        /// Dialog whose text boxes supply both the original and the new material values.
        /// </summary>
        private frmXuanZeZGJHSFW m_ucEquation;
        public ObservableCollection<DropdownItem> ZgjList
        {
            get { return _zgjList; }
            set { _zgjList = value; }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public SelectionViewModel2()
        {

        }

        /// <summary>
        /// 带选择材料窗体参数的构造函数
        /// </summary>
        /// <param name="_fxz">选择材料独立窗体</param>
        public SelectionViewModel2(frmXuanZeZGJHSFW _fxz)
        {
            // The form must be stored before newZgjXzList runs, because that method reads its text
            // boxes.
            m_ucEquation = _fxz;
            m_activeXm = GlobalZaoJia.gActiveXm;

            // Each handler is attached once per view model, so constructing a second view model
            // for the same form would run the handlers twice.
            _fxz.btnCancel.Click += new RoutedEventHandler(btnCancel_Click);
            _fxz.btnOk.Click += new RoutedEventHandler(btnOk_Click);
            _fxz.rdbSelectedEng.Checked += new RoutedEventHandler(rdbSelectedEng_Checked);
            _fxz.rdbAllEng.Checked += new RoutedEventHandler(rdbAllEng_Checked);

            // Built last, after m_activeXm is set, because the query goes through the active
            // project.
            this.ZgjList = newZgjXzList();
        }

        /// <summary>
        /// 当选择全部工程中含有此材料时，选择全部工程文件夹复选框被选中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void rdbAllEng_Checked(object sender, RoutedEventArgs e)
        {
            // Only the list entries' flags change; these flags matter only when the other radio
            // button is checked at OK time.
            foreach (DropdownItem item in this.ZgjList)
            {
                item.IsSelected = true;
            }
        }

        /// <summary>
        /// 当选择本工程中存在此材料时，全部工程文件夹复选框取消选中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void rdbSelectedEng_Checked(object sender, RoutedEventArgs e)
        {
            // Clears every entry, so after choosing this option the user must tick the items that
            // should be replaced.
            foreach (DropdownItem item in this.ZgjList)
            {
                item.IsSelected = false;
            }
        }

        /// <summary>
        /// 当点击取消按钮是，关闭当前选择材料独立窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            (m_ucEquation as Window).Close();
        }

        /// <summary>
        /// 当点击确定按钮时，选择的地材可替换已选类型的地材
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // A new record per click keeps a second OK from adding to an undo step already stored.
            this.urc = new UndoRedoRcjHz();

            //选择全部工程时，对本工程下全部匹配材料的替换操作
            if (m_ucEquation.rdbAllEng.IsChecked == true)
            {
                // Matches on all four original values and RcjLb == 2; Decimal.Parse throws if the
                // price box is not a number, for example an empty box.
                var dwgcrcjList = m_activeXm.gActiveDwgc.dwgc_data.gZhys.gDicDezc.Where(h => h.Bh == m_ucEquation.txbYCLBH.Text && h.Mc == m_ucEquation.txbYCLMC.Text
                    && h.Dw == m_ucEquation.txbYCLDW.Text && h.Dej == Decimal.Parse(m_ucEquation.txbYCLDJ.Text) && h.RcjLb == 2).ToList();
                // The matched records reach the undo record before any field changes below, so it
                // receives them still holding the original values.
                this.urc.AddData(ObjType.DWGC_RC, dwgcrcjList.ToArray(), true, null, Operate.Change, NeedCal.All);
                foreach (var item in dwgcrcjList)
                {

                    // An empty new code keeps the old one, so original code C001 with a blank
                    // new-code box leaves Bh as C001.
                    if (!string.IsNullOrEmpty(m_ucEquation.txbXCLBH.Text))
                        item.Bh = m_ucEquation.txbXCLBH.Text;
                    item.Mc = m_ucEquation.txbXCLMC.Text;
                    item.Dw = m_ucEquation.txbXCLDW.Text;
                    item.Dej = Decimal.Parse(m_ucEquation.txbXCLDJ.Text);
                    // Xxj is kept equal to the new unit price, so a new price of 12.50 sets both
                    // Dej and Xxj to 12.50.
                    item.Xxj = item.Dej;
                }
            }
            //复选框选中时，对本工程中所选文件夹下的操作
            else if (m_ucEquation.rdbSelectedEng.IsChecked == true)
            {
                // Gathers the children of every ticked entry; if none is ticked the list stays
                // empty and nothing below matches.
                List<CostItem3> listZhys = new List<CostItem3>();
                foreach (var item in this.ZgjList)
                {
                    if (item.IsSelected)
                        listZhys.AddRange((IEnumerable<CostItem3>)item.Data.Children);
                }
                // Restricts matches to records whose Ysid belongs to a child of a ticked entry.
                var listYsid = listZhys.Select(h => h.Ysid).ToList();
                var dwgcrcjList = m_activeXm.gActiveDwgc.dwgc_data.gZhys.gDicDezc.Where(h => h.Bh == m_ucEquation.txbYCLBH.Text && h.Mc == m_ucEquation.txbYCLMC.Text
                    && listYsid.Contains(h.Ysid) && h.Dw == m_ucEquation.txbYCLDW.Text && h.Dej == Decimal.Parse(m_ucEquation.txbYCLDJ.Text) && h.RcjLb == 2).ToList();
                this.urc.AddData(ObjType.DWGC_RC, dwgcrcjList.ToArray(), true, null, Operate.Change, NeedCal.All);
                foreach (var item in dwgcrcjList)
                {

                    if (!string.IsNullOrEmpty(m_ucEquation.txbXCLBH.Text))
                        item.Bh = m_ucEquation.txbXCLBH.Text;
                    item.Mc = m_ucEquation.txbXCLMC.Text;
                    item.Dw = m_ucEquation.txbXCLDW.Text;
                    item.Dej = Decimal.Parse(m_ucEquation.txbXCLDJ.Text);
                    item.Xxj = item.Dej;
                }
            }

            //调用地材的赋值方法。
            RcjRecord cl = new RcjRecord();
            // Starts from the original code and is overwritten only when a new code is given,
            // mirroring the rule used for the matched records.
            cl.Bh = m_ucEquation.txbYCLBH.Text;
            if (!string.IsNullOrEmpty(m_ucEquation.txbXCLBH.Text))
                cl.Bh = m_ucEquation.txbXCLBH.Text;
            cl.Mc = m_ucEquation.txbXCLMC.Text;
            cl.Dw = m_ucEquation.txbXCLDW.Text;
            cl.Dej = Decimal.Parse(m_ucEquation.txbXCLDJ.Text);
            cl.Xxj = cl.Dej;
            // Classification fields are copied from the dialog's m_rcj and not taken from any text
            // box.
            cl.Sjfl = m_ucEquation.m_rcj.Sjfl;
            cl.Cbffl = m_ucEquation.m_rcj.Cbffl;
            // Quantity and total start at zero on this record.
            cl.Sl = Decimal.Zero;
            cl.XHj = Decimal.Zero;
            cl.RcjLb = m_ucEquation.m_rcj.RcjLb;
            cl.RcjLbMx = m_ucEquation.m_rcj.RcjLbMx;
            GcDataArrange.TZRcjHzFromRcj(m_activeXm, m_activeXm.gActiveDwgc, cl, true, urc);

            //调用方法实现撤销和重做操作
            urc.SaveNewState();
            // Stores the finished undo record in the unit project's undo history under a localized
            // description.
            m_activeXm.gActiveDwgc.ur.InsertInUnDoRedo(urc, Rstring.get("rsBhtihuandejingzhijia"), "", HuanSuan.Null);

            //调用计算方法进行计算。
            m_activeXm.cal.CalAll(m_activeXm.gActiveDwgc.GcGuid, false, true);

            // Set only on this path, so the caller can tell OK from Cancel after the window
            // closes.
            m_ucEquation.m_bolOk = true;
            (m_ucEquation as Window).Close();
        }

        /// <summary>
        /// 地材替换中生成工程地材选择数据列表
        /// </summary>
        /// <returns></returns>
        private ObservableCollection<DropdownItem> newZgjXzList()
        {
            //实时更新中分部分项的地材
            string[] str = new string[] { m_ucEquation.txbYCLBH.Text, m_ucEquation.txbYCLMC.Text, m_ucEquation.txbYCLDW.Text, m_ucEquation.txbYCLDJ.Text };
            // Distinct Ysid values of the bill-item materials matching the four original values;
            // the price text is parsed once per element checked.
            var listint = m_activeXm.gActiveDwgc.dwgc_data.gZhys.gDicQdRcj.Where(h => h.Bh == str[0] && h.Mc == str[1]
                && h.Dw == str[2] && h.Dej == Decimal.Parse(str[3])).Select(h => h.Ysid).Distinct().ToList();
            // Union joins the division items and the measure items, and keeps those whose Ysid
            // uses the material.
            var zhyslist = m_activeXm.gActiveDwgc.dwgc_data.gZhys.gDicFbfx.Union(m_activeXm.gActiveDwgc.dwgc_data.gZhys.gDicDjCsxm)
                .Where(h => listint.Contains(h.Ysid));
            ObservableCollection<DropdownItem> listZhyszview = new ObservableCollection<DropdownItem>();
            foreach (var item in zhyslist)
            {
                DropdownItem view = new DropdownItem();
                // Every entry starts ticked, matching a fresh dialog before either radio button is
                // used.
                view.IsSelected = true;
                view.Data = item;
                listZhyszview.Add(view);
            }
            return listZhyszview;
        }

    }
}
